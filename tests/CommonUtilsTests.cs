/*
 * Tests pin down shared helpers: a float-triple comparer, a number-to-column-letters converter and
 * a name filter, each checked against exact outputs.
 */
using VMCommonUtils;
using Xunit;

namespace VMExportLibrary.Tests
{
    public class CommonUtilsTests
    {
        [Fact]
        public void PointsAreSharedOnlyWhenAllThreeCoordinatesMatch()
        {
            FloatComparer comparer = new FloatComparer();
            float3 point = new float3(1f, 2f, 3f);

            Assert.True(comparer.Equals(point, new float3(1f, 2f, 3f)));
            Assert.Equal(comparer.GetHashCode(point), comparer.GetHashCode(new float3(1f, 2f, 3f)));
            // Negative zero matches positive zero.
            Assert.True(comparer.Equals(new float3(0f, 0f, 0f), new float3(-0f, 0f, 0f)));
            Assert.False(comparer.Equals(point, new float3(1f, 2f, 3.5f)));
        }

        [Fact]
        public void SpreadsheetColumnNamesCountInBijectiveBase26()
        {
            bool possibility = false;
            char[] none = new char[0];

            Assert.Equal("A", VMCommonUtilsFunctions.ExcelRawFromNumber(1, none, ref possibility));
            Assert.Equal("Z", VMCommonUtilsFunctions.ExcelRawFromNumber(26, none, ref possibility));
            // 28 = 1×26 + 2, which gives digits 1 and 2, so "A" then "B"; there is no zero digit,
            // so 26 is "Z".
            Assert.Equal("AB", VMCommonUtilsFunctions.ExcelRawFromNumber(28, none, ref possibility));
            // Zero yields an empty string, and none of these calls sets the ref flag.
            Assert.Equal("", VMCommonUtilsFunctions.ExcelRawFromNumber(0, none, ref possibility));
            Assert.False(possibility);
        }

        [Fact]
        public void SpreadsheetColumnNameWithABaseCharIsRefused()
        {
            bool possibility = false;

            // An 'A' in the char array makes the call return an empty string and set the flag.
            Assert.Equal("", VMCommonUtilsFunctions.ExcelRawFromNumber(28, new[] { 'A' }, ref possibility));
            Assert.True(possibility);
        }

        [Fact]
        public void NameCleanUpKeepsAsciiLettersDigitsSpacesAndApostrophes()
        {
            // The hyphen, the underscore and the ö are dropped.
            Assert.Equal("Part1's blt", VMCommonUtilsFunctions.RemoveNonAsciiCharsFromString("Part-1's bölt_"));
        }
    }
}
