/*
 * Stores a color as four float channels, read and written through R, G, B and A with no range
 * checks or clamping, and compares two colors channel by channel through IEquatable.
 */
using System;
using System.Runtime.CompilerServices;

namespace VMModelContainer
{
    public class VMColor : IEquatable<VMColor>
    {
        private float red;

        private float green;

        private float blue;

        private float alpha;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public VMColor()
        {
        }

        public float R
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return red;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                red = value;
            }
        }

        public float G
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return green;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                green = value;
            }
        }

        public float B
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return blue;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                blue = value;
            }
        }

        public float A
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return alpha;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                alpha = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(VMColor other)
        {
            // Uses exact float comparison with no tolerance and returns at the first channel that
            // differs, so 0.5f and 0.50001f count as different, and a NaN channel makes a color
            // unequal even to itself.
            if (other.red != red)
                return false;
            if (other.green != green)
                return false;
            if (other.blue != blue)
                return false;
            return other.alpha == alpha;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // The same value for every instance, so two colors that compare equal always share a
            // hash code, whatever their channel values.
            return 0;
        }
    }
}
