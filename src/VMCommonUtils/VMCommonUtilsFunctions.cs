/*
 * Static helpers built on WPF's Media3D types: clipping a segment against an axis-aligned box,
 * rotation matrices, and in-place rotation of eight-corner arrays, box culling against six planes
 * or bounding spheres, and clipping triangle lists against six planes. There are also small
 * settings-dialog, timing, string and spreadsheet-column helpers. AllBBoxPointFromMinMax fixes a
 * corner order that the other methods rely on. VertexFromBBox rotates those corners,
 * GenerateSixPlanesFromBBox turns them into six inward-facing planes, and IsBBoxInsideSixPlanes,
 * AABBtoSixPlaneTest and GetClippedFace test against those planes through isNormalSideOfPlane.
 * GetClippedFace passes triangles through ClipTriangle once per plane, feeding each stage's output
 * into the next. The class keeps no state, so calls are independent of one another.
 */
using System.Diagnostics;
using System.IO;
using System.Windows.Media.Media3D;
using System.Windows;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System;
using System.Runtime.CompilerServices;

namespace VMCommonUtils
{
    /// <summary>
    /// Declares no fields and only static methods, so nothing carries over between calls.
    /// </summary>
    public class VMCommonUtilsFunctions
    {
        #region Calc Function

        /// <summary>
        /// Line and Box Intersection Algorithm and implement
        /// I given two point of box (Min,Max) and two point of Line(p1,p2) to get intersection Point on p1
        /// </summary>
        /// <param name="Min">BBox left-down-point</param>
        /// <param name="Max">BBox right-top-point</param>
        /// <param name="p1"> current point</param>
        /// <param name="p2"> current's near point .</param>
        /// <param name="Clip">result</param>
        /// <returns></returns>
        /************************************************************************/
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Boolean LineIntersectBox(Point3D Min,
                                        Point3D Max,
                                        Point3D p1,
                                        Point3D p2,
                                        ref Point3D Clip)
        {//-----------------------------------------------------------------------------------------
            //if outside
            if (p2.X < Min.X && p1.X < Min.X)
                return false;
            // Each pair of tests rejects a segment whose two ends both lie beyond the same face
            // plane, since such a segment cannot reach the box. A segment that passes the box
            // diagonally gets through these tests and is settled by the face checks below.
            if (p2.X > Max.X && p1.X > Max.X)
                return false;
            if (p2.Y < Min.Y && p1.Y < Min.Y)
                return false;
            if (p2.Y > Max.Y && p1.Y > Max.Y)
                return false;
            if (p2.Z < Min.Z && p1.Z < Min.Z)
                return false;
            if (p2.Z > Max.Z && p1.Z > Max.Z)
                return false;

            // The bounds are strict, so a p1 lying exactly on a face is not treated as inside and
            // goes on to the face crossings.
            if (p1.X > Min.X && p1.X < Max.X &&
                p1.Y > Min.Y && p1.Y < Max.Y &&
                p1.Z > Min.Z && p1.Z < Max.Z)
            {
                Clip = p1;
                return true;
            }

            //clip the point to the intersection with the box faces
            if (Intersection(p1.X - Min.X, p2.X - Min.X, p1, p2, ref Clip) && InBox(Clip, Min, Max, 1))
                return true;
            if (Intersection(p1.Y - Min.Y, p2.Y - Min.Y, p1, p2, ref Clip) && InBox(Clip, Min, Max, 2))
                return true;
            if (Intersection(p1.Z - Min.Z, p2.Z - Min.Z, p1, p2, ref Clip) && InBox(Clip, Min, Max, 3))
                return true;
            // Faces are tried in the order min X, min Y, min Z, max X, max Y, max Z, and the first
            // crossing that lands strictly inside its face is kept in Clip. That crossing is not
            // chosen by distance from p1.
            if (Intersection(p1.X - Max.X, p2.X - Max.X, p1, p2, ref Clip) && InBox(Clip, Min, Max, 1))
                return true;
            if (Intersection(p1.Y - Max.Y, p2.Y - Max.Y, p1, p2, ref Clip) && InBox(Clip, Min, Max, 2))
                return true;
            if (Intersection(p1.Z - Max.Z, p2.Z - Max.Z, p1, p2, ref Clip) && InBox(Clip, Min, Max, 3))
                return true;

            // Reached when no face crossing lies strictly within its face, for example a segment
            // that only touches a box edge or corner. Clip may still hold the last computed
            // crossing.
            return false;
        }

        /// <summary>
        /// x1 and x2 are the signed offsets of Origin and Search from one face plane along a single
        /// axis. The crossing is found by linear interpolation of those offsets along the segment.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Boolean Intersection(Double x1,
                                     Double x2,
                                     Point3D Origin,
                                     Point3D Search,
                                     ref Point3D Clip)
        {
         // A negative product means the two ends are on opposite sides; an end exactly on the
         // plane gives 0 and no hit. With Min.X = 0, Origin (-1,5,5) and Search (3,5,5): x1 = -1,
         // x2 = 3, the factor is 1/4, and Clip becomes (0,5,5).
         if ( x1 * x2 < 0.0 && x1 != x2 )
         {
            // clip to the intersection
            Clip = Origin +
             (Search - Origin) * (- x1 / (x2 - x1));
            return true;
         }
         return false;
        }


        /// <summary>
        /// Point and Box Inside Check Algorithm and Implement
        /// I given Point and Box check is Point inside box ?
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool InBox(Point3D Clip, Point3D Min, Point3D Max, int i)
        {
            // i names the axis whose face was crossed: 1 for X, 2 for Y, 3 for Z. Only the other
            // two coordinates are checked, strictly, so a crossing on a box edge fails. Any other
            // i returns false.
            if (i == 1 &&
                Clip.Z > Min.Z && Clip.Z < Max.Z &&
                Clip.Y > Min.Y && Clip.Y < Max.Y)
                return true;

            if (i == 2 &&
                Clip.Z > Min.Z && Clip.Z < Max.Z &&
                Clip.X > Min.X && Clip.X < Max.X)
                return true;

            if (i == 3 &&
                Clip.X > Min.X && Clip.X < Max.X &&
                Clip.Y > Min.Y && Clip.Y < Max.Y)
                return true;

            return false;
        }

