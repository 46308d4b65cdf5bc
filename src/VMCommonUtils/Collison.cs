/*
 * Defines a mutable three-float vector, a class holding a three-int array with a private
 * cross-product helper, and a comparer that matches vectors by exact component equality for hashed
 * collections.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Media3D;
using VMModelContainer;

namespace VMCommonUtils
{
	public class float3 {
		public float x;
		public float y;
		public float z;

		public float3()
		{
		}

		public float3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public class tridata {
		public int[] v = new int[3];
		
		/// <summary>
		/// Cross product m × n; for (1,0,0) and (0,1,0) it gives (0,0,1).
		/// </summary>
		private float3 cross(float3 m, float3 n)
		{
			// x1 * y2 - y1 * x2
			return new float3 { x = m.y * n.z - m.z * n.y, y = m.z * n.x - m.x * n.z, z = m.x * n.y - m.y * n.x };
		}

	}

    public class FloatComparer : IEqualityComparer<float3>
    {
        public bool Equals(float3 m, float3 n)
        {
            // Exact float comparison: values that differ only by rounding count as unequal.
            if (m.x == n.x  &&  m.y == n.y  &&  m.z == n.z)
            {
                return true;
            }
            return false;
        }

        public int GetHashCode(float3 m)
        {
            // Sums the components and truncates toward zero, so (0.4,0.4,0.1) and (0,0,0) both
            // hash to 0; equal vectors always hash alike.
            return (int)(m.x + m.y + m.z);
        }
    }
}
