/*
 * Gives a part a transformation matrix and nests MeshMode, which lists seven point, line and
 * triangle layouts.
 */
using System.Windows.Media.Media3D;

namespace VMModelContainer
{
    public class VMPartBase
    {
        private Matrix3D transformation;
        public Matrix3D Transformation { get => transformation; set => transformation = value; }

        /// <summary>
        /// Values run from 0 to 6 in listed order, so MESH_POINTS is the default.
        /// </summary>
        public enum MeshMode
        {
            MESH_POINTS, MESH_LINES, MESH_LINE_LOOP, MESH_LINE_STRIP,
            MESH_TRIANGLES, MESH_TRIANGLE_STRIP, MESH_TRIANGLE_FAN
        } ;
    }
}
