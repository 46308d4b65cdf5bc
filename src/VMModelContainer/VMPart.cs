/*
 * Holds one mesh part as a list of faces, each carrying a material, and reduces how many faces it
 * has. AddFace either appends a face or, in batch mode, folds it into an existing face of equal
 * material by appending its vertices, normals and UVs and shifting its indices. BatchParts
 * regroups faces from many parts by material into new parts, baking each face's transformation
 * into its vertices first and closing a part once its merged vertex count reaches a limit.
 * MergePartFacesAndVertices and MergeFaces collapse a part's faces into one face whose vertices
 * are transformed, rounded to float precision and re-indexed with running offsets. HaveTexture and
 * IsSameMaterial, set while faces are added, decide how MergePartFacesAndVertices proceeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Media3D;
using System.Runtime.CompilerServices;
namespace VMModelContainer
{
    public partial class VMPart : VMPartBase
    {
        public string partName;


        public Dictionary<string, string> PropertyList { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// In parts built by BatchParts every face has the same material, so batch-mode AddFace
        /// folds each new face into the first one and this list keeps a single entry.
        /// </summary>
        public List<VMFace> faceList;

        public List<VMLine> lineList;

        public VMMaterial partMaterial;

        public List<VMMaterialOffSet> vmMaterialOffSet;

        /// <summary>
        /// Filled by MergePartFacesAndVertices only when materials differ: one material per
        /// original face, in face order, appended without clearing.
        /// </summary>
        public IList<VMMaterial> faceMaterialList;

        /// <summary>
        /// One entry per triangle (every three indices) of the merged face, giving the position in
        /// faceMaterialList of the material that triangle came from.
        /// </summary>
        public IList<Int32> materialIndicesForPDF;


        public bool HaveTexture { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        private bool sameMaterial;
        public bool IsSameMaterial { [MethodImpl(MethodImplOptions.NoInlining)] get { return sameMaterial; } [MethodImpl(MethodImplOptions.NoInlining)] set { sameMaterial = value; } }
        private bool partOptimized;
        public bool IsPartOptimized { [MethodImpl(MethodImplOptions.NoInlining)] get { return partOptimized; } [MethodImpl(MethodImplOptions.NoInlining)] set { partOptimized = value; } }

        /// <summary>
        /// Counts the faces BatchParts merged into this batched part after its first face; the
        /// first face is not counted.
        /// </summary>
        private int surfaceFaceCounter;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public VMPart(string partName)
        {
            this.partName = partName;
            // This constructor leaves lineList, partMaterial and vmMaterialOffSet null.
            faceList = new List<VMFace>();
            faceMaterialList = new List<VMMaterial>();
            materialIndicesForPDF = new List<Int32>();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddFace(VMFace m, bool batchFlag = false)
        {
            // Batch mode folds m into the first face whose material equals m's, so each material
            // ends up in a single face.
            if (batchFlag)
            {
                if (faceList.Count > 0)
                {
                    bool merged = false;
                    for (int i = 0; i < faceList.Count; i++)
                    {
                        if (faceList[i].faceMaterial.Equals(m.faceMaterial))
                        {
                            if (m.vertices != null)
                            {
                                // m's indices point into m's own vertex list, so they are shifted
                                // by the target's vertex count, read before AddRange grows it;
                                // e.g. a target with 100 vertices turns m's index 5 into 105.
                                int offset = faceList[i].vertices.Count;
                                for (int j = 0; j < m.indices.Count; j++)
                                {
                                    faceList[i].indices.Add(m.indices[j] + offset);
                                }
                                faceList[i].vertices.AddRange(m.vertices);
                            }
                            // Normals are merged only when the Normals setting is on, with normal
                            // indices shifted by the target's normal count in the same way.
                            if (ProductSettings.CommonSettings.getSettings.Normals)
                            {
                                if (m.normals != null)
                                {
                                    int normalsCount = faceList[i].normals.Count;
                                    for (int j = 0; j < m.normalIndices.Count; j++)
                                    {
                                        faceList[i].normalIndices.Add(m.normalIndices[j] + normalsCount);
                                    }
                                    faceList[i].normals.AddRange(m.normals);
                                }
                            }
                            if (ProductSettings.CommonSettings.getSettings.Texture)
                            {
                                if (m.uvList != null)
                                {
                                    // UVs carry no indices, so they are appended without any
                                    // shift.
                                    faceList[i].uvList.AddRange(m.uvList);
                                }
                            }
                            // A face with a matching material counts as merged even when its
                            // vertices are null, and the search stops at the first match.
                            merged = true;
                            break;
                        }
                    }
                    // HaveTexture is raised by any face with a non-empty texture path, merged or
                    // not, and is never cleared here.
                    if (m.faceMaterial.TexturePath != "")
                    {
                        HaveTexture = true;
                    }
                    if (!merged)
                    {
                        faceList.Add(m);
                    }
                }
                else
                {
                    if (m.faceMaterial.TexturePath != "")
                    {
                        HaveTexture = true;
                    }
                    faceList.Add(m);
                }
                // Merging keeps one face per material, so a second face means two materials; with
                // a single face IsSameMaterial keeps its previous value, which BatchParts sets to
                // true.
                if (faceList.Count > 1)
                {
                    IsSameMaterial = false;
                }
            }
            else
            {
                // In plain mode IsSameMaterial is set by the first face and cleared for good by
                // the first later face whose material differs from it.
                if (faceList.Count > 0)
                {
                    if (!faceList[0].faceMaterial.Equals(m.faceMaterial))
                    {
                        IsSameMaterial = false;
                    }
                    if (m.faceMaterial.TexturePath != "")
                    {
                        HaveTexture = true;
                    }
                    faceList.Add(m);
                }
                else
                {
                    IsSameMaterial = true;
                    if (m.faceMaterial.TexturePath != "")
                    {
                        HaveTexture = true;
                    }
                    faceList.Add(m);
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<VMPart> BatchParts(List<VMPart> parts)
        {
            List<VMPart> batchedParts = new List<VMPart>();
            // Vertex limit for a batched part's first face; once reached, the part is emitted and
            // later faces of that material start a new part.
            const int maxPointsForBatching = 50000;
            // Open batched part per material; lookups rely on VMMaterial's own equality and hash
            // code.
            Dictionary<VMMaterial, VMPart> batchedPartsDict = new Dictionary<VMMaterial, VMPart>();
            foreach (VMPart p in parts)
            {
                for (int i = 0; i < p.faceList.Count; i++)
                {
                    VMFace face = p.faceList[i];
                    if (batchedPartsDict.ContainsKey(face.faceMaterial))
                    {
                        for (int j = 0; j < face.vertices.Count; j++)
                        {
                            // Vertices are rewritten in place in the source face, so faces from
                            // different parts share one coordinate space; resetting Transformation
                            // to identity keeps it from being applied a second time.
                            face.vertices[j] = face.Transformation.Transform(face.vertices[j]);
                        }
                        face.Transformation = Matrix3D.Identity;
                        batchedPartsDict[face.faceMaterial].AddFace(face, true);
                        batchedPartsDict[face.faceMaterial].surfaceFaceCounter++;
                        // Checked only after a merge, so a new part whose single face already
                        // exceeds the limit stays open until another face arrives. Example: 30,000
                        // vertices plus a 25,000-vertex face gives 55,000 ≥ 50,000, so the part is
                        // emitted and removed.
                        if (batchedPartsDict[face.faceMaterial].faceList[0].vertices.Count >= maxPointsForBatching)
                        {
                            batchedParts.Add(batchedPartsDict[face.faceMaterial]);
                            batchedPartsDict.Remove(face.faceMaterial);
                        }
                    }
                    else
                    {
                        // The new batched part is named after the source part of its first face
                        // and flagged optimized and single-material.
                        var batchedPart = new VMPart(p.partName);
                        batchedPart.IsPartOptimized = true;
                        batchedPart.IsSameMaterial = true;
                        for (int j = 0; j < face.vertices.Count; j++)
                        {
                            face.vertices[j] = face.Transformation.Transform(face.vertices[j]);
                        }
                        face.Transformation = Matrix3D.Identity;
                        batchedPart.AddFace(face, true);
                        batchedPartsDict.Add(face.faceMaterial, batchedPart);
                    }
                }
            }
            // Parts still open are appended after the ones emitted early, in dictionary
            // enumeration order.
            for (int j = 0; j < batchedPartsDict.Count; j++)
            {
                batchedParts.Add(batchedPartsDict.ElementAt(j).Value);
            }
            batchedPartsDict.Clear();
            return batchedParts;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SharePartVerticesMap(ref VMPart part)
        {
            // Each list entry is replaced by the face VMFace.ShareFaceVerticeMap returns; the part
            // object itself stays the same.
            for (int i = 0; i < part.faceList.Count; i++)
            {
                part.faceList[i] = VMFace.ShareFaceVerticeMap(part.faceList[i]);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void MergePartFacesAndVertices(ref VMPart part)
        {
            // Textured parts and parts with no faces are returned unchanged.
            if (part.HaveTexture)
            {
                return;
            }
            if (part.faceList.Count == 0)
            {
                return;
            }
            int materialIndex = 0;
            VMFace newFace = new VMFace();
            // With one material, the merged face takes the first face's common properties and
            // material.
            if (part.IsSameMaterial)
            {
                VMFace.CloneFaceCommonProperties(part.faceList[0], ref newFace);
                newFace.faceMaterial = part.faceList[0].faceMaterial;
            }
            else
            {
                // With several materials, each face is first replaced by its ShareFaceVerticeMap
                // result, its material recorded, and one material index written per three indices.
                // Example: faces with 6 and 9 indices give entries 0,0,1,1,1.
                for (int i = 0; i < part.faceList.Count; i++)
                {
                    VMFace oldFace = part.faceList[i];
                    VMFace sharedFace = VMFace.ShareFaceVerticeMap(oldFace);
                    part.faceMaterialList.Add(oldFace.faceMaterial);
                    for (int j = 0; j < sharedFace.indices.Count; j += 3)
                    {
                        part.materialIndicesForPDF.Add(materialIndex);
                    }
                    materialIndex++;
                    part.faceList[i] = sharedFace;
                }
            }
            // Face k's indices are shifted by the vertex and normal totals of faces 0 to k-1,
            // since both offsets advance only after that face is copied.
            int pointsOffset = 0;
            int normalsOffset = 0;
            foreach (var oldFace in part.faceList)
            {
                foreach (var vertex in oldFace.vertices)
                {
                    Matrix3D m = oldFace.Transformation;
                    Point3D p = m.Transform(vertex);
                    // Casting to float rounds each coordinate to single precision while it stays
                    // stored in the double-based Point3D.
                    p.X = (float)p.X;
                    p.Y = (float)p.Y;
                    p.Z = (float)p.Z;
                    newFace.vertices.Add(p);
                }
                for (int i = 0; i < oldFace.indices.Count; i++)
                {
                    newFace.indices.Add(oldFace.indices[i] + pointsOffset);
                }
                for (int i = 0; i < oldFace.normalIndices.Count; i++)
                {
                    newFace.normalIndices.Add(oldFace.normalIndices[i] + normalsOffset);
                }
                pointsOffset = pointsOffset + oldFace.vertices.Count;
                normalsOffset = normalsOffset + oldFace.normals.Count;
                if (ProductSettings.CommonSettings.getSettings.Normals)
                {
                    if (oldFace.normals.Count > 0)
                    {
                        Matrix3D m = oldFace.Transformation;
                        // For a transformed face, normals use the cofactor matrix of the
                        // transformation's upper-left 3x3, which equals its determinant times the
                        // inverse-transpose; this keeps normals perpendicular under non-uniform
                        // scaling, drops translation, and does not renormalize, so lengths are
                        // scaled by the determinant.
                        if (!m.IsIdentity)
                        {
                            var matrix = Matrix3D.Identity;
                            matrix.M11 = m.M22 * m.M33 - m.M23 * m.M32;
                            matrix.M12 = m.M23 * m.M31 - m.M21 * m.M33;
                            matrix.M13 = m.M21 * m.M32 - m.M22 * m.M31;

                            matrix.M21 = m.M13 * m.M32 - m.M12 * m.M33;
                            matrix.M22 = m.M11 * m.M33 - m.M13 * m.M31;
                            matrix.M23 = m.M12 * m.M31 - m.M11 * m.M32;

                            matrix.M31 = m.M12 * m.M23 - m.M13 * m.M22;
                            matrix.M32 = m.M13 * m.M21 - m.M11 * m.M23;
                            matrix.M33 = m.M11 * m.M22 - m.M12 * m.M21; 

                            foreach (var normal in oldFace.normals)
                            {
                                Point3D p = matrix.Transform(normal);
                                p.X = (float)p.X;
                                p.Y = (float)p.Y;
                                p.Z = (float)p.Z;
                                newFace.normals.Add(p); 
                            }

                            // Skips the untransformed copy below, which is only for faces whose
                            // transformation is identity.
                            continue;
                        }
                        newFace.normals.AddRange(oldFace.normals);
                    }
                }
            }
            // The original faces are replaced by the single merged face; in the same-material case
            // it goes through ShareFaceVerticeMap after merging, in the mixed case each face went
            // through it before.
            part.faceList.Clear();
            if (part.IsSameMaterial)
            {
                VMFace mergedFace = VMFace.ShareFaceVerticeMap(newFace);
                part.faceList.Add(mergedFace);
            }
            else
            {
                part.faceList.Add(newFace);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static VMPart MergeFaces(VMPart part)
        {
            // Builds a new part and leaves the input part's faces as they are; only vertices and
            // indices are combined, while normals and UVs are not carried over.
            VMPart mergedPart = new VMPart(part.partName);
            VMFace newFace = new VMFace();
            int pointsOffset = 0;
            foreach (var oldFace in part.faceList)
            {
                foreach (var vertex in oldFace.vertices)
                {
                    Matrix3D m = oldFace.Transformation;
                    Point3D p = m.Transform(vertex);
                    p.X = (float)p.X;
                    p.Y = (float)p.Y;
                    p.Z = (float)p.Z;
                    newFace.vertices.Add(p);
                }
                for (int i = 0; i < oldFace.indices.Count; i++)
                {
                    newFace.indices.Add(oldFace.indices[i] + pointsOffset);
                }
                pointsOffset = pointsOffset + oldFace.vertices.Count;
            }
            // Material and material index come from the first face alone; an empty faceList makes
            // this index throw ArgumentOutOfRangeException.
            newFace.faceMaterial = part.faceList[0].faceMaterial;
            newFace.materialIndex = part.faceList[0].materialIndex;
            // The property dictionary is shared by reference with the source part, not copied.
            mergedPart.PropertyList = part.PropertyList;
            mergedPart.faceList.Add(newFace);
            return mergedPart;
        }
    }
}
