/*
 * Tests two rotated bounding boxes for overlap with the separating axis theorem. The public
 * isIntersects turns each BoundingBox into an OrientedBox by taking eight corners from
 * VMCommonUtilsFunctions.VertexFromBBox and deriving three edge vectors from corner 0. It then
 * tries fifteen candidate axes: three edges of each box and the nine cross products pairing one
 * edge from each. The first axis that shows a gap ends the test with false, and only when none
 * does is true returned.
 */
using System;
using System.Windows.Media.Media3D;
using VMModelContainer;

namespace VMCommonUtils
{
    public partial class ObbTest
    {
        private partial class OrientedBox
        {
            /// <summary>
            /// Corners in the order VertexFromBBox produces; the edge vectors below depend on that
            /// order.
            /// </summary>
            public readonly Vector3D[] Points;

            /// <summary>
            /// Edge vectors are not normalised, which is harmless: isSeparatingAxis compares
            /// projections on the same axis against each other, so axis length scales both sides
            /// alike.
            /// </summary>
            public readonly Vector3D X;
            public readonly Vector3D Y;
            public readonly Vector3D Z;

            public OrientedBox(Point3D min, Point3D max, Point3D rotation)
            {
                Points = ToVectors(VMCommonUtilsFunctions.VertexFromBBox(min, max, rotation));
                // Corners 4, 3 and 1 are the X, Y and Z neighbours of corner 0.
                X = Points[4] - Points[0];
                Y = Points[3] - Points[0];
                Z = Points[1] - Points[0];
            }

            private Vector3D[] ToVectors(Point3D[] corners)
            {
                Vector3D[] vectors = new Vector3D[8];
                // Expects at least eight corners; a shorter array throws IndexOutOfRangeException.
                for (int i = 0; i < 8; i++)
                {
                    vectors[i] = new Vector3D(corners[i].X, corners[i].Y, corners[i].Z);
                }

                return vectors;
            }
        }

        private static OrientedBox CreateOrientedBox(BoundingBox box)
        {
            return new OrientedBox(box.Min, box.Max, box.Rotation);
        }
        /// <summary>
        /// Returns true when the two boxes overlap; touching boxes count as separate, because
        /// isSeparatingAxis treats equal extents as a gap.
        /// </summary>
        public static bool isIntersects(BoundingBox A, BoundingBox B)
        {
            return isIntersects(CreateOrientedBox(A), CreateOrientedBox(B));
        }

        /// Checks whether two OBBs are intersecting.
        private static bool isIntersects(OrientedBox A, OrientedBox B)
        {
            // Face axes come first; the cross-product axes below catch edge-to-edge cases that
            // face axes alone miss.
            if (isSeparatingAxis(A.Points, B.Points, A.X)) return false;
            if (isSeparatingAxis(A.Points, B.Points, A.Y)) return false;
            if (isSeparatingAxis(A.Points, B.Points, A.Z)) return false;
            if (isSeparatingAxis(A.Points, B.Points, B.X)) return false;
            if (isSeparatingAxis(A.Points, B.Points, B.Y)) return false;
            if (isSeparatingAxis(A.Points, B.Points, B.Z)) return false;
            // When edges of A and B are parallel, the cross product is zero; isSeparatingAxis
            // returns false for it, so the test moves on to the next axis.
            if (isSeparatingAxis(A.Points, B.Points, Vector3D.CrossProduct(A.X, B.X))) return false;
            if (isSeparatingAxis(A.Points, B.Points, Vector3D.CrossProduct(A.X, B.Y))) return false;
            if (isSeparatingAxis(A.Points, B.Points, Vector3D.CrossProduct(A.X, B.Z))) return false;
            if (isSeparatingAxis(A.Points, B.Points, Vector3D.CrossProduct(A.Y, B.X))) return false;
            if (isSeparatingAxis(A.Points, B.Points, Vector3D.CrossProduct(A.Y, B.Y))) return false;
            if (isSeparatingAxis(A.Points, B.Points, Vector3D.CrossProduct(A.Y, B.Z))) return false;
            if (isSeparatingAxis(A.Points, B.Points, Vector3D.CrossProduct(A.Z, B.X))) return false;
            if (isSeparatingAxis(A.Points, B.Points, Vector3D.CrossProduct(A.Z, B.Y))) return false;
            if (isSeparatingAxis(A.Points, B.Points, Vector3D.CrossProduct(A.Z, B.Z))) return false;
            return true;
        }
        private static bool isSeparatingAxis(Vector3D[] pointsA, Vector3D[] pointsB, Vector3D axis)
        {
            // Start at opposite extremes so the first projection sets both min and max.
            double minA = double.MaxValue;
            double maxA = double.MinValue;
            double minB = double.MaxValue;
            double maxB = double.MinValue;
            double projection;
            unchecked
            {
                // A zero axis projects every corner to 0, giving a span and summed widths of 0,
                // which the final test would read as a gap; returning false keeps it from
                // separating the boxes.
                if (axis == new Vector3D(0, 0, 0)) return false;
                for (int i = 0; i < 8; i++)
                {
                    projection = Vector3D.DotProduct(pointsA[i], axis);
                    minA = projection < minA ? projection : minA;
                    maxA = projection > maxA ? projection : maxA;
                    projection = Vector3D.DotProduct(pointsB[i], axis);
                    minB = projection < minB ? projection : minB;
                    maxB = projection > maxB ? projection : maxB;
                }
            }
            double unionSpan, summedWidths;
            unchecked
            {
                // Span of the union against the summed widths: for A on [0,2] and B on [3,5], the
                // span is 5 and the widths sum to 4, so there is a gap. For [0,2] and [2,4], both
                // are 4, so contact also counts as a gap.
                unionSpan = Math.Max(maxA, maxB) - Math.Min(minA, minB);
                summedWidths = maxA - minA + maxB - minB;
            }
            // True means this axis separates the boxes, which makes isIntersects return false.
            return unionSpan >= summedWidths;
        }
    }
}
