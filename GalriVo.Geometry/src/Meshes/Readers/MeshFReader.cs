namespace GalriVo.Geometry.Meshes.Readers
{
    #region Imports

    using GalriVo.Base.Geometry;

    #endregion Imports

    /// <summary>
    /// Represents a triangular MeshF generator (readers).
    /// Generate a triangular mesh from an existing MeshF.
    /// </summary>
    /// <seealso cref="GalriVo.Geometry.Meshes.IMeshFReader"/>
    public sealed class MeshFReader : IMeshFReader
    {
        #region Fields

        /// <summary>
        /// Gets the associated MeshF provider.
        /// </summary>
        private readonly MeshF mesh;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the MeshFReader class.
        /// </summary>
        /// <param name="inMesh">The associated MeshF provider.</param>
        public MeshFReader(MeshF inMesh)
        {
            // The reader keeps a reference to this mesh and never copies it, so later changes to
            // the mesh are visible through every getter.
            mesh = inMesh;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Perform further actions before reading the MeshF.
        /// </summary>
        public void BeforeRead()
        {
            // Nothing to do.
        }

        /// <summary>
        /// Perform further actions after reading the MeshF.
        /// </summary>
        public void AfterRead()
        {
            // Nothing to do.
        }

        /// <summary>
        /// Gets the number of mesh in the mesh list.
        /// </summary>
        /// <returns>The number of meshes in the mesh list.</returns>
        public int GetMeshListSize()
        {
            // Always one mesh, so every inMeshId argument below is ignored; callers only ever pass
            // 0.
            return 1;
        }

        /// <summary>
        /// Gets the size of the vertex list.
        /// </summary>
        /// <param name="inMeshId">The index of the mesh to use \in [0, MeshSize-1].</param>
        /// <returns>The number of vertices.</returns>
        public int GetVertexListSize(int inMeshId)
        {
            // Vertex count comes from the positions; normals and texture coordinates are indexed
            // with the same vertex index and must hold at least this many entries.
            return mesh.PositionsCount;
        }

        /// <summary>
        /// Gets the size of the triangle indices list.
        /// </summary>
        /// <param name="inMeshId">The index of the mesh to use \in [0, MeshSize-1].</param>
        /// <returns>The triangle indices count.</returns>
        public int GetTriangleIndicesListSize(int inMeshId)
        {
            // This is the count of index entries, not triangles: three entries per triangle, so 12
            // entries describe 4 triangles.
            return mesh.TriangleIndicesCount;
        }

        /// <summary>
        /// Gets the mesh transform.
        /// </summary>
        /// <param name="inMeshId">The index of the mesh to use \in [0, MeshSize-1].</param>
        /// <returns>The mesh transform.</returns>
        public Matrix4x4F GetTransform(int inMeshId)
        {
            // Positions are already in final coordinates, so no transform is applied.
            return Matrix4x4F.Identity;
        }

        /// <summary>
        /// Gets the XYZ values for a vertex data.
        /// </summary>
        /// <param name="inMeshId">The index of the mesh to use \in [0, MeshSize-1].</param>
        /// <param name="inId">The index of the vertex to use \in [0, VertexSize-1].</param>
        /// <param name="outX">The X value resulting.</param>
        /// <param name="outY">The Y value resulting.</param>
        /// <param name="outZ">The Z value resulting.</param>
        public void GetXYZ(int inMeshId, int inId, out float outX, out float outY, out float outZ)
        {
            // An index outside [0, PositionsCount-1] surfaces as the indexing error of Positions;
            // nothing is checked here.
            PointF position = mesh.Positions[inId];
            outX = position.X;
            outY = position.Y;
            outZ = position.Z;
        }

        /// <summary>
        /// Gets the position from a vertex data.
        /// </summary>
        /// <param name="inMeshId">The index of the mesh to use \in [0, MeshSize-1].</param>
        /// <param name="inId">The index of the vertex to use \in [0, VertexSize-1].</param>
        /// <param name="outPosition">The position from the vertex data if any.</param>
        public void GetPosition(int inMeshId, int inId, out PointF outPosition)
        {
            outPosition = mesh.Positions[inId];
        }

        /// <summary>
        /// Gets the normal from a vertex data.
        /// </summary>
        /// <param name="inMeshId">The index of the mesh to use \in [0, MeshSize-1].</param>
        /// <param name="inId">The index of the vertex to use \in [0, VertexSize-1].</param>
        /// <param name="outNormal">The normal from the vertex data if any.</param>
        public void GetNormal(int inMeshId, int inId, out VectorF outNormal)
        {
            // Requires the mesh to carry one normal per position.
            outNormal = mesh.Normals[inId];
        }

        /// <summary>
        /// Gets the PQR values from a vertex data.
        /// </summary>
        /// <param name="inMeshId">The index of the mesh to use \in [0, MeshSize-1].</param>
        /// <param name="inId">The index of the vertex to use \in [0, VertexSize-1].</param>
        /// <param name="outP">The 1st normal value from the vertex data if any.</param>
        /// <param name="outQ">The 2nd normal value from the vertex data if any.</param>
        /// <param name="outR">The 3rd normal value from the vertex data if any.</param>
        public void GetPQR(int inMeshId, int inId, out float outP, out float outQ, out float outR)
        {
            // P, Q and R are the X, Y and Z of the vertex normal.
            VectorF normal = mesh.Normals[inId];
            outP = normal.X;
            outQ = normal.Y;
            outR = normal.Z;
        }

        /// <summary>
        /// Get vertex from indice.
        /// </summary>
        /// <param name="inMeshId">The index of the mesh to use \in [0, MeshSize-1].</param>
        /// <param name="inId">The index of the vertex to use \in [0, VertexSize-1].</param>
        /// <param name="inVertex">The out vertex.</param>
        public void GetVertex(int inMeshId, int inId, ref RenderingVertex12 inVertex)
        {
            // Only the position is filled; any other fields of the 12-byte vertex keep whatever
            // the caller put there.
            PointF position = mesh.Positions[inId];
            inVertex.X = position.X;
            inVertex.Y = position.Y;
            inVertex.Z = position.Z;
        }

        /// <summary>
        /// Get vertex from indice.
        /// </summary>
        /// <param name="inMeshId">The index of the mesh to use \in [0, MeshSize-1].</param>
        /// <param name="inId">The index of the vertex to use \in [0, VertexSize-1].</param>
        /// <param name="inVertex">The out vertex.</param>
        public void GetVertex(int inMeshId, int inId, ref RenderingVertex24 inVertex)
        {
            PointF position = mesh.Positions[inId];
            inVertex.X = position.X;
            inVertex.Y = position.Y;
            inVertex.Z = position.Z;
            // Normals are read with the same index as positions, so both lists must line up vertex
            // for vertex.
            VectorF normal = mesh.Normals[inId];
            inVertex.P = normal.X;
            inVertex.Q = normal.Y;
            inVertex.R = normal.Z;
        }

        /// <summary>
        /// Get vertex from indice.
        /// </summary>
        /// <param name="inMeshId">The index of the mesh to use \in [0, MeshSize-1].</param>
        /// <param name="inId">The index of the vertex to use \in [0, VertexSize-1].</param>
        /// <param name="inVertex">The out vertex.</param>
        public void GetVertex(int inMeshId, int inId, ref RenderingVertex32 inVertex)
        {
            PointF position = mesh.Positions[inId];
            inVertex.X = position.X;
            inVertex.Y = position.Y;
            inVertex.Z = position.Z;
            VectorF normal = mesh.Normals[inId];
            inVertex.P = normal.X;
            inVertex.Q = normal.Y;
            inVertex.R = normal.Z;
            // Texture coordinates must also line up with positions, one pair per vertex.
            PointF2D textureCoordinate = mesh.TextureCoordinates[inId];
            inVertex.U = textureCoordinate.X;
            inVertex.V = textureCoordinate.Y;
        }

        /// <summary>
        /// Gets triangle indices of a mesh and a given triangle.
        /// </summary>
        /// <param name="inMeshId">The index of the mesh to use \in [0, MeshSize-1].</param>
        /// <param name="inId">The index of the triangle to use \in [0, TriangleIndicesSize-1].</param>
        /// <param name="inPosition1Indix">The first vertex indix of the p-th triangle.</param>
        /// <param name="inPosition2Indix">The second vertex indix of the p-th triangle.</param>
        /// <param name="inPosition3Indix">The third vertex indix of the p-th triangle.</param>
        public void GetTriangleIndices(int inMeshId, int inId, out int inPosition1Indix, out int inPosition2Indix, out int inPosition3Indix)
        {
            // inId is the offset of the first index in the flat list, not a triangle number:
            // triangle t starts at inId = 3 * t, and inId + 2 must stay below
            // TriangleIndicesCount.
            inPosition1Indix = mesh.TriangleIndices[inId];
            inPosition2Indix = mesh.TriangleIndices[inId + 1];
            inPosition3Indix = mesh.TriangleIndices[inId + 2];
        }

        #endregion Methods
    }
}
