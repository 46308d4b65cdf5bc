/*
 * Holds a line part as vertex positions, an index list into them, and its material both as an
 * object and as an index.
 */
using System.Collections.Generic;
using System.Windows.Media.Media3D;

namespace VMModelContainer
{
    public class VMLine : VMPartBase
    {
        public List<Point3D> vertices;
        public List<int> indices;
        public VMMaterial lineMaterial;
        public int materialIndex;
        public VMPartBase.MeshMode primitiveType;
    }
}
