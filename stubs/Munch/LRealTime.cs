// Stand-in for the table of hidden strings that an obfuscator adds to a release build; that table
// is not part of the source. It decodes nothing and holds no text: every id answers null.
namespace Munch
{
    internal static class LRealTime
    {
        internal static string Get(int id)
        {
            return null;
        }
    }
}
