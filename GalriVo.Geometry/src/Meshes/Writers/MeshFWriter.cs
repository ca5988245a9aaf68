using GalriVo.Base.Geometry;
using GalriVo.Base.Geometry.Meshes;
using GalriVo.Geometry.Meshes.Browsers;

namespace GalriVo.Geometry.Meshes.Writers {
    /// <summary>
    /// Classe de base du <see cref="IMeshFWriter{TMesh}"/> depuis un builder.
    /// </summary>
    public abstract class BaseMeshFWriter<TMesh, TMeshStorage> : IMeshFWriter<TMesh, TMeshStorage>, IMeshFWriter
        where TMesh : class, new()
        where TMeshStorage : class, new() {
        /// <summary>
        /// Stock les maillages pour les rendre
        /// </summary>
        protected TMeshStorage[] MeshStorages { get; set; }

        /// <summary>
        /// Obtient une référence sur les destructuristeurs de maillages.
        /// </summary>
        public MeshBrowser[] Browsers { get; protected set; }

        /// <summary>
        /// Renvoie la taille maximale des sommets du maillage.
        /// </summary>
        public virtual int PositionsMax { get => int.MaxValue; }

        /// <summary>
        /// Construit une nouvelle instance de <see cref="BaseMeshFWriter"/>
        /// </summary>
        protected BaseMeshFWriter() {
            MeshStorages = null;
        }

        /// <inheritdoc/>
        public abstract TMesh[] CreateMeshes();
        public abstract TMesh[] CreateEdgesMeshes();

        /// <inheritdoc/>
        public virtual bool Set(TMeshStorage[] inMeshStorages, MeshBrowser[] inBrowsers) {
            MeshStorages = inMeshStorages;
            Browsers = inBrowsers;
            return true;
        }

        /// <inheritdoc/>
        public virtual TMeshStorage[] Get() {
            return MeshStorages;
        }

        /// <inheritdoc/>
        public virtual void BeforeWrite(Makers.IMeshMaker inMeshMaker) {
            MeshStorages = null;
        }

        /// <inheritdoc/>
        public virtual void AfterWrite(Makers.IMeshMaker inMeshMaker) {
            Browsers = inMeshMaker.GetBrowsers();
        }

        /// <summary>
        /// Agrandi et renseigne la liste des maillages du maillage.
        /// </summary>
        public abstract void GrowAndFillMeshList(int inSize);

        /// <summary>
        /// Agrandi et renseigne la liste des sommets du maillage.
        /// </summary>
        public abstract void GrowAndFillVertexList(int inMeshId, int inSize, RenderingVertexSize inVertexSize);

        /// <summary>
        /// Agrandi et renseigne la liste des sommets du maillage.
        /// </summary>
        public abstract void GrowAndFillTriangleIndicesList(int inMeshId, int inSize);

        /// <summary>
        /// Agrandi et renseigne la liste des sommets du maillage.
        /// </summary>
        public abstract void GrowAndFillEdgeVertexList(int inMeshId, int inSize);

        /// <summary>
        /// Agrandi et renseigne la liste des sommets du maillage.
        /// </summary>
        public abstract void GrowAndFillEdgeIndicesList(int inMeshId, int inSize);

        /// <summary>
        /// Ajoute un sommet au maillage.
        /// </summary>
        public abstract void SetVertex(int inMeshId, int inId, ref RenderingVertex12 inVertex);

        /// <summary>
        /// Ajoute un sommet au maillage.
        /// </summary>
        public abstract void SetVertex(int inMeshId, int inId, ref RenderingVertex24 inVertex);

        /// <summary>
        /// Ajoute un sommet au maillage.
        /// </summary>
        public abstract void SetVertex(int inMeshId, int inId, ref RenderingVertex32 inVertex);

        /// <summary>
        /// Ajoute un sommet au maillage.
        /// </summary>
        public abstract void SetVertex(int inMeshId, int inId, ref RenderingVertex40 inVertex);

        /// <summary>
        /// Ajoute un sommet au maillage.
        /// </summary>
        public abstract void SetVertex(int inMeshId, int inId, ref RenderingVertex48 inVertex);

        /// <summary>
        /// Ajoute un sommet au maillage.
        /// </summary>
        public abstract void SetVertex(int inMeshId, int inId, ref RenderingColoredVertex16 inVertex);

        /// <summary>
        /// Ajoute des indices de triangles au maillage.
        /// </summary>
        public abstract void SetTriangleIndices(int inMeshId, int inId, int inPosition1Indix, int inPosition2Indix, int inPosition3Indix);

        /// <summary>
        /// Ajoute des indices de triangles au maillage.
        /// </summary>
        public abstract void SetEdgeVertex(int inMeshId, int inId, ref RenderingVertex12 inVertex);

        /// <summary>
        /// Ajoute des indices de triangles au maillage.
        /// </summary>
        public abstract void SetEdgeIndices(int inMeshId, int inId, int inPosition1Indix, int inPosition2Indix);

        /// <summary>
        /// Définit la boîte du maillage
        /// </summary>
        public abstract void SetMeshBox(int inMeshId, RangeF3D inMeshBox);
    }

