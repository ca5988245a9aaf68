/*
 * Copies an already built mesh from the shape's faces container into a mesh writer. The mesh is
 * split into sub-meshes sized against the writer's PositionsMax, and each sub-mesh gets a vertex
 * layout chosen from the data it holds: positions only (Bytes12), positions and normals (Bytes24),
 * or those plus texture coordinates (Bytes32). Each sub-mesh's vertexes are written along with a
 * bounding box built from its positions, and then its triangle indices are written. The browsers
 * returned by the split are kept only once every sub-mesh has been written, and any exception is
 * logged and reported as a failed tessellation.
 */
using System;
using System.Threading;

using GalriVo.Core.Types;
using GalriVo.Geometry.Edges;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Meshes.Browsers;
using GalriVo.Geometry.Meshes.Writers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;
using GalriVo.Geometry.Vertexes;

namespace GalriVo.Geometry.Meshes.Makers
{
    /// <summary>
    /// Class allowing to produce a triangulated mesh from a TessellateShape
    /// </summary>
    public class HybridMeshMaker : WithFacesShapeMeshMaker<IHybridShape>
    {
        /// <summary>
        /// Constructor using given mesh maker parameters.
        /// </summary>
        public HybridMeshMaker(MeshMakerParameter inParameters,
                                 ISceneObject inOwner,
                                 IHybridShape inShape)
            : base(inParameters, inOwner, inShape)
        { }

        /// <summary>
        /// Indicates if tolerances are taken in account
        /// </summary>
        public override bool IsTolerancesManaged
        {
            // Tolerances are reported as not taken into account, since the existing mesh is copied
            // as it is rather than tessellated to a tolerance.
            get { return false; }
        }

        /// <summary>
        /// Returns a value indicating if object can be tesselated.
        /// </summary>
        protected override bool CanTesselate()
        {
            // Tessellation also proceeds when the container has no faces but its mesh already
            // holds positions.
            return FacesContainer.FacesCount > 0 || FacesContainer.Mesh.PositionsCount > 0;
        }

        /// <summary>
        /// Tesselates Shape into an inMesh & inIndices and returns the status of the tesselation
        /// </summary>
        protected override bool TesselateShape(IHybridShape inShape, IMeshFWriter inWriter, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            try
            {
                var mesh = FacesContainer.Mesh;
                MeshBrowser[] browsers;
                // The split is bounded by the writer's PositionsMax and is given the container's
                // first browser, or null when there is none; the browsers for the pieces come back
                // through the out parameter.
                var meshes = mesh.Split(inWriter.PositionsMax, 
                                        FacesContainer.Browsers != null && FacesContainer.Browsers.Length > 0
                                            ? FacesContainer.Browsers[0]
                                            : null,
                                        out browsers);
                // A null split is a failure, and the writer is not touched.
                if (meshes == null)
                    return false;
                
                // The writer's mesh list is sized before any sub-mesh index i is written to.
                inWriter.GrowAndFillMeshList(meshes.Length);
                for (int i = 0; i < meshes.Length; i++)
                {
                    var subMesh = meshes[i];
                    int nbVertex = subMesh.PositionsCount;
                    // Normals count only when there is one per position, and texture coordinates
                    // are checked only after that. For example, 100 positions with 100 normals and
                    // no UVs gives Bytes24, while 100 positions with no normals and 100 UVs gives
                    // Bytes12 and the UVs are not written.
                    RenderingVertexSize kind = RenderingVertexSize.Bytes12;
                    if (subMesh.NormalsCount == nbVertex)
                    {
                        kind = RenderingVertexSize.Bytes24;
                        if (subMesh.TextureCoordinatesCount == nbVertex)
                            kind = RenderingVertexSize.Bytes32;
                    }

                    switch (kind)
                    {
                        case RenderingVertexSize.Bytes12:
                            WriteVertexes12(inWriter, i, subMesh);
                            break;
                        case RenderingVertexSize.Bytes24:
                            WriteVertexes24(inWriter, i, subMesh);
                            break;
                        case RenderingVertexSize.Bytes32:
                            WriteVertexes32(inWriter, i, subMesh);
                            break;
                    }

                    // write Indices
                    nbVertex = subMesh.TriangleIndicesCount; // Nb Indices
                    inWriter.GrowAndFillTriangleIndicesList(i, nbVertex);
                    // Each step reads one triangle's three indices, and j, the position of its
                    // first index, is passed on as the slot in the writer.
                    for (int j = 0; j < nbVertex; j += 3)
                    {
                        subMesh.GetTriangleIndice(j, out int A);
                        subMesh.GetTriangleIndice(j + 1, out int B);
                        subMesh.GetTriangleIndice(j + 2, out int C);
                        inWriter.SetTriangleIndices(i, j, A, B, C);
                    }
                }
                // Browsers is set only on success, so a failed run leaves its earlier value.
                Browsers = browsers;
                return true;
            }
            catch (Exception e)
            {
                // Lists already grown in the writer are left as they are when false is returned.
                LogHelper.Exception("HybridMeshMaker.TesselateShape", e);
                return false;
            }
        }
        