        /************************************************************************/

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool LoadSettingToCommonOptions()
        {
            // Always returns true, so the result carries no information about the load.
            WPFUserInterface.WPFSettingDialog.LoadCommonOptions();
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool showSettingDialogAtConvert()
        {
            // The dialog is shown only while this setting is false. Either way the method returns
            // true.
            if (ProductSettings.CommonSettings.getSettings.CheckBoxDontShowAtConvert == false)
            {
                // ShowDialog blocks until the user closes the window, and Close is then called on
                // it.
                Window w = new WPFUserInterface.WPFSettingDialog();
                w.ShowDialog();
                w.Close();
            }
            return true;
        }

        // for measure running time
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DebugFilePathTimer()
        {
            // Looks for debugflag.txt in the parent folder of the all-users desktop. The result is
            // simply whether that file exists.
            DirectoryInfo dir = new DirectoryInfo(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonDesktopDirectory));
            if (File.Exists(dir.Parent.FullName + "/debugflag.txt"))
            {
                return true;
            }
            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ShowExportTime(Stopwatch sw)
        {
            // Stops the caller's Stopwatch itself, so sw stays stopped after this returns. Elapsed
            // is shown in TimeSpan's default text form.
            sw.Stop();
            MessageBox.Show("Export Time : " + sw.Elapsed.ToString(), "Rumtime");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Matrix3D MatrixFromEuler(double a, double b, double c)
        {
            // The angles are radians, since the builders pass them straight to Math.Sin and
            // Math.Cos. WPF multiplies a row-vector point by a matrix, so this product applies the
            // X rotation by c first, then Y by a, then Z by b.
            return NewRotateAroundX(c) * NewRotateAroundY(a) * NewRotateAroundZ(b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Matrix3D NewRotateAroundX(double angle)
        {
            // A default WPF Matrix3D acts as identity, so only the four YZ entries change. For a
            // row vector, y' = y cos - z sin and z' = y sin + z cos. With angle = pi/2, (0,1,0)
            // maps to (0,0,1).
            Matrix3D result = new Matrix3D();
            result.M22 = System.Math.Cos(angle);
            result.M23 = System.Math.Sin(angle);
            result.M32 = -System.Math.Sin(angle);
            result.M33 = System.Math.Cos(angle);

            return result;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Matrix3D NewRotateAroundY(double angle)
        {
            // For a row vector, x' = x cos + z sin and z' = z cos - x sin. With angle = pi/2,
            // (1,0,0) maps to (0,0,-1).
            Matrix3D result = new Matrix3D();

            result.M11 = System.Math.Cos(angle);
            result.M13 = -System.Math.Sin(angle);
            result.M31 = System.Math.Sin(angle);
            result.M33 = System.Math.Cos(angle);

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Matrix3D NewRotateAroundZ(double angle)
        {
            {
                // For a row vector, x' = x cos - y sin and y' = x sin + y cos. With angle = pi/2,
                // (1,0,0) maps to (0,1,0).
                Matrix3D result = new Matrix3D();

                result.M11 = System.Math.Cos(angle);
                result.M21 = -System.Math.Sin(angle);
                result.M12 = System.Math.Sin(angle);
                result.M22 = System.Math.Cos(angle);
                return result;
            }
        }

        /// <summary>
        /// 지정된 각도만큼 Z축을 중심으로 점들을 회전시킨다.
        /// </summary>
        /// <param name="Angle">회전각도</param>
        /// <param name="points">회전시킬 점들</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RotateAroundZ(double Angle, ref Point3D[] points)
        {
            double SinA, CosA;
            int i;
            Point3D p;
            double tX, tY;
            // Angle arrives in degrees, unlike the matrix builders above. For example, 90 becomes
            // pi/2.
            Angle = (Angle / 180) * System.Math.PI;
            SinA = System.Math.Sin(Angle);
            CosA = System.Math.Cos(Angle);
            // Exactly the first eight points are rotated, so the array needs at least eight
            // entries and any extras are left unchanged. Point3D is a struct, and writing
            // points[i].X updates the array element in place.
            for (i = 0; i < 8; i++)
            {
                p = points[i];
                tX = p.X;
                tY = p.Y;

                // Both results read the saved tX and tY, so the new X does not feed into the new
                // Y. At 90 degrees, (1,0,z) becomes (0,1,z) up to rounding.
                points[i].X = tX * CosA - tY * SinA;
                points[i].Y = tY * CosA + tX * SinA;
            }
        }

        /// <summary>
        /// 지정된 각도만큼 X축을 중심으로 점들을 회전시킨다.
        /// </summary>
        /// <param name="Angle">회전각도</param>
        /// <param name="points">회전시킬 점들</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RotateAroundX(double Angle, ref Point3D[] points)
        {
            double SinA, CosA;
            int i;
            Point3D p;
            double tY, tZ;
            // Converts degrees to radians as in RotateAroundZ; the loop below also touches only
            // the first eight points.
            Angle = (Angle / 180) * System.Math.PI;
            SinA = System.Math.Sin(Angle);
            CosA = System.Math.Cos(Angle);
            for (i = 0; i < 8; i++)
            {
                p = points[i];
                tY = p.Y;
                tZ = p.Z;

                // Y and Z rotate about the X axis; X is untouched. At 90 degrees, (x,1,0) becomes
                // (x,0,1) up to rounding.
                points[i].Y = tY * CosA - tZ * SinA;
                points[i].Z = tZ * CosA + tY * SinA;

            }
        }

        /// <summary>
        ///  지정된 각도만큼 Y축을 중심으로 점들을 회전시킨다.
        /// </summary>
        /// <param name="Angle">회전각도</param>
        /// <param name="points">회전시킬 점들</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RotateAroundY(double Angle, ref Point3D[] points)
        {
            double SinA, CosA;
            int i;
            Point3D p;
            double tX, tZ;

            // Same degree conversion and eight-point limit as the other in-place rotations.
            Angle = (Angle / 180) * System.Math.PI;
            SinA = System.Math.Sin(Angle);
            CosA = System.Math.Cos(Angle);

            for (i = 0; i < 8; i++)
            {
                p = points[i];
                tX = p.X;
                tZ = p.Z;

                // The sign placement is the reverse of RotateAroundZ. At 90 degrees, (1,y,0)
                // becomes (0,y,-1), which matches NewRotateAroundY for the same angle.
                points[i].X = tX * CosA + tZ * SinA;
                points[i].Z = tZ * CosA - tX * SinA;


            }
        }


        #endregion
        #region Culling

        /// <summary>
        /// 육면체 생성 (x, y, z축과 면이 평행하다)
        /// </summary>
        /// <param name="Min"></param>
        /// <param name="Max"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<VMModelContainer.VMPlane> GenerateSixPlanesFromBBox(Point3D Min, Point3D Max)
        {
            // All six normals point into the box: the three planes through Min face +X, +Y and +Z,
            // and the three through Max face the negative axes. A point on the normal side of all
            // six lies inside the box or on its surface.
            List<VMModelContainer.VMPlane> planes = new List<VMModelContainer.VMPlane>();
            // The planes are added in the order +X, +Y, +Z at Min, then -X, -Y, -Z at Max. The
            // rotated overload below keeps this order, and callers that index Planes by position
            // depend on it.
            VMModelContainer.VMPlane plane_yz = new VMModelContainer.VMPlane();
            plane_yz.Origin = Min;
            plane_yz.NormalVec = new Vector3D(1, 0, 0);

            planes.Add(plane_yz);
            VMModelContainer.VMPlane plane_zx = new VMModelContainer.VMPlane();
            plane_zx.Origin = Min;
            plane_zx.NormalVec = new Vector3D(0, 1, 0);

            planes.Add(plane_zx);
            VMModelContainer.VMPlane plane_xy = new VMModelContainer.VMPlane();
            plane_xy.Origin = Min;
            plane_xy.NormalVec = new Vector3D(0, 0, 1);

            planes.Add(plane_xy);
            VMModelContainer.VMPlane _plane_yz = new VMModelContainer.VMPlane();
            _plane_yz.Origin = Max;
            _plane_yz.NormalVec = new Vector3D(-1, 0, 0);

            planes.Add(_plane_yz);
            VMModelContainer.VMPlane _plane_zx = new VMModelContainer.VMPlane();
            _plane_zx.Origin = Max;
            _plane_zx.NormalVec = new Vector3D(0, -1, 0);

            planes.Add(_plane_zx);
            VMModelContainer.VMPlane _plane_xy = new VMModelContainer.VMPlane();
            _plane_xy.Origin = Max;
            _plane_xy.NormalVec = new Vector3D(0, 0, -1);

            planes.Add(_plane_xy);
            return planes;
        }


        /// <summary>
        /// Bounding Box가 6개의 꼭지점 또는 8개의 꼭지점을 모두
        /// 만족하는지 또는 만족하지 않는지 판단한다.
        /// </summary>
        /// <param name="Planes">육면체 정보</param>
        /// <param name="Min">bounding box의 최소 좌표</param>
        /// <param name="Max">bounding box의 최대 좌표</param>
        /// <returns>1:bounding box 영역 안쪽, 0:bounding box 영역 바깥쪽, 2:잘려지는 bounding box</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int IsBBoxInsideSixPlanes(List<VMModelContainer.VMPlane> Planes, Point3D Min, Point3D Max)
        {
            // Uses the same eight-corner order as AllBBoxPointFromMinMax; the key of cornerFlags
            // is the corner index.
            Point3D[] AllBBoxPoint = AllBBoxPointFromMinMax(Min, Max);
            // Each corner maps to six flags from ApplyPlanes, which returns null unless Planes
            // holds exactly six planes. A null entry would fail in the loop below.
            Dictionary<int, List<int>> cornerFlags = new Dictionary<int, List<int>>();

            for (int i = 0; i < 8; i++)
            {
                cornerFlags.Add(i, ApplyPlanes(Planes, AllBBoxPoint[i]));
            }
            // beInside survives only if every flag of every corner is 1. beOutside survives only
            // if no corner passes all six planes.
            bool beOutside = true;
            bool beInside = true;
            foreach (KeyValuePair<int, List<int>> pair in cornerFlags)
            {


                // cornerInside stays set only if this corner passes all six planes. One such
                // corner is enough to clear beOutside.
                Boolean cornerInside = true;
                foreach (int flag in pair.Value)
                {
                    if (flag != 1)
                    {
                        beInside = false;
                        cornerInside = false;
                    }
                }
                if (cornerInside)
                    beOutside = false;

            }
            // Every corner is on the normal side of all six planes, so with inward normals the
            // whole box lies in the region.
            if (beInside)
                return 1;
            // Only corners are tested, so a box that surrounds the region with every corner
            // outside it also lands here. AABBtoSixPlaneTest reaches 0 only when one single plane
            // rejects all eight corners.
            if (beOutside)
                return 0;

            return 2;
        }

        /// <summary>
        /// 정육면체와 bounding box의 충돌검사에서 6개의 꼭지점만 참조
        /// 만족조건:1 불만족조건:0 나머지:2
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int AABBtoSixPlaneTest(List<VMModelContainer.VMPlane> Planes, Point3D Min, Point3D Max)
        {
            // Planes is read by index 0 to 5, so it needs at least six entries. ApplyPlane always
            // receives eight corners here and never returns null.
            Point3D[] allboxpoint = AllBBoxPointFromMinMax(Min, Max);
            Dictionary<int, List<int>> planeFlags = new Dictionary<int, List<int>>();

            // The key is the plane index, and each value holds that plane's eight corner flags.
            for (int i = 0; i < 6; i++)
            {
                planeFlags.Add(i, ApplyPlane(Planes[i], allboxpoint));
            }
            // allInside is cleared by any corner that fails any plane. outsideOnePlane is set when
            // some plane sees no corner on its side.
            bool allInside = true;
            bool outsideOnePlane = false;

            foreach (KeyValuePair<int, List<int>> pair in planeFlags)
            {

                int cornersInside = 0;
                foreach (int flag in pair.Value)
                {
                    if (flag != 1)
                        allInside = false;

                    // cornersInside counts the corners on this plane's normal side. If one plane
                    // has all eight corners off its side, the box is fully outside that plane and
                    // the result is 0.
                    cornersInside += flag;
                }
                if (cornersInside == 0)
                    outsideOnePlane = true;
            }
            // Example with planes from box (0,0,0)-(10,10,10) and test box (20,0,0)-(30,5,5): the
            // -X plane at Max sees every corner at x >= 20, so all its flags are 0 and the result
            // is 0. Test box (5,5,5)-(15,6,6) has corners on both sides of that plane only, so the
            // result is 2.
            if (allInside)
                return 1;
            if (outsideOnePlane)
                return 0;

            return 2;
        }
        /// <summary>
        /// 입력받은 하나의 값을 육면체에 적용시켜 육면체 내부 정점인지
        /// 외부 정점인지를 판단한다.
        /// </summary>
        /// <param name="plane">점검에 필요한 평면 정보</param>
        /// <param name="value">평면에 적용시킬 값 8개의 정점</param>
        /// <returns>육면체 내부의 정점:1, 외부의 정점:0</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<int> ApplyPlane(VMModelContainer.VMPlane plane, Point3D[] value)
        {
            List<Int32> tempList;
            int i;
            // value must hold exactly eight corners. Any other length returns null, not an empty
            // list.
            if (value.Length != 8)
            {
                return null;
            }
            // The list is pre-filled with zeros so that each index lines up with a corner, and
            // only passing corners are set to 1.
            tempList = new List<Int32>() { 0, 0, 0, 0, 0, 0, 0, 0 };
            for (i = 0; i < value.Length; i++)
            {
                // A corner lying exactly on the plane counts as passing, because
                // isNormalSideOfPlane returns true for zero.
                if (isNormalSideOfPlane(value[i], plane))
                {
                    tempList[i] = 1;
                }
            }
            return tempList;

        }



        /// <summary>
        /// 입력받은 하나의 값을 육면체에 적용시켜 육면체 내부 정점인지
        /// 외부 정점인지를 판단한다.
        /// </summary>
        /// <param name="planes">점검에 필요한 6개의 평면 정보</param>
        /// <param name="value">평면에 적용시킬 값 8개의 정점</param>
        /// <returns>육면체 내부의 정점:1, 외부의 정점:0</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<int> ApplyPlanes(List<VMModelContainer.VMPlane> planes, Point3D value)
        {
            List<Int32> tempList;
            // Exactly six planes are required; any other count yields null, which the foreach in
            // IsBBoxInsideSixPlanes cannot iterate.
            if (planes.Count != 6)
            {
                return null;
            }
            // Flag i belongs to planes[i], so the flag order follows GenerateSixPlanesFromBBox's
            // plane order.
            tempList = new List<Int32>() { 0, 0, 0, 0, 0, 0 };
            for (int i = 0; i < planes.Count; i++)
            {
                //판단결과를 temp List에 int값으로 담는다.
                if (isNormalSideOfPlane(value, planes[i]))
                {
                    tempList[i] = 1;
                }
            }
            return tempList;
        }


        /// <summary>
        /// 8개의 꼭지점을 가지고 있는 bounding box의 충돌검사를 구형 충돌검사 방식으로 판단한다.
        /// 만족조건:True, 불만족조건:False
        /// </summary>
        /// <param name="boundingBox1"></param>
        /// <param name="boundingBox2"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool BBoxIntersectUsingSphereMethod(VMModelContainer.BoundingBox boundingBox1, VMModelContainer.BoundingBox boundingBox2)
        {
            // Each box is replaced by a sphere around its Center() with radius half its
            // DiagonalLength(). Spheres are coarser than boxes, so boxes that are apart, for
            // example when they are offset diagonally, can still give true.
            VMModelContainer.Sphere3D sphere1 = new VMModelContainer.Sphere3D(boundingBox1.Center(), boundingBox1.DiagonalLength() / 2);
            VMModelContainer.Sphere3D sphere2 = new VMModelContainer.Sphere3D(boundingBox2.Center(), boundingBox2.DiagonalLength() / 2);

            return SphereToSphereIntersection(sphere1, sphere2);
        }

        /// <summary>
        /// 구형충돌검사를 통하여 충돌을 검사한다.
        /// 만족조건:True, 불만족조건:False
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SphereToSphereIntersection(VMModelContainer.Sphere3D sphereA, VMModelContainer.Sphere3D sphereB)
        {
            // Compares the center distance with the sum of the radii using a strict less-than, so
            // touching spheres give false. Example: centers 5 apart with radii 2 and 3 gives
            // false; radii 2 and 3.5 gives true.
            return Math.Sqrt((sphereA.Center.X - sphereB.Center.X) * (sphereA.Center.X - sphereB.Center.X) +
                (sphereA.Center.Y - sphereB.Center.Y) * (sphereA.Center.Y - sphereB.Center.Y) +
                (sphereA.Center.Z - sphereB.Center.Z) * (sphereA.Center.Z - sphereB.Center.Z)) < (sphereA.Radius + sphereB.Radius);
        }

        /// <summary>
        /// 최소, 최대의 좌표를 입력받아 육면체의 8개의 꼭지점을 반환한다.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Windows.Media.Media3D.Point3D[] AllBBoxPointFromMinMax(Point3D Min, Point3D Max)
        {
            // The corner order is fixed: 0 Min, 1 (minX,minY,maxZ), 2 (minX,maxY,maxZ), 3
            // (minX,maxY,minZ), 4 (maxX,minY,minZ), 5 (maxX,maxY,minZ), 6 Max, 7 (maxX,minY,maxZ).
            // The plane builder and DumpOBJ_DebugCube index into this order.
            return new System.Windows.Media.Media3D.Point3D[] {  Min,
                 new System.Windows.Media.Media3D.Point3D(Min.X,Min.Y,Max.Z),
                 new System.Windows.Media.Media3D.Point3D(Min.X,Max.Y,Max.Z),
                 new System.Windows.Media.Media3D.Point3D(Min.X,Max.Y,Min.Z),
                 new System.Windows.Media.Media3D.Point3D(Max.X,Min.Y,Min.Z),
                 new System.Windows.Media.Media3D.Point3D(Max.X,Max.Y,Min.Z),
                 Max,
                 new System.Windows.Media.Media3D.Point3D(Max.X,Min.Y,Max.Z)
            };
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Windows.Media.Media3D.Point3D[] VertexFromBBox(Point3D bBoxMin, Point3D bBoxMax, Point3D angles)
        {
            // This matrix moves the box center to the origin, so the rotations below turn the box
            // about its own center and not about the world origin.
            System.Windows.Media.Media3D.Matrix3D displaceFront = Matrix3D.Identity;
            System.Windows.Media.Media3D.Point3D bBoxCenter = new VMModelContainer.BoundingBox(bBoxMin, bBoxMax).Center();
            displaceFront.OffsetX = -bBoxCenter.X;
            displaceFront.OffsetY = -bBoxCenter.Y;
            displaceFront.OffsetZ = -bBoxCenter.Z;

            // This matrix puts the center back after rotation, undoing displaceFront.
            System.Windows.Media.Media3D.Matrix3D bBoxVisualTransform = Matrix3D.Identity;
            bBoxVisualTransform.OffsetX = bBoxCenter.X;
            bBoxVisualTransform.OffsetY = bBoxCenter.Y;
            bBoxVisualTransform.OffsetZ = bBoxCenter.Z;

            // Array of 8 points that define the box itself
            System.Windows.Media.Media3D.Point3D[] v = AllBBoxPointFromMinMax(bBoxMin, bBoxMax);
            // Matrix3D.Transform on an array rewrites the points in place. That is why v itself is
            // passed on to the rotations.
            displaceFront.Transform(v);
            // angles holds degrees per axis. The rotations run Z, then Y, then X, and changing
            // this order changes the result for combined angles.
            RotateAroundZ(angles.Z, ref v);
            RotateAroundY(angles.Y, ref v);
            RotateAroundX(angles.X, ref v);
            // The returned corners keep AllBBoxPointFromMinMax's index order, now in rotated
            // positions.
            bBoxVisualTransform.Transform(v);
            return v;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<VMModelContainer.VMPlane> GenerateSixPlanesFromBBox(VMModelContainer.BoundingBox Box, Point3D angle, ref Point3D[] realVertexInScene)
        {
            // The rotated corners are also handed back through realVertexInScene, so the caller
            // receives the same points the planes are built from.
            realVertexInScene = VertexFromBBox(Box.Min, Box.Max, angle);
            List<VMModelContainer.VMPlane> planes = new List<VMModelContainer.VMPlane>();
            VMModelContainer.VMPlane plane1 = new VMModelContainer.VMPlane();
            plane1.Origin = realVertexInScene[0];
            // Each normal runs along a box edge from the plane's origin corner toward the box
            // interior. At corner 0 the edges go to corners 4, 3 and 1 (+X, +Y, +Z before
            // rotation); at corner 6 they go to corners 2, 7 and 5 (-X, -Y, -Z). This matches the
            // axis-aligned overload's order.
            plane1.NormalVec = Point3D.Subtract(realVertexInScene[4], realVertexInScene[0]);
            plane1.NormalVec.Normalize();
            planes.Add(plane1);
            VMModelContainer.VMPlane plane2 = new VMModelContainer.VMPlane();
            plane2.Origin = realVertexInScene[0];
            plane2.NormalVec = Point3D.Subtract(realVertexInScene[3], realVertexInScene[0]);
            planes.Add(plane2);
            VMModelContainer.VMPlane plane3 = new VMModelContainer.VMPlane();
            plane3.Origin = realVertexInScene[0];
            plane3.NormalVec = Point3D.Subtract(realVertexInScene[1], realVertexInScene[0]);
            planes.Add(plane3);

            VMModelContainer.VMPlane plane4 = new VMModelContainer.VMPlane();
            // These normals keep the edge length as their magnitude. isNormalSideOfPlane uses only
            // the sign of the dot product, and IntesectLineToPlan uses a ratio in which the length
            // cancels, so those results do not depend on it.
            plane4.Origin = realVertexInScene[6];
            plane4.NormalVec = Point3D.Subtract(realVertexInScene[2], realVertexInScene[6]);
            planes.Add(plane4);
            VMModelContainer.VMPlane plane5 = new VMModelContainer.VMPlane();
            plane5.Origin = realVertexInScene[6];
            plane5.NormalVec = Point3D.Subtract(realVertexInScene[7], realVertexInScene[6]);
            planes.Add(plane5);
            VMModelContainer.VMPlane plane6 = new VMModelContainer.VMPlane();
            plane6.Origin = realVertexInScene[6];
            plane6.NormalVec = Point3D.Subtract(realVertexInScene[5], realVertexInScene[6]);
            planes.Add(plane6);

            return planes;
        }



        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DumpOBJ_DebugCube(Point3D[] vertex, string savepath)
        {
            // Writes Wavefront OBJ text: eight "v" vertex lines followed by "l" line elements that
            // use 1-based vertex numbers.
            StreamWriter writer = new StreamWriter(savepath);
            for (int i = 0; i < 8; i++)
            {

                writer.WriteLine(@"v " + vertex[i].X + " " + vertex[i].Y + " " + vertex[i].Z);

            }
            // The twelve lines are the box edges under AllBBoxPointFromMinMax's corner order. For
            // example, "l 1 4" joins Min to (minX,maxY,minZ). The vertex array must use that
            // order, for example the output of VertexFromBBox.
            writer.WriteLine(@"l 8 7");
            writer.WriteLine(@"l 5 6");
            writer.WriteLine(@"l 1 4");
            writer.WriteLine(@"l 1 2");
            writer.WriteLine(@"l 2 8");
            writer.WriteLine(@"l 6 7");
            writer.WriteLine(@"l 5 8");
            writer.WriteLine(@"l 3 7");
            writer.WriteLine(@"l 4 6");
            writer.WriteLine(@"l 4 3");
            writer.WriteLine(@"l 1 5");
            writer.WriteLine(@"l 3 2");
            writer.Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<VMModelContainer.BoundingBox> GenerateEightBBoxFromBBox(Point3D Min, Point3D Max)
        {
            {
                List<VMModelContainer.BoundingBox> subbox = new List<VMModelContainer.BoundingBox>();
                // Compute the min/max points for the position bounding box.
                VMModelContainer.BoundingBox Parent = new VMModelContainer.BoundingBox(Min, Max);

                // The parent is split at Center() into eight boxes, one for each choice of low or
                // high half on each axis.
                Point3D Middle = Parent.Center();
                Point3D mMin = new Point3D(Min.X, Max.Y, Min.Z);
                Point3D mMax = new Point3D(Max.X, Min.Y, Min.Z);
                Point3D mMax1 = new Point3D(Max.X, Min.Y, Max.Z);
                Point3D mMin1 = new Point3D(Min.X, Min.Y, Max.Z);
                Point3D mMin2 = new Point3D(Min.X, Max.Y, Max.Z);
                Point3D mMax2 = new Point3D(Max.X, Max.Y, Min.Z);

                // The first two sub-boxes are the all-low and all-high octants.
                subbox.Add(new VMModelContainer.BoundingBox(Min, Middle));
                subbox.Add(new VMModelContainer.BoundingBox(Middle, Max));

                // Each remaining pair is reordered so its first point is the per-axis minimum.
                // With Min (0,0,0), Max (2,2,2) and center (1,1,1), this box is (0,1,0)-(1,2,1):
                // low X, high Y, low Z.
                subbox.Add(new VMModelContainer.BoundingBox(new Point3D(mMin.X, Middle.Y, mMin.Z),
                                               new Point3D(Middle.X, mMin.Y, Middle.Z)));

                subbox.Add(new VMModelContainer.BoundingBox(new Point3D(Middle.X, mMax.Y, mMax.Z),
                                               new Point3D(mMax.X, Middle.Y, Middle.Z)));

                subbox.Add(new VMModelContainer.BoundingBox(new Point3D(Middle.X, mMax1.Y, Middle.Z),
                                               new Point3D(mMax1.X, Middle.Y, mMax1.Z)));

                subbox.Add(new VMModelContainer.BoundingBox(new Point3D(mMin1.X, mMin1.Y, Middle.Z),
                                               new Point3D(Middle.X, Middle.Y, mMin1.Z)));

                subbox.Add(new VMModelContainer.BoundingBox(new Point3D(mMin2.X, Middle.Y, Middle.Z),
                                               new Point3D(Middle.X, mMin2.Y, mMin2.Z)));

                subbox.Add(new VMModelContainer.BoundingBox(new Point3D(Middle.X, Middle.Y, mMax2.Z),
                                               new Point3D(mMax2.X, mMax2.Y, Middle.Z)));
                // List order by X, Y, Z halves: LLL, HHH, LHL, HLL, HLH, LLH, LHH, HHL.
                return subbox;
            }
        }
        #endregion
        #region Move or Rotate Function


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double DegreeToRadian(double angle)
        {
            // Example: 180 gives pi and 90 gives pi/2.
            return angle * System.Math.PI / 180.0;
        }

        #endregion
        #region Object Hider

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetClippedFace(VMModelContainer.VMFace face, List<VMModelContainer.VMPlane> planes, VMModelContainer.VMFace retFace, Matrix3D transform)
        {
            //triangle
            if (planes.Count < 6)
            {
                // At least six planes are needed because the stages below read planes[0] to
                // planes[5]. Extra planes are ignored.
                return false;
            }

            // inverseTransform is used to return clipped vertices to the face's own space. It is
            // computed before the loop because transform itself is applied to the input.
            Matrix3D inverseTransform = transform;
            if (inverseTransform.HasInverse)
                inverseTransform.Invert();

            // These are the face's own lists, so the transform step below overwrites the caller's
            // vertices with transformed positions. Normals are never transformed.
            List<Point3D> vertices = face.vertices;
            List<Point3D> normals = face.normals;

            List<Point3D> interim1 = new List<Point3D>();
            List<Point3D> interimNormals1 = new List<Point3D>();



            // When the face has no normals, this placeholder is passed for every normal and
            // hasNormals is false, so nothing is added to the normal lists.
            Point3D dummyNormal = new Point3D();
         
            // Vertices are read three at a time as triangles, so the count must be a multiple of
            // three, and a present normal list must be at least as long.
            for (int i = 0; i < vertices.Count; i += 3)
            {
                // Each triangle is moved into the planes' space before it is clipped against the
                // first plane.
                vertices[i] = transform.Transform(vertices[i]);
                vertices[i + 1] = transform.Transform(vertices[i + 1]);
                vertices[i + 2] = transform.Transform(vertices[i + 2]);
                if (normals.Count > 0)
                {
                    ClipTriangle(vertices[i], vertices[i + 1], vertices[i + 2],
                                                true, normals[i], normals[i + 1], normals[i + 2],
                                                interim1, interimNormals1, planes[0]);
                }
                else
                {
                    ClipTriangle(vertices[i], vertices[i + 1], vertices[i + 2], false,
                                                dummyNormal, dummyNormal, dummyNormal, interim1,
                                                interimNormals1, planes[0]);
                }
            }
            // Each stage checks that the vertex and normal lists still match in length before
            // feeding the next plane. A mismatch ends the whole clip with false.
            if (normals.Count > 0 && interim1.Count != interimNormals1.Count)
            {
                return false;
            }
            // Stages 2 to 5 repeat the same pattern: every triangle from the previous list is
            // clipped against the next plane into a fresh list. Only geometry on the normal side
            // of all planes so far survives.
            List<Point3D> interim2 = new List<Point3D>();
            List<Point3D> interimNormals2 = new List<Point3D>();
            for (int i = 0; i < interim1.Count; i += 3)
            {
                if (normals.Count > 0)
                {
                    ClipTriangle(interim1[i], interim1[i + 1], interim1[i + 2], true,
                                                interimNormals1[i], interimNormals1[i + 1], interimNormals1[i + 2],
                                                interim2, interimNormals2, planes[1]);
                }
                else
                {
                    ClipTriangle(interim1[i], interim1[i + 1], interim1[i + 2], false,
                                                dummyNormal, dummyNormal, dummyNormal, interim2,
                                                interimNormals2, planes[1]);
                }
            }

            if (normals.Count > 0 && interim2.Count != interimNormals2.Count)
            {
                return false;
            }
            List<Point3D> interim3 = new List<Point3D>();
            List<Point3D> interimNormals3 = new List<Point3D>();
            for (int i = 0; i < interim2.Count; i += 3)
            {
                if (normals.Count > 0)
                {
                    ClipTriangle(interim2[i], interim2[i + 1], interim2[i + 2],
                                                true, interimNormals2[i], interimNormals2[i + 1], interimNormals2[i + 2],
                                                interim3, interimNormals3, planes[2]);
                }
                else
                {
                    ClipTriangle(interim2[i], interim2[i + 1], interim2[i + 2], false,
                                                dummyNormal, dummyNormal, dummyNormal, interim3, interimNormals3, planes[2]);
                }
            }

            if (normals.Count > 0 && interim3.Count != interimNormals3.Count)
            {
                return false;
            }

            List<Point3D> interim4 = new List<Point3D>();
            List<Point3D> interimNormals4 = new List<Point3D>();

            for (int i = 0; i < interim3.Count; i += 3)
            {
                if (normals.Count > 0)
                {
                    ClipTriangle(interim3[i], interim3[i + 1], interim3[i + 2], true,
                                                interimNormals3[i], interimNormals3[i + 1], interimNormals3[i + 2],
                                                interim4, interimNormals4, planes[3]);
                }
                else
                {
                    ClipTriangle(interim3[i], interim3[i + 1], interim3[i + 2], false,
                                                dummyNormal, dummyNormal, dummyNormal, interim4, interimNormals4, planes[3]);
                }
            }

            if (normals.Count > 0 && interim4.Count != interimNormals4.Count)
            {
                return false;
            }

            List<Point3D> interim5 = new List<Point3D>();
            List<Point3D> interimNormals5 = new List<Point3D>();

            for (int i = 0; i < interim4.Count; i += 3)
            {
                if (normals.Count > 0)
                {
                    ClipTriangle(interim4[i], interim4[i + 1], interim4[i + 2],
                                                true, interimNormals4[i], interimNormals4[i + 1], interimNormals4[i + 2],
                                                interim5, interimNormals5, planes[4]);
                }
                else
                {
                    ClipTriangle(interim4[i], interim4[i + 1], interim4[i + 2], false,
                                                dummyNormal, dummyNormal, dummyNormal,
                                                interim5, interimNormals5, planes[4]);
                }
            }

            if (normals.Count > 0 && interim5.Count != interimNormals5.Count)
            {
                return false;
            }

            // The last stage appends into retFace directly, so anything retFace already held is
            // kept in front of the new triangles.
            for (int i = 0; i < interim5.Count; i += 3)
            {
                if (normals.Count > 0)
                {
                    ClipTriangle(interim5[i], interim5[i + 1], interim5[i + 2],
                                                true, interimNormals5[i], interimNormals5[i + 1], interimNormals5[i + 2],
                                                retFace.vertices, retFace.normals, planes[5]);
                }
                else
                {
                    ClipTriangle(interim5[i], interim5[i + 1], interim5[i + 2], false,
                                                dummyNormal, dummyNormal, dummyNormal,
                                                retFace.vertices, retFace.normals, planes[5]);
                }
            }
            // If everything was clipped away, retFace gains nothing and the method still returns
            // true.
            if (normals.Count > 0 && retFace.vertices.Count != retFace.normals.Count)
            {
                return false;
            }
            // Only the clipped vertices are mapped back with inverseTransform; retFace.normals are
            // left as copied.
            for (int i = 0; i < retFace.vertices.Count; i++)
            {
                retFace.vertices[i] = inverseTransform.Transform(retFace.vertices[i]);
            }

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ClipTriangle(Point3D p0,
                                 Point3D p1,
                                 Point3D p2,
                                 bool hasNormals,
                                 Point3D n0,
                                 Point3D n1,
                                 Point3D n2,
                                 List<Point3D> vertices,
                                 List<Point3D> normals,
                                 VMModelContainer.VMPlane plane)
        {
            // Builds a 3-bit mask of the vertices on the normal side: bit 1 for p0, bit 2 for p1,
            // bit 4 for p2. For example, p0 and p2 inside gives 5.
            Int32 whichSide = 0;

            if (isNormalSideOfPlane(p0, plane))
            {
                whichSide++;
            }

            if (isNormalSideOfPlane(p1, plane))
            {
                whichSide += 2;
            }

            if (isNormalSideOfPlane(p2, plane))
            {
                whichSide += 4;
            }

            Point3D A = p0;
            Point3D B = p1;
            Point3D C = p2;
            Point3D A2 = new Point3D();
            Point3D B2 = new Point3D();
            Point3D C2 = new Point3D();
            Point3D D;
            Point3D E;

            // The inside part of the triangle is emitted as one triangle when one or three
            // vertices are inside, and as two triangles when two are inside.
            switch (whichSide)
            {
                // No vertex is on the normal side, so nothing is added. This still returns true,
                // like every other path.
                case 0:
                    return true;

                // Only A is inside. B and C are pulled back to where their edges to A cross the
                // plane, leaving one smaller triangle. If no crossing is found, the vertex stays
                // where it was.
                case 1:
                    D = new Point3D();
                    if (IntesectLineToPlan(B, A, plane, ref D))
                    {
                        B = D;
                    }
                    E = new Point3D();
                    if (IntesectLineToPlan(C, A, plane, ref E))
                    {
                        C = E;
                    }
                    break;

                case 2:
                    D = new Point3D();
                    if (IntesectLineToPlan(A, B, plane, ref D))
                    {
                        A = D;
                    }
                    E = new Point3D();
                    if (IntesectLineToPlan(C, B, plane, ref E))
                    {
                        C = E;
                    }
                    break;

                case 4:
                    D = new Point3D();
                    if (IntesectLineToPlan(A, C, plane, ref D))
                    {
                        A = D;
                    }
                    E = new Point3D();
                    if (IntesectLineToPlan(B, C, plane, ref E))
                    {
                        B = E;
                    }
                    break;

                // A and B are inside and C is outside. D lies on edge C-A and E on edge C-B. The
                // resulting quad A, B, E, D is split into triangles A-B-D and B-E-D.
                case 3:
                    D = new Point3D();
                    IntesectLineToPlan(C, A, plane, ref D);
                    E = new Point3D();
                    IntesectLineToPlan(C, B, plane, ref E);
                    C = D;
                    A2 = B;
                    B2 = E;
                    C2 = D;
                    break;

                // A and C are inside and B is outside. D lies on edge B-C and E on edge B-A. The
                // triangles emitted are A-E-C and C-E-D.
                case 5:
                    D = new Point3D();
                    IntesectLineToPlan(B, C, plane, ref D);
                    E = new Point3D();
                    IntesectLineToPlan(B, A, plane, ref E);
                    B = E;
                    A2 = C;
                    B2 = E;
                    C2 = D;
                    break;

                // B and C are inside and A is outside. D lies on edge A-B and E on edge A-C. The
                // triangles emitted are E-B-C and B-E-D.
                case 6:
                    D = new Point3D();
                    IntesectLineToPlan(A, B, plane, ref D);
                    E = new Point3D();
                    IntesectLineToPlan(A, C, plane, ref E);
                    A = E;
                    A2 = B;
                    B2 = E;
                    C2 = D;
                    break;

                // Mask 7 means all three vertices are inside, so the triangle passes through
                // unchanged.
                default:
                    break;
            }

            // Output goes to the end of the caller's lists, so several triangles can accumulate in
            // the same list.
            vertices.Add(A);
            vertices.Add(B);
            vertices.Add(C);
            // The original three normals are copied as they are, not interpolated at the new
            // crossing points.
            if (hasNormals)
            {
                normals.Add(n0);
                normals.Add(n1);
                normals.Add(n2);
            }

            // The second triangle of a split quad reuses n0, n1 and n2, which keeps the normal
            // count equal to the vertex count.
            if (whichSide == 3 || whichSide == 6 || whichSide == 5)
            {
                vertices.Add(A2);
                vertices.Add(B2);
                vertices.Add(C2);
                if (hasNormals)
                {
                    normals.Add(n0);
                    normals.Add(n1);
                    normals.Add(n2);
                }
            }

            return true;
        }
        
        //Point Normal side of plane 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool isNormalSideOfPlane(Point3D pos, VMModelContainer.VMPlane plane)
        {
            // The plane is given by a point and a normal; the test uses only the sign of the dot
            // product.
            Point3D origin = plane.Origin;
            Vector3D vec = pos - origin;
            // val is the signed distance along NormalVec. A positive value is the normal side, and
            // a point exactly on the plane counts as on it too.
            double val = Vector3D.DotProduct(plane.NormalVec, vec);

            if (val > 0)
            {
                return true;
            }

            if (val < 0)
            {
                return false;
            }

            // Reached when val is exactly zero. A NaN value also fails both comparisons above and
            // lands here, returning true.
            return true;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IntesectLineToPlan(Point3D p0, Point3D p1, VMModelContainer.VMPlane plane, ref Point3D InterSectPoint)
        {
            // Solves normal dot (p0 + t*edge0 - origin) = 0 for t along the segment from p0 to p1.
            Vector3D edge0 = p1 - p0;
            Point3D planPoint = plane.Origin;
            Vector3D diff = p0 - planPoint;
            Vector3D normal = plane.NormalVec;
            Double D = Vector3D.DotProduct(normal, edge0);
            Double N = -Vector3D.DotProduct(normal, diff);

            // A segment parallel to the plane has no single crossing, so no point is written.
            if (D == 0)
            {
                return false;
            }

            // Example: origin (0,0,0), normal (1,0,0), p0 (-1,0,0), p1 (3,0,0). Then D = 4, N = 1,
            // t = 0.25, and the crossing is (0,0,0).
            Double tVal = N / D;

            // A t outside 0 to 1 means the crossing lies on the line but beyond the segment, so
            // InterSectPoint is left unchanged.
            if (tVal < 0)
            {
                return false;
            }

            if (tVal > 1)
            {
                return false;
            }

            InterSectPoint = p0 + tVal * edge0;
            return true;
        }

        #endregion

        /// <summary>
        /// 입력된 문자열에서 비정상 문자(알파벳,숫자,공백)을 제거하고 반환한다.
        /// </summary>
        /// <param name="Input"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string RemoveNonAsciiCharsFromString(string Input)
        {
            // Removes every run of characters other than ASCII digits, ASCII letters, space and
            // apostrophe. For example, "a-b_c 'd'" becomes "abc 'd'".
            return Regex.Replace(Input, @"[^0-9a-zA-Z\ \']+", "");
        }

        /// <summary>
        /// 입력된 숫자에 대응되는 엑셀 셀의 주소를 반환한다.
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ExcelRawFromNumber(int number, char[] baseChars, ref bool possibility)
        {

            // Builds spreadsheet-style column letters in bijective base 26: 1 gives A, 26 gives Z,
            // 27 gives AA. A number of zero or less skips the loop and returns an empty string.
            string result = "";
            decimal dividend = number;
            decimal modulo;

            while (dividend > 0)
            {
                // Subtracting 1 first maps the values 1 to 26 onto the digits 0 to 25, because
                // this numbering has no zero digit. Adding 65 turns each digit into A to Z.
                modulo = (dividend - 1) % 26;
                char C = (char)(modulo + 65);

                // If any produced letter appears in baseChars, the conversion stops. possibility
                // is only ever set to true here, so the caller must reset it before each call.
                for (int i = 0; i < baseChars.Length; i++)
                {
                    if (C == baseChars[i])
                    {
                        possibility = true;
                        return string.Empty;
                    }
                }

                result = C + result;
                // Removes the digit just emitted and moves to the next place. Trace for 28: modulo
                // 1 gives B, the dividend becomes 1, modulo 0 gives A, the dividend becomes 0, and
                // the result is "AB".
                dividend = (dividend - (modulo + 1)) / 26;
            }

            // Letters were prepended, so the result reads from the most significant letter first.
            return result;
        }
    }
}
