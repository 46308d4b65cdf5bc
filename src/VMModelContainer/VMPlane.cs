/*
 * Describes a plane as a part made of an origin point and a normal vector, kept in private fields
 * and read or written through plain properties.
 */
using System.Windows.Media.Media3D;
using System.Runtime.CompilerServices;

namespace VMModelContainer
{
    public class VMPlane : VMPartBase
    {
        private Point3D origin;

        /// <summary>
        /// Not normalized or checked for zero length; whatever vector is assigned through NormalVec
        /// is returned unchanged.
        /// </summary>
        private Vector3D normalVec;

        public Point3D Origin
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return origin;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                origin = value;
            }
        }

        public Vector3D NormalVec
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return normalVec;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                normalVec = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public VMPlane()
        {
        }
    }
}