        private void WriteVertexes12(IMeshFWriter inWriter, int inMeshIndix, MeshF inMeshF)
        {
            // The box starts empty and grows to every position, so a sub-mesh with no vertexes
            // keeps an empty box.
            RangeF3D box = new RangeF3D(RangeF3D.Empty);
            int nbVertex = inMeshF.PositionsCount; // Nb Vertex
            inWriter.GrowAndFillVertexList(inMeshIndix, nbVertex, RenderingVertexSize.Bytes12);
            // One struct is reused and passed by ref, and all of its fields are overwritten on
            // each vertex.
            RenderingVertex12 rendering = default(RenderingVertex12);
            for (int i = 0; i < nbVertex; i++)
            {
                inMeshF.GetPosition(i, out float x, out float y, out float z);
                box.Extend(x, y, z);
                rendering.X = x;
                rendering.Y = y;
                rendering.Z = z;
                inWriter.SetVertex(inMeshIndix, i, ref rendering);
            }
            inWriter.SetMeshBox(inMeshIndix, box);
        }

        private void WriteVertexes24(IMeshFWriter inWriter, int inMeshIndix, MeshF inMeshF)
        {
            RangeF3D box = new RangeF3D(RangeF3D.Empty);
            int nbVertex = inMeshF.PositionsCount; // Nb Vertex
            inWriter.GrowAndFillVertexList(inMeshIndix, nbVertex, RenderingVertexSize.Bytes24);
            RenderingVertex24 rendering = default(RenderingVertex24);
            for (int i = 0; i < nbVertex; i++)
            {
                inMeshF.GetPosition(i, out float x, out float y, out float z);
                box.Extend(x, y, z);
                rendering.X = x;
                rendering.Y = y;
                rendering.Z = z;
                // The normal is read into the same x, y, z only after they have been stored as the
                // position.
                inMeshF.GetNormal(i, out x, out y, out z);
                rendering.P = x;
                rendering.Q = y;
                rendering.R = z;
                inWriter.SetVertex(inMeshIndix, i, ref rendering);
            }
            inWriter.SetMeshBox(inMeshIndix, box);
        }

        private void WriteVertexes32(IMeshFWriter inWriter, int inMeshIndix, MeshF inMeshF)
        {
            RangeF3D box = new RangeF3D(RangeF3D.Empty);
            int nbVertex = inMeshF.PositionsCount; // Nb Vertex
            inWriter.GrowAndFillVertexList(inMeshIndix, nbVertex, RenderingVertexSize.Bytes32);
            RenderingVertex32 rendering = default(RenderingVertex32);
            for (int i = 0; i < nbVertex; i++)
            {
                inMeshF.GetPosition(i, out float x, out float y, out float z);
                box.Extend(x, y, z);
                rendering.X = x;
                rendering.Y = y;
                rendering.Z = z;
                inMeshF.GetNormal(i, out x, out y, out z);
                rendering.P = x;
                rendering.Q = y;
                rendering.R = z;
                // The U and V texture coordinates reuse x and y.
                inMeshF.GetTextureCoordinate(i, out x, out y);
                rendering.U = x;
                rendering.V = y;
                inWriter.SetVertex(inMeshIndix, i, ref rendering);
            }
            inWriter.SetMeshBox(inMeshIndix, box);
        }

    }
}
