/*
 * Pairs an integer key with an integer offset in a mutable class with no checks.
 */
namespace VMModelContainer
{
    public class VMMaterialOffSet
    {
        private int key;
        private int offset;

        public int Key { get => key; set => key = value; }
        public int Offset { get => offset; set => offset = value; }
    }
}
