using System;
using System.Windows.Media.Media3D;
using VMModelContainer;

namespace VMCommonUtils
{
    public partial class ObbTest
    {
        private partial class ListingS
        {
            public readonly object Points;

            public readonly Vector3D X;
            public readonly Vector3D Y;
            public readonly Vector3D Z;

            public ListingS(Point3D min, Point3D max, Point3D rotation)
            {
                Vector3D[] corners = SetToPoints(VMCommonUtilsFunctions.VertexFromBBox(min, max, rotation));
                Points = corners;
                // Corners 4, 3 and 1 are the X, Y and Z neighbours of corner 0.
                X = corners[4] - corners[0];
                Y = corners[3] - corners[0];
                Z = corners[1] - corners[0];
            }

            /// <summary>
            /// Copies exactly the first eight corners; a shorter array throws.
            /// </summary>
            private Vector3D[] SetToPoints(Point3D[] spotOn)
            {
                Vector3D[] spot;

                spot = new Vector3D[8];
                for (int i = 0; i < 8; i++)
                {
                    spot[i] = new Vector3D(spotOn[i].X, spotOn[i].Y, spotOn[i].Z);
                }

                return spot;
            }
        }

        private static ListingS CreateListing(object box)
        {
            return new ListingS(((BoundingBox)box).Min, ((BoundingBox)box).Max, ((BoundingBox)box).Rotation);
        }
        /// <summary>
        /// Returns true when the two boxes overlap; touching boxes count as separate, because
        /// isInterval treats equal extents as a gap.
        /// </summary>
        public static bool isIntersects(BoundingBox A, BoundingBox B)
        {
            return isIntersects(CreateListing(A), CreateListing(B));
        }

        /// Checks whether two OBBs are intersecting.
        private static bool isIntersects(object A, object B)
        {
            // The first three axes are A's face normals, the next three B's, then the nine cross
            // products of their edge directions: fifteen in all. Any single separating axis proves
            // there is no overlap, so the checks stop at the first hit.
            if (isInterval(((ListingS)A).Points, ((ListingS)B).Points, ((ListingS)A).X)) return false;
            if (isInterval(((ListingS)A).Points, ((ListingS)B).Points, ((ListingS)A).Y)) return false;
            if (isInterval(((ListingS)A).Points, ((ListingS)B).Points, ((ListingS)A).Z)) return false;
            if (isInterval(((ListingS)A).Points, ((ListingS)B).Points, ((ListingS)B).X)) return false;
            if (isInterval(((ListingS)A).Points, ((ListingS)B).Points, ((ListingS)B).Y)) return false;
            if (isInterval(((ListingS)A).Points, ((ListingS)B).Points, ((ListingS)B).Z)) return false;
            if (isInterval(((ListingS)A).Points, ((ListingS)B).Points, Vector3D.CrossProduct(((ListingS)A).X, ((ListingS)B).X))) return false;
            if (isInterval(((ListingS)A).Points, ((ListingS)B).Points, Vector3D.CrossProduct(((ListingS)A).X, ((ListingS)B).Y))) return false;
            if (isInterval(((ListingS)A).Points, ((ListingS)B).Points, Vector3D.CrossProduct(((ListingS)A).X, ((ListingS)B).Z))) return false;
            if (isInterval(((ListingS)A).Points, ((ListingS)B).Points, Vector3D.CrossProduct(((ListingS)A).Y, ((ListingS)B).X))) return false;
            if (isInterval(((ListingS)A).Points, ((ListingS)B).Points, Vector3D.CrossProduct(((ListingS)A).Y, ((ListingS)B).Y))) return false;
            if (isInterval(((ListingS)A).Points, ((ListingS)B).Points, Vector3D.CrossProduct(((ListingS)A).Y, ((ListingS)B).Z))) return false;
            if (isInterval(((ListingS)A).Points, ((ListingS)B).Points, Vector3D.CrossProduct(((ListingS)A).Z, ((ListingS)B).X))) return false;
            if (isInterval(((ListingS)A).Points, ((ListingS)B).Points, Vector3D.CrossProduct(((ListingS)A).Z, ((ListingS)B).Y))) return false;
            if (isInterval(((ListingS)A).Points, ((ListingS)B).Points, Vector3D.CrossProduct(((ListingS)A).Z, ((ListingS)B).Z))) return false;
            return true;
        }
        /// <summary>
        /// Returns true when the projections of both eight-point sets onto the axis do not overlap.
        /// Each array must hold at least eight points.
        /// </summary>
        private static bool isInterval(object values, object values2, Vector3D axis)
        {
            double minA = double.MaxValue;
            double maxA = double.MinValue;
            double minB = double.MaxValue;
            double maxB = double.MinValue;
            double buff;
            unchecked
            {
                // A zero axis comes from crossing parallel edges. It separates nothing, so it is
                // skipped rather than projecting everything to zero.
                if (axis == new Vector3D(0, 0, 0)) return false;
                for (int i = 0; i < 8; i++)
                {
                    buff = Vector3D.DotProduct(((Vector3D[])values)[i], axis);
                    minA = buff < minA ? buff : minA;
                    maxA = buff > maxA ? buff : maxA;
                    buff = Vector3D.DotProduct(((Vector3D[])values2)[i], axis);
                    minB = buff < minB ? buff : minB;
                    maxB = buff > maxB ? buff : maxB;
                }
            }
            double len, len2;
            unchecked
            {
                // Span of the union against the summed widths: for A on [0,2] and B on [3,5], len
                // is 5 and len2 is 4, so there is a gap. For [0,2] and [2,4], both are 4, so
                // contact also counts as a gap.
                len = Math.Max(maxA, maxB) - Math.Min(minA, minB);
                len2 = maxA - minA + maxB - minB;
            }
            return len >= len2;
        }
    }
}
