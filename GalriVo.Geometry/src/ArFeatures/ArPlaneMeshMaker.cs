/*
 * Builds the render mesh for an AR plane as a flat quad over the plane's bounded range. The quad
 * is one-sided, or doubled with a reversed back copy when the plane is a surface. TesselateShape
 * writes everything into mesh 0 through the writer: four or eight 40-byte vertices, two or four
 * triangles, the bounding box and a closed four-segment outline of edges. The triangles are also
 * registered in a MeshBrowser stored in Browsers. Any exception is logged and reported as a false
 * return rather than thrown.
 */
using System;
using System.Collections.Generic;

using System.Threading;

using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;

using GalriVo.Core.Types;

using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Meshes.Browsers;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Meshes.Writers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry.ArFeatures
{
    public class ArPlaneMeshMaker : WithFacesShapeMeshMaker<IArPlane>
    {
        #region Public Constructors

        public ArPlaneMeshMaker(MeshMakerParameter inParameters, ISceneObject inOwner, IArPlane inArPlane)
            : base(inParameters, inOwner, inArPlane)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Tolerance management is turned off for this maker.
        /// </summary>
        public override Boolean IsTolerancesManaged => false;

        #endregion Public Properties

        #region Protected Methods

        /// <summary>
        /// Tesselation runs only when the faces container holds at least one face.
        /// </summary>
        protected override Boolean CanTesselate()
            => this.FacesContainer.FacesCount > 0;

        protected override Boolean TesselateShape(IArPlane inArPlane, IMeshFWriter inWriter,
            CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            try
            {
                // Replaced by the first corner's position and extended by the others, so the box
                // covers the four corners; back-side vertices share those positions and need no
                // extension.
                RangeF3D range = new RangeF3D(RangeF3D.Empty);
                Boolean bothSides = inArPlane.IsSurface;
                // The front side uses vertex slots 0 to 3; a surface adds a back copy at slots 4
                // to 7.
                Int32 vertexBufferCount = bothSides ? 8 : 4;
                inWriter.GrowAndFillMeshList(1);
                inWriter.GrowAndFillVertexList(0, vertexBufferCount, RenderingVertexSize.Bytes40);
                List<Point> cornerList = new List<Point>(4);

                // The corners come from the plane's XY frame bounded by its range; the switch and
                // index layout below assume exactly four corners, in order around the quad.
                BoundedPlane boundedPlane = new BoundedPlane(inArPlane.SurfaceFrame.Pxy, inArPlane.Range);
                boundedPlane.GetCorners(false, cornerList);

                UnitVector normal = boundedPlane.Vz;
                // A missing colour falls back to white. The colour is turned into the U,V pair
                // shared by every vertex, while U2,V2 carry the size-based coordinates.
                Color colorValue = inArPlane.Color ?? Color.White;
                PointF2D texCoord = WithFacesShape.GetTextureCoordinates(colorValue);
                // The second texture coordinates span the range size: for a 2 by 3 range, corner 2
                // gets (2, 3) and corner 3 gets (0, 3).
                Single largeTextureCoordU = (Single)inArPlane.Range.XSpan;
                Single largeTextureCoordV = (Single)inArPlane.Range.YSpan;
                // This vertex is reused for each corner; only position and U2,V2 change, so the
                // normal and U,V carry over.
                RenderingVertex40 vertex = new RenderingVertex40
                {
                    P = (Single)normal.X,
                    Q = (Single)normal.Y,
                    R = (Single)normal.Z,
                    U = texCoord.X,
                    V = texCoord.Y
                };

                for (Int32 i = 0; i < cornerList.Count; i++)
                {
                    Point p = cornerList[i];
                    vertex.X = (Single)p.X;
                    vertex.Y = (Single)p.Y;
                    vertex.Z = (Single)p.Z;
                    if (i == 0)
                    {
                        range = new RangeF3D(vertex.X, vertex.X, vertex.Y, vertex.Y, vertex.Z, vertex.Z);
                    }
                    else
                    {
                        range.Extend(vertex.X, vertex.Y, vertex.Z);
                    }

                    switch (i)
                    {
                        case 0:
                            vertex.U2 = 0;
                            vertex.V2 = 0;
                            break;

                        case 1:
                            vertex.U2 = largeTextureCoordU;
                            vertex.V2 = 0;
                            break;

                        case 2:
                            vertex.U2 = largeTextureCoordU;
                            vertex.V2 = largeTextureCoordV;
                            break;

                        case 3:
                            vertex.U2 = 0;
                            vertex.V2 = largeTextureCoordV;
                            break;
                    }

                    inWriter.SetVertex(0, i, ref vertex);
                }
                if (bothSides)
                {
                    // Back vertices get the negated normal and the same positions and texture
                    // coordinates as the front.
                    vertex = new RenderingVertex40
                    {
                        P = (Single)(-normal.X),
                        Q = (Single)(-normal.Y),
                        R = (Single)(-normal.Z),
                        U = texCoord.X,
                        V = texCoord.Y
                    };
                    for (Int32 i = 0; i < cornerList.Count; i++)
                    {
                        Point p = cornerList[i];

                        vertex.X = (Single)p.X;
                        vertex.Y = (Single)p.Y;
                        vertex.Z = (Single)p.Z;

                        switch (i)
                        {
                            case 0:
                                vertex.U2 = 0;
                                vertex.V2 = 0;
                                break;

                            case 1:
                                vertex.U2 = largeTextureCoordU;
                                vertex.V2 = 0;
                                break;

                            case 2:
                                vertex.U2 = largeTextureCoordU;
                                vertex.V2 = largeTextureCoordV;
                                break;

                            case 3:
                                vertex.U2 = 0;
                                vertex.V2 = largeTextureCoordV;
                                break;
                        }

                        inWriter.SetVertex(0, i + 4, ref vertex);
                    }
                }

                // Six indices per side. Front triangles (0,1,2) and (2,3,0) cover the quad; back
                // triangles (4,6,5) and (6,4,7) are the same quad with the winding reversed to
                // match the flipped normal.
                inWriter.GrowAndFillTriangleIndicesList(0, bothSides ? 12 : 6);
                inWriter.SetTriangleIndices(0, 0, 0, 1, 2);
                inWriter.SetTriangleIndices(0, 3, 2, 3, 0);

                if (bothSides)
                {
                    inWriter.SetTriangleIndices(0, 6, 4, 6, 5);
                    inWriter.SetTriangleIndices(0, 9, 6, 4, 7);
                }

                // Triangles 0 and 1 (front) go in one group and, for surfaces, triangles 2 and 3
                // (back) in another, all within the single browser assigned to Browsers.
                MeshBrowser browser = new MeshBrowser();
                this.Browsers = new MeshBrowser[] { browser };
                browser.AddTriangles(0, new[] { 0, 1 });

                if (bothSides)
                {
                    browser.AddTriangles(-1, new[] { 2, 3 });
                }

                inWriter.SetMeshBox(0, range);

                // Four edge vertices at the corners and eight indices for the four segments 0-1,
                // 1-2, 2-3 and 3-0, which close the outline; edges are written once even for
                // two-sided planes.
                inWriter.GrowAndFillEdgeVertexList(0, 4);
                inWriter.GrowAndFillEdgeIndicesList(0, 8);
                RenderingVertex12 edgeVertex = new RenderingVertex12();
                for (Int32 i = 0; i < cornerList.Count; i++)
                {
                    Point p = cornerList[i];
                    edgeVertex.X = (Single)p.X;
                    edgeVertex.Y = (Single)p.Y;
                    edgeVertex.Z = (Single)p.Z;
                    inWriter.SetEdgeVertex(0, i, ref edgeVertex);
                }
                inWriter.SetEdgeIndices(0, 0, 0, 1);
                inWriter.SetEdgeIndices(0, 2, 1, 2);
                inWriter.SetEdgeIndices(0, 4, 2, 3);
                inWriter.SetEdgeIndices(0, 6, 3, 0);
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Exception("ArPlaneMeshMaker.TesselateShape", ex);
                return false;
            }
        }

        #endregion Protected Methods
    }
}
