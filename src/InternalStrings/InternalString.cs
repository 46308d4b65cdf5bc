/*
 * Maps a small integer id to a string by passing a fixed key for that id to Munch.LRealTime.Get
 * and returning whatever it gives back. No state is kept, and the call can be made in any order.
 */
namespace InternalStrings
{
    internal class InternalString
    {
        /// <summary>
        /// Ids 1 to 3 share one key, and id 10 uses the same key as any unmatched id. For example,
        /// GetString(2) and GetString(3) pass the same key, and so do GetString(10) and
        /// GetString(-1).
        /// </summary>
        static public string GetString(int id)
        {
            string str;
            unchecked
            {
                str = null;
                switch (id)
                {
                    case 0x9:
                        str = Munch.LRealTime.Get(0x242);
                        break;

                    case 0x6:
                        str = Munch.LRealTime.Get(0x200);
                        break;

                    case 0x5:
                        str = Munch.LRealTime.Get(0x1ee);
                        break;

                    case 0x7:
                        str = Munch.LRealTime.Get(0x214);
                        break;

                    case 0x8:
                        str = Munch.LRealTime.Get(0x22a);
                        break;

                    case 0x4:
                        str = Munch.LRealTime.Get(0x1de);
                        break;

                    case 0x1:
                    case 0x2:
                    case 0x3:
                        str = Munch.LRealTime.Get(0x1d0);
                        break;

                    case 0xa:
                        str = Munch.LRealTime.Get(0x1b4);
                        break;

                    // Returns at once instead of breaking; the key is the one case 0xa uses, so
                    // unmatched ids and 10 give the same lookup.
                    default:
                        return Munch.LRealTime.Get(0x1b4);
                }
            }
            return str;
        }
    }
}
