using GalriVo.Base.Geometry;
using GalriVo.Geometry.Meshes.Browsers;

namespace GalriVo.Geometry.Meshes.Readers {
    /// <summary>
    /// Lit un maillage de type <see cref="RenderingMesh"/>
    /// </summary> 
    public sealed class RenderingMeshFReader : IMeshFReader {
        private readonly Rendering[] renderings;

        /// <summary>
        /// Construit une nouvelle instance du <see cref="IMeshFReader"/>
        /// </summary>
        public RenderingMeshFReader(Rendering[] inRenderings) {
            renderings = inRenderings;
        }

        /// <summary>
        /// Exécuté avant la lecture du maillage.
        /// </summary>
        public void BeforeRead() {

        }

        /// <summary>
        /// Exécuté après la lecture du maillage.
        /// </summary>
        public void AfterRead() {

        }

        /// <summary>
        /// Renvoie la taille de la liste des maillages (en mémoire).
        /// </summary>
        public int GetMeshListSize() {
            return renderings.Length;
        }

        /// <summary>
        /// Renvoie la taille de la liste des sommets du maillage (en mémoire).
        /// </summary>
        public int GetVertexListSize(int inMeshId) {
            return renderings[inMeshId].Mesh.VertexesCount;
        }

        /// <summary>
        /// Renvoie la taille de la liste des indices des triangles du maillage (en mémoire).
        /// </summary>
        public int GetTriangleIndicesListSize(int inMeshId) {
            return renderings[inMeshId].Mesh.TriangleIndices.Length;
        }

        /// <summary>
        /// Renvoie la transformation du maillage.
        /// </summary>
        public Matrix4x4F GetTransform(int inMeshId) {
            return Matrix4x4F.Identity;
        }

        /// <summary>
        /// Renvoie la coordonnée XYZ d'un sommet du maillage.
        /// </summary>
        public void GetXYZ(int inMeshId, int inId, out float outX, out float outY, out float outZ) {
            renderings[inMeshId].GetXYZ(inId, out outX, out outY, out outZ);
        }

        /// <summary>
        /// Renvoie la position d'un sommet du maillage.
        /// </summary>
        public void GetPosition(int inMeshId, int inId, out PointF outPosition) {
            renderings[inMeshId].GetXYZ(inId, out float x, out float y, out float z);
            outPosition = new PointF(x, y, z);
        }

        /// <summary>
        /// Renvoie la normale d'un sommet du maillage.
        /// </summary>
        public void GetNormal(int inMeshId, int inId, out VectorF outNormal) {
            renderings[inMeshId].GetPQR(inId, out float x, out float y, out float z);
            outNormal = new VectorF(x, y, z);
        }

        /// <summary>
        /// Renvoie la coordonnée PQR d'un sommet du maillage.
        /// </summary>
        public void GetPQR(int inMeshId, int inId, out float outP, out float outQ, out float outR) {
            renderings[inMeshId].GetPQR(inId, out outP, out outQ, out outR);
        }

        /// <summary>
        /// Renvoie un sommet du maillage.
        /// </summary>
        public void GetVertex(int inMeshId, int inId, ref RenderingVertex12 inVertex) {
            var vertex = renderings[inMeshId].Mesh.Vertexes12[inId];
            inVertex.X = vertex.X;
            inVertex.Y = vertex.Y;
            inVertex.Z = vertex.Z;
        }

        /// <summary>
        /// Renvoie un sommet du maillage.
        /// </summary>
        public void GetVertex(int inMeshId, int inId, ref RenderingVertex24 inVertex) {
            var vertex = renderings[inMeshId].Mesh.Vertexes24[inId];
            inVertex.X = vertex.X;
            inVertex.Y = vertex.Y;
            inVertex.Z = vertex.Z;
            inVertex.P = vertex.P;
            inVertex.Q = vertex.Q;
            inVertex.R = vertex.R;
        }

        /// <summary>
        /// Renvoie un sommet du maillage.
        /// </summary>
        public void GetVertex(int inMeshId, int inId, ref RenderingVertex32 inVertex) {
            var vertex = renderings[inMeshId].Mesh.Vertexes32[inId];
            inVertex.X = vertex.X;
            inVertex.Y = vertex.Y;
            inVertex.Z = vertex.Z;
            inVertex.P = vertex.P;
            inVertex.Q = vertex.Q;
            inVertex.R = vertex.R;
            inVertex.U = vertex.U;
            inVertex.V = vertex.V;
        }

        /// <summary>
        /// Renvoie les indices de trois sommets à lier pour former un triangle du maillage.
        /// </summary>
        public void GetTriangleIndices(int inMeshId, int inId, out int inPosition1Indix, out int inPosition2Indix, out int inPosition3Indix) {
            int[] indices = renderings[inMeshId].Mesh.TriangleIndices;
            inPosition1Indix = indices[inId];
            inPosition2Indix = indices[inId + 1];
            inPosition3Indix = indices[inId + 2];
        }
    }
}