    /// <summary>
    /// Génère une maillage <see langword="class"/> <see cref="MeshF"/> depuis un <see cref="MeshFBuilder"/>
    /// </summary>
    public class MeshFWriter : BaseMeshFWriter<MeshF, MeshF> {
        /// <summary>
        /// Construit une nouvelle instance de <see cref="MeshFWriter"/>
        /// </summary>
        public MeshFWriter() { }

        /// <summary>
        /// Renvoie les maillages de type <see cref="MeshF"/> de <see cref="MeshStorages"/>
        /// </summary>
        public override MeshF[] CreateMeshes() {
            return MeshStorages;
        }

        public override MeshF[] CreateEdgesMeshes()
        {
            return null;
        }

        /// <summary>
        /// Agrandi et renseigne la liste des maillages du maillage.
        /// </summary>
        public override void GrowAndFillMeshList(int inSize) {
            MeshStorages = new MeshF[inSize];
            for (int i = 0; i < inSize; i++) {
                MeshStorages[i] = new MeshF();
            }
        }

        /// <summary>
        /// Agrandi et renseigne la liste des sommets du maillage.
        /// </summary>
        public override void GrowAndFillVertexList(int inMeshId, int inSize, RenderingVertexSize inVertexSize) {
            var mesh = MeshStorages[inMeshId];
            switch (inVertexSize) {
                case RenderingVertexSize.Bytes12: {
                        mesh.SetPositionsCount(inSize);
                        break;
                    }
                case RenderingVertexSize.Bytes24: {
                        mesh.SetPositionsCount(inSize);
                        mesh.SetNormalsCount(inSize);
                        break;
                    }
                case RenderingVertexSize.Bytes32: {
                        mesh.SetPositionsCount(inSize);
                        mesh.SetNormalsCount(inSize);
                        mesh.SetTextureCoordinatesCount(inSize);
                        break;
                    }
                case RenderingVertexSize.Bytes40: {
                        mesh.SetPositionsCount(inSize);
                        mesh.SetNormalsCount(inSize);
                        mesh.SetTextureCoordinatesCount(inSize);
                        break;
                    }
                case RenderingVertexSize.Bytes48: {
                        mesh.SetPositionsCount(inSize);
                        mesh.SetNormalsCount(inSize);
                        mesh.SetTextureCoordinatesCount(inSize);
                        break;
                    }
                case RenderingVertexSize.Bytes16:
                    mesh.SetPositionsCount(inSize);
                    break;
            }
        }

        /// <summary>
        /// Agrandi et renseigne la liste des sommets du maillage.
        /// </summary>
        public override void GrowAndFillTriangleIndicesList(int inMeshId, int inSize) {
            MeshStorages[inMeshId].SetTriangleIndicesCount(inSize);
        }

        /// <summary>
        /// Agrandi et renseigne la liste des sommets du maillage.
        /// </summary>
        public override void GrowAndFillEdgeVertexList(int inMeshId, int inSize) {
        }

