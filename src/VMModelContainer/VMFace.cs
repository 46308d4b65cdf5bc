/*
 * Represents one mesh part as vertex positions, a triangle index list into them, a separate normal
 * list with its own index list, UV points and a material. ShareFaceVerticeMap builds a new face
 * with duplicate positions merged. It turns positions into float triples and gives each distinct
 * triple, as judged by VMCommonUtils.FloatComparer, the next index in first-seen order. It then
 * rewrites the triangle indices through that mapping and rebuilds the vertex list from the
 * dictionary. Normals go through the same merging only when the product's Normals setting is on;
 * UVs are passed along unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Media3D;
using System.Runtime.CompilerServices;

namespace VMModelContainer
{
    public class VMFace : VMPartBase
    {
        public List<Point3D> vertices;
        public List<VMUVPoint> uvList;
        /// <summary>
        /// Read in groups of three by ShareFaceVerticeMap, one triangle per group, each entry an
        /// index into vertices.
        /// </summary>
        public List<int> indices;
        /// <summary>
        /// Indexes into normals rather than vertices, also three per triangle, so a corner's
        /// position and normal can use different indices.
        /// </summary>
        public List<int> normalIndices;
        public List<Point3D> normals;
        public int materialIndex;
        public VMMaterial faceMaterial;
        public VMPartBase.MeshMode primitiveType;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public VMFace()
        {
            // Every list starts empty rather than null, so callers can add to them without
            // checking.
            vertices = new List<Point3D>();
            uvList = new List<VMUVPoint>();
            indices = new List<int>();
            normalIndices = new List<int>();
            normals = new List<Point3D>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CloneFaceCommonProperties(VMFace source, ref VMFace target)
        {
            // Only these two values are copied; the target's geometry, faceMaterial and
            // Transformation are left as they were, and the ref target itself is never replaced.
            target.materialIndex = source.materialIndex;
            target.primitiveType = source.primitiveType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static VMFace ShareFaceVerticeMap(VMFace source)
        {
            VMFace face = new VMFace();
            List<VMCommonUtils.tridata> triangles = new List<VMCommonUtils.tridata>();
            List<VMCommonUtils.float3> points = new List<VMCommonUtils.float3>();
            face.Transformation = source.Transformation;
            face.materialIndex = source.materialIndex;
            face.faceMaterial = source.faceMaterial;
            face.primitiveType = source.primitiveType;

            // With no indices, no positions are collected either, so the result has empty vertices
            // and indices even when the source has vertices.
            if (source.indices.Count > 0)
            {
                for (int i = 0; i < source.vertices.Count; i++)
                {
                    Point3D vertex = source.vertices[i];
                    // Coordinates are narrowed from double to float before comparison, and the
                    // output points are rebuilt from these floats, so the result keeps only float
                    // precision.
                    points.Add(new VMCommonUtils.float3((float)vertex.X, (float)vertex.Y, (float)vertex.Z));
                }

                // Indices are consumed three at a time, so a count that is not a multiple of three
                // reads past the end and throws. Only the third index is range-checked, and a
                // triangle whose third index lies beyond the vertex list is left out.
                for (int i = 0; i < source.indices.Count; i += 3)
                {
                    int first = source.indices[i];
                    int second = source.indices[i + 1];
                    int third = source.indices[i + 2];
                    if (third >= source.vertices.Count)
                        continue;

                    VMCommonUtils.tridata triangle = new VMCommonUtils.tridata();
                    triangle.v[0] = first;
                    triangle.v[1] = second;
                    triangle.v[2] = third;
                    triangles.Add(triangle);
                }
            }

            // Maps each distinct point to its new index, while vertexRemap records old-to-new only
            // where the index changes. For example, points A,B,A,C give A→0, B→1, C→2 and remap
            // {2→0, 3→2}; index 1 stays 1 with no entry.
            Dictionary<VMCommonUtils.float3, int> uniqueVertices = new Dictionary<VMCommonUtils.float3, int>(new VMCommonUtils.FloatComparer());
            Dictionary<int, int> vertexRemap = new Dictionary<int, int>();
            int uniqueVertexCount = 0;
            for (int i = 0; i < points.Count; i++)
            {
                int existing;
                if (uniqueVertices.TryGetValue(points[i], out existing))
                {
                    vertexRemap.Add(i, existing);
                }
                else
                {
                    uniqueVertices.Add(points[i], uniqueVertexCount);
                    if (i != uniqueVertexCount)
                        vertexRemap.Add(i, uniqueVertexCount);
                    uniqueVertexCount++;
                }
            }

            // Indices without a remap entry already equal their new index. With the example above,
            // triangle (0,2,3) becomes (0,0,2).
            foreach (VMCommonUtils.tridata triangle in triangles)
            {
                int mapped;
                if (vertexRemap.TryGetValue(triangle.v[0], out mapped))
                    triangle.v[0] = mapped;
                if (vertexRemap.TryGetValue(triangle.v[1], out mapped))
                    triangle.v[1] = mapped;
                if (vertexRemap.TryGetValue(triangle.v[2], out mapped))
                    triangle.v[2] = mapped;
            }

            face.vertices = new List<Point3D>();
            // Indices were handed out in insertion order, and this list is filled by enumerating
            // the same dictionary, which after additions only yields entries in that order.
            foreach (KeyValuePair<VMCommonUtils.float3, int> entry in uniqueVertices)
            {
                face.vertices.Add(new Point3D(entry.Key.x, entry.Key.y, entry.Key.z));
            }

            face.indices = new List<int>();
            foreach (VMCommonUtils.tridata triangle in triangles)
            {
                face.indices.Add(triangle.v[0]);
                face.indices.Add(triangle.v[1]);
                face.indices.Add(triangle.v[2]);
            }

            // When the Normals setting is off, normals and normalIndices stay empty on the new
            // face.
            if (ProductSettings.CommonSettings.getSettings.Normals)
            {
                // Normals are merged the same way as positions, with their own dictionary and
                // remap, so the new normalIndices point into the merged normals.
                List<VMCommonUtils.tridata> normalTriangles = new List<VMCommonUtils.tridata>();
                List<VMCommonUtils.float3> normalPoints = new List<VMCommonUtils.float3>();

                for (int i = 0; i < source.normals.Count; i++)
                {
                    Point3D normal = source.normals[i];
                    normalPoints.Add(new VMCommonUtils.float3((float)normal.X, (float)normal.Y, (float)normal.Z));
                }

                // Unlike positions, normal triangles are not range-checked, and they are read even
                // when the source has no position indices.
                for (int i = 0; i < source.normalIndices.Count; i += 3)
                {
                    int first = source.normalIndices[i];
                    int second = source.normalIndices[i + 1];
                    int third = source.normalIndices[i + 2];

                    VMCommonUtils.tridata triangle = new VMCommonUtils.tridata();
                    triangle.v[0] = first;
                    triangle.v[1] = second;
                    triangle.v[2] = third;
                    normalTriangles.Add(triangle);
                }

                Dictionary<VMCommonUtils.float3, int> uniqueNormals = new Dictionary<VMCommonUtils.float3, int>(new VMCommonUtils.FloatComparer());
                Dictionary<int, int> normalRemap = new Dictionary<int, int>();
                int uniqueNormalCount = 0;
                for (int i = 0; i < normalPoints.Count; i++)
                {
                    int existing;
                    if (uniqueNormals.TryGetValue(normalPoints[i], out existing))
                    {
                        normalRemap.Add(i, existing);
                    }
                    else
                    {
                        uniqueNormals.Add(normalPoints[i], uniqueNormalCount);
                        if (i != uniqueNormalCount)
                            normalRemap.Add(i, uniqueNormalCount);
                        uniqueNormalCount++;
                    }
                }

                foreach (VMCommonUtils.tridata triangle in normalTriangles)
                {
                    int mapped;
                    if (normalRemap.TryGetValue(triangle.v[0], out mapped))
                        triangle.v[0] = mapped;
                    if (normalRemap.TryGetValue(triangle.v[1], out mapped))
                        triangle.v[1] = mapped;
                    if (normalRemap.TryGetValue(triangle.v[2], out mapped))
                        triangle.v[2] = mapped;
                }

                face.normals = new List<Point3D>();
                foreach (KeyValuePair<VMCommonUtils.float3, int> entry in uniqueNormals)
                {
                    face.normals.Add(new Point3D(entry.Key.x, entry.Key.y, entry.Key.z));
                }

                face.normalIndices = new List<int>();
                foreach (VMCommonUtils.tridata triangle in normalTriangles)
                {
                    face.normalIndices.Add(triangle.v[0]);
                    face.normalIndices.Add(triangle.v[1]);
                    face.normalIndices.Add(triangle.v[2]);
                }
            }

            // UVs are not remapped; the new face gets the source's list object itself, so edits
            // through either face show in both.
            face.uvList = source.uvList;
            return face;
        }
    }
}
