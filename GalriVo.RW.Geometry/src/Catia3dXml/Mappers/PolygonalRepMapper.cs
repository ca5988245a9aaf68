/*
 * Builds a RenderingHybridShape mesh from a 3DXML PolygonalRep. Instanciate creates an empty face
 * list and a single Rendering with its mesh and browser. Every other override here writes into
 * Renderings[0], so that slot has to exist first. Positions and edge vertices are scaled down by
 * 1000, while normals and texture coordinates are copied. Each face's triangles go to the browser,
 * and a matching Face keeps its colour. EndVertexBuffer turns those face colours into texture
 * coordinates.
 */
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Meshes.Browsers;
using GalriVo.Geometry.Shapes;
using GalriVo.RW.Catia3dXml;
using GalriVo.RW.Catia3dXml.ItemMappers;
using System.Collections.Generic;

namespace GalriVo.RW.Geometry.Catia3dXml.Mappers
{
    internal sealed class PolygonalRepMapper : PolygonalRepBaseMapper<RenderingHybridShape>
    {
        protected override RenderingHybridShape Instanciate(string inSyntax)
        {
            RenderingHybridShape result = base.Instanciate(inSyntax);
            result.SetFaceListRaw(new List<GalriVo.Geometry.Faces.Face>());
            result.SetRenderings(new Rendering[] { new Rendering { Mesh = new RenderingMesh(), Brower = new MeshBrowser() } });
            return result;
        }

        /// <summary>
        /// The master LOD accuracy is ignored.
        /// </summary>
        protected override void SetMasterLodAccuracy(RenderingHybridShape inItem, double inMasterLodAccuracy)
        {
        }

        /// <summary>
        /// Only the array for the chosen layout is allocated. With a texture and inSize 3,
        /// Vertexes40 gets length 3 and Vertexes24 is left untouched.
        /// </summary>
        protected override void SetVertexBufferSize(RenderingHybridShape inItem, int inSize, bool inHaveTexture)
        {
            RenderingMesh tMesh = inItem.Renderings[0].Mesh;
            if (inHaveTexture)
            {
                tMesh.VertexSize = RenderingVertexSize.Vertex40;
                tMesh.Vertexes40 = new RenderingVertex40[inSize];
            }
            else
            {
                tMesh.VertexSize = RenderingVertexSize.Vertex24;
                tMesh.Vertexes24 = new RenderingVertex24[inSize];
            }
        }

        protected override void SetVertexBufferPosition(RenderingHybridShape inItem, int inId, double inX, double inY, double inZ)
        {
            // Each value is cast to float and then divided by 1000. For example, 2500.0 becomes
            // 2.5f. inId must lie below the size given to SetVertexBufferSize.
            inItem.Renderings[0].SetXYZ(inId, (float)inX / 1000, (float)inY / 1000, (float)inZ / 1000);
        }

        protected override void SetVertexBufferNormal(RenderingHybridShape inItem, int inId, double inX, double inY, double inZ)
        {
            // Normals are direction components, so they are not scaled.
            inItem.Renderings[0].SetPQR(inId, (float)inX, (float)inY, (float)inZ);
        }

        protected override void SetVertexBufferTextureCoordinate(RenderingHybridShape inItem, int inId, double inX, double inY)
        {
            inItem.Renderings[0].SetU2V2(inId, (float)inX, (float)inY);
        }

        protected override void EndVertexBuffer(RenderingHybridShape inItem, bool inShapesAsSurfaces)
        {
            var tRendering = inItem.Renderings[0];
            if (tRendering == null)
                return;
            // Face colours become texture coordinates only when at least one face was read through
            // SetFaceIndices.
            if (inItem.FaceList != null && inItem.FaceList.Count > 0)
                tRendering.ComputeTextureCoordinatesFromFacesColor(inItem.FaceList, null);
            // Two-sided rendering is added only when shapes are requested as surfaces.
            if (inShapesAsSurfaces)
                tRendering.MakeTwoSideRendering();
        }

        protected override void SetTriangleIndices(RenderingHybridShape inItem, int[] inIndices)
        {
            inItem.Renderings[0].SetTriangleIndices(inIndices);
        }

        protected override void SetEdgeVertexesSize(RenderingHybridShape inItem, int inSize)
        {
            // SetEdgeVertex writes by index into this array, so this allocation has to come first,
            // with each inId below inSize.
            inItem.Renderings[0].Mesh.EdgeVertexes = new RenderingVertex12[inSize];
        }

        protected override void SetEdgeVertex(RenderingHybridShape inItem, int inId, double inX, double inY, double inZ)
        {
            inItem.Renderings[0].SetEdgeVertex(inId, (float)inX / 1000, (float)inY / 1000, (float)inZ / 1000);
        }

        protected override void SetEdgeIndices(RenderingHybridShape inItem, int[] inIndices)
        {
            inItem.Renderings[0].SetEdgeIndices(inIndices);
        }

        protected override void SetFaceIndices(RenderingHybridShape inItem, int inFaceId, int[] inIndices)
        {
            inItem.Renderings[0].Brower.AddTriangles(inFaceId, inIndices);
            // Faces are appended in call order, with one Face for each SetFaceIndices call.
            inItem.FaceList.Add(new GalriVo.Geometry.Faces.Face());
        }

        protected override void SetFaceColor(RenderingHybridShape inItem, int inFaceId, double inR, double inG, double inB, double inA)
        {
            // inFaceId is not used here. The colour goes to the most recently appended Face, so
            // each colour call has to follow the indices of its own face, after at least one face
            // exists.
            inItem.FaceList[inItem.FaceList.Count - 1].SetColorRaw(new GalriVo.Base.Geometry.Color(inR, inG, inB, inA));
        }

        protected override void SetGeneralAttributesTyped(RenderingHybridShape inItem, ICatia3dXmlBinder inBinder, Catia3dXmlFile inFile, bool inVisible, bool inSelectable)
        {
            inItem.SetIsVisibleRaw(inVisible);
        }
    }
}