        /// <summary>
        /// Agrandi et renseigne la liste des sommets du maillage.
        /// </summary>
        public override void GrowAndFillEdgeIndicesList(int inMeshId, int inSize) {
        }

        /// <summary>
        /// Ajoute un sommet au maillage.
        /// </summary>
        public override void SetVertex(int inMeshId, int inId, ref RenderingVertex12 inVertex) {
            var mesh = MeshStorages[inMeshId];
            mesh.SetPosition(inId, inVertex.X, inVertex.Y, inVertex.Z);
        }

        /// <summary>
        /// Ajoute un sommet au maillage.
        /// </summary>
        public override void SetVertex(int inMeshId, int inId, ref RenderingVertex24 inVertex) {
            var mesh = MeshStorages[inMeshId];
            mesh.SetPosition(inId, inVertex.X, inVertex.Y, inVertex.Z);
            mesh.SetNormal(inId, inVertex.P, inVertex.Q, inVertex.R);
        }

        /// <summary>
        /// Ajoute un sommet au maillage.
        /// </summary>
        public override void SetVertex(int inMeshId, int inId, ref RenderingVertex32 inVertex) {
            var mesh = MeshStorages[inMeshId];
            mesh.SetPosition(inId, inVertex.X, inVertex.Y, inVertex.Z);
            mesh.SetNormal(inId, inVertex.P, inVertex.Q, inVertex.R);
            mesh.SetTextureCoordinate(inId, inVertex.U, inVertex.V);
        }

        /// <summary>
        /// Ajoute un sommet au maillage.
        /// </summary>
        public override void SetVertex(int inMeshId, int inId, ref RenderingVertex40 inVertex) {
            var mesh = MeshStorages[inMeshId];
            mesh.SetPosition(inId, inVertex.X, inVertex.Y, inVertex.Z);
            mesh.SetNormal(inId, inVertex.P, inVertex.Q, inVertex.R);
            mesh.SetTextureCoordinate(inId, inVertex.U, inVertex.V);
        }

        /// <summary>
        /// Ajoute un sommet au maillage.
        /// </summary>
        public override void SetVertex(int inMeshId, int inId, ref RenderingVertex48 inVertex) {
            var mesh = MeshStorages[inMeshId];
            mesh.SetPosition(inId, inVertex.X, inVertex.Y, inVertex.Z);
            mesh.SetNormal(inId, inVertex.P, inVertex.Q, inVertex.R);
            mesh.SetTextureCoordinate(inId, inVertex.U, inVertex.V);
        }

        /// <summary>
        /// Ajoute un sommet au maillage.
        /// </summary>
        public override void SetVertex(int inMeshId, int inId, ref RenderingColoredVertex16 inVertex) {
            var mesh = MeshStorages[inMeshId];
            mesh.SetPosition(inId, inVertex.X, inVertex.Y, inVertex.Z);
        }

        /// <summary>
        /// Ajoute des indices de triangles au maillage.
        /// </summary>
        public override void SetTriangleIndices(int inMeshId, int inId, int inPosition1Indix, int inPosition2Indix, int inPosition3Indix) {
            var mesh = MeshStorages[inMeshId];
            mesh.SetTriangleIndice(inId, inPosition1Indix);
            mesh.SetTriangleIndice(inId + 1, inPosition2Indix);
            mesh.SetTriangleIndice(inId + 2, inPosition3Indix);
        }

        /// <summary>
        /// Ajoute des indices de triangles au maillage.
        /// </summary>
        public override void SetEdgeVertex(int inMeshId, int inId, ref RenderingVertex12 inVertex) {
        }

        /// <summary>
        /// Ajoute des indices de triangles au maillage.
        /// </summary>
        public override void SetEdgeIndices(int inMeshId, int inId, int inPosition1Indix, int inPosition2Indix) {
        }

        /// <summary>
        /// Définit la boîte du maillage
        /// </summary>
        public override void SetMeshBox(int inMeshId, RangeF3D inMeshBox) {
            var mesh = MeshStorages[inMeshId];
            mesh.SetMeshBoxRaw(inMeshBox);
        }
    }
}
