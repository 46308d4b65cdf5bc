/*
 * Tests fix the equality rules of materials and colours: full material equality weighs name,
 * texture path and diffuse colour, while the looser comparison keeps only the colour.
 */
using VMModelContainer;
using Xunit;

namespace VMExportLibrary.Tests
{
    public class ModelContainerTests
    {
        /// <summary>
        /// Each call gives a fresh instance, so a test can alter one copy without touching another.
        /// </summary>
        private static VMColor Grey()
        {
            return new VMColor { R = 0.5f, G = 0.5f, B = 0.5f, A = 1f };
        }

        [Fact]
        public void MaterialEqualityWeighsNameAndTextureButMatEqualIgnoreTextureDoesNot()
        {
            VMMaterial steel = new VMMaterial { Name = "Steel", TexturePath = "", DiffuseColor = Grey() };
            VMMaterial sameSteel = new VMMaterial { Name = "Steel", TexturePath = "", DiffuseColor = Grey() };
            VMMaterial renamed = new VMMaterial { Name = "Iron", TexturePath = "", DiffuseColor = Grey() };
            VMMaterial textured = new VMMaterial { Name = "Steel", TexturePath = "steel.png", DiffuseColor = Grey() };
            // Only R and A are set, so G and B keep their defaults and this colour differs from
            // grey.
            VMMaterial red = new VMMaterial { Name = "Steel", TexturePath = "", DiffuseColor = new VMColor { R = 1f, A = 1f } };

            Assert.True(steel.Equals(sameSteel));
            Assert.False(steel.Equals(renamed));
            Assert.False(steel.Equals(textured));
            Assert.False(steel.Equals(red));
            // Equals on null returns false rather than throwing.
            Assert.False(steel.Equals(null));

            Assert.True(steel.MatEqualIgnoreTexture(renamed));
            Assert.True(steel.MatEqualIgnoreTexture(textured));
            Assert.False(steel.MatEqualIgnoreTexture(red));
        }

        [Fact]
        public void ColoursAreEqualOnlyWhenAllFourChannelsMatch()
        {
            Assert.True(Grey().Equals(Grey()));

            VMColor translucent = Grey();
            // Only alpha changes, yet equality fails.
            translucent.A = 0.25f;
            Assert.False(Grey().Equals(translucent));
        }
    }
}
