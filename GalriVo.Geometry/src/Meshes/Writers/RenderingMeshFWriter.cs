using GalriVo.Geometry.Meshes.Browsers;

namespace GalriVo.Geometry.Meshes.Writers
{
    /// <summary>
    /// Génère une maillage <see langword="class"/> <see cref="RenderingMesh"/> depuis un <see cref="MeshFBuilder"/>
    /// </summary>
    public sealed class RenderingMeshFWriter : RenderingMeshFWriter<Rendering>
    {
        /// <summary>
        /// Crée et ajoute un maillage de type <see cref="Rendering"/> à <see cref="MeshStorages"/>
        /// </summary>
        public override Rendering[] CreateMeshes()
        {
            return MeshStorages;
        }
        public override Rendering[] CreateEdgesMeshes()
        {
            return MeshStorages;
        }

        public RenderingMeshFWriter()
        {
        }
    }

    /// <summary>
    /// Génère un maillage <see langword="class"/> <see cref="RenderingMesh"/> depuis un <see cref="MeshFBuilder"/>
    /// </summary>
    public abstract class RenderingMeshFWriter<TMesh> : BaseMeshFWriter<TMesh, Rendering>
        where TMesh : class, new()
    {
        public RenderingMeshFWriter()
        {
        }

        /// <inheritdoc/>
        public override bool Set(Rendering[] inMeshes, MeshBrowser[] inBrowsers)
        {
            if (!base.Set(inMeshes, inBrowsers)) return false;
            if (Browsers == null)
            {
                Browsers = new MeshBrowser[inMeshes.Length];
                for (int i = 0; i < inMeshes.Length; i++)
                {
                    Browsers[i] = inMeshes[i].Brower;
                }
            }
            return true;
        }

        public override void AfterWrite(Makers.IMeshMaker inMeshMaker)
        {
            base.AfterWrite(inMeshMaker);
            if (Browsers != null)
            {
                for (int i = 0; i < MeshStorages.Length && i < Browsers.Length; i++)
                {
                    MeshStorages[i].Brower = Browsers[i];
                }
            }
        }

        /// <summary>
        /// Agrandi et renseigne la liste des maillages du maillage.
        /// </summary>
        public override void GrowAndFillMeshList(int inSize)
        {
            MeshStorages = new Rendering[inSize];
            for (int i = 0; i < inSize; i++)
            {
                MeshStorages[i] = new Rendering();
            }
        }

        /// <summary>
        /// Agrandi et renseigne la liste des sommets du maillage.
        /// </summary>
        public override void GrowAndFillVertexList(int inMeshId, int inSize, RenderingVertexSize inVertexSize)
        {
            MeshStorages[inMeshId].GrowAndFillVertexList(inSize, inVertexSize);
        }

        /// <summary>
        /// Agrandi et renseigne la liste des sommets du maillage.
        /// </summary>
        public override void GrowAndFillTriangleIndicesList(int inMeshId, int inSize)
        {
            MeshStorages[inMeshId].GrowAndFillTriangleIndicesList(inSize);
        }

        /// <summary>
        /// Agrandi et renseigne la liste des sommets du maillage.
        /// </summary>
        public override void GrowAndFillEdgeVertexList(int inMeshId, int inSize)
        {
            MeshStorages[inMeshId].GrowAndFillEdgeVertexList(inSize);
        }

        /// <summary>
        /// Agrandi et renseigne la liste des sommets du maillage.
        /// </summary>
        public override void GrowAndFillEdgeIndicesList(int inMeshId, int inSize)
        {
            MeshStorages[inMeshId].GrowAndFillEdgeIndicesList(inSize);
        }

        /// <summary>
        /// Ajoute un sommet au maillage.
        /// </summary>
        public override void SetVertex(int inMeshId, int inId, ref RenderingVertex12 inVertex)
        {
            MeshStorages[inMeshId].SetVertex(inId, inVertex);
        }

        /// <summary>
        /// Ajoute un sommet au maillage.
        /// </summary>
        public override void SetVertex(int inMeshId, int inId, ref RenderingVertex24 inVertex)
        {
            MeshStorages[inMeshId].SetVertex(inId, inVertex);
        }

        /// <summary>
        /// Ajoute un sommet au maillage.
        /// </summary>
        public override void SetVertex(int inMeshId, int inId, ref RenderingVertex32 inVertex)
        {
            MeshStorages[inMeshId].SetVertex(inId, inVertex);
        }

        /// <summary>
        /// Ajoute un sommet au maillage.
        /// </summary>
        public override void SetVertex(int inMeshId, int inId, ref RenderingVertex40 inVertex)
        {
            MeshStorages[inMeshId].SetVertex(inId, inVertex);
        }

        /// <summary>
        /// Ajoute un sommet au maillage.
        /// </summary>
        public override void SetVertex(int inMeshId, int inId, ref RenderingVertex48 inVertex)
        {
            MeshStorages[inMeshId].SetVertex(inId, inVertex);
        }

        /// <summary>
        /// Ajoute un sommet au maillage.
        /// </summary>
        public override void SetVertex(int inMeshId, int inId, ref RenderingColoredVertex16 inVertex)
        {
            MeshStorages[inMeshId].SetVertex(inId, inVertex);
        }

        /// <summary>
        /// Ajoute des indices de triangles au maillage.
        /// </summary>
        public override void SetTriangleIndices(int inMeshId, int inId, int inPosition1Indix, int inPosition2Indix, int inPosition3Indix)
        {
            MeshStorages[inMeshId].SetTriangleIndices(inId, inPosition1Indix, inPosition2Indix, inPosition3Indix);
        }

        /// <summary>
        /// Ajoute des indices de triangles au maillage.
        /// </summary>
        public override void SetEdgeVertex(int inMeshId, int inId, ref RenderingVertex12 inVertex)
        {
            MeshStorages[inMeshId].SetEdgeVertex(inId, inVertex);
        }

        /// <summary>
        /// Ajoute des indices de triangles au maillage.
        /// </summary>
        public override void SetEdgeIndices(int inMeshId, int inId, int inPosition1Indix, int inPosition2Indix)
        {
            MeshStorages[inMeshId].SetEdgeIndices(inId, inPosition1Indix, inPosition2Indix);
        }

        /// <summary>
        /// Définit la boîte du maillage
        /// </summary>
        public override void SetMeshBox(int inMeshId, RangeF3D inMeshBox)
        {
            MeshStorages[inMeshId].SetMeshBox(inMeshBox);
        }
    }
}
