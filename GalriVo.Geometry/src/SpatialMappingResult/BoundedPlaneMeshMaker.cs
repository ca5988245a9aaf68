/*
 * A bounded plane shape is tessellated into a single textured quad. The plane and its corners are
 * rebuilt from the shape's frame and range, then written as four 32-byte vertices sharing one
 * normal. Two triangles and a bounding box follow, and one browser spans both triangles. Writer
 * calls go in a fixed order: mesh list, then vertices, then indices, then the box. Any exception
 * is logged and reported as a false return.
 */
using GalriVo.Base.Geometry;
using GalriVo.Core.Types;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Meshes.Browsers;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Meshes.Writers;
using GalriVo.Geometry.Scenes;
using System;
using System.Collections.Generic;
using System.Threading;

namespace GalriVo.Geometry.SpatialMappingResult
{
    public class BoundedPlaneMeshMaker : WithFacesShapeMeshMaker<IBoundedPlaneShape>
    {
        #region Constructors

        public BoundedPlaneMeshMaker(MeshMakerParameter inParameters, ISceneObject inOwner, IBoundedPlaneShape inShape)
            : base(inParameters, inOwner, inShape)
        {
        }

        #endregion

        /// <summary>
        /// Reports that this maker does not handle tessellation tolerances; the quad is exact.
        /// </summary>
        public override bool IsTolerancesManaged => false;

        #region Other methods

        /// <summary>
        /// Nothing is tessellated unless the faces container holds at least one face.
        /// </summary>
        protected override bool CanTesselate()
        {
            return FacesContainer.FacesCount > 0;
        }

        protected override bool TesselateShape(IBoundedPlaneShape inShape, IMeshFWriter inWriter, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            try
            {
                // Placeholder only: the box is replaced at the first corner, and it stays empty if
                // no corners come back.
                RangeF3D meshBox = new RangeF3D(RangeF3D.Empty);

                // One mesh at index 0, sized for four vertices before any SetVertex call.
                inWriter.GrowAndFillMeshList(1);
                inWriter.GrowAndFillVertexList(0, 4, RenderingVertexSize.Bytes32);
                List<Base.Geometry.Point> pts = new List<Base.Geometry.Point>(4);
                // The plane is built from the XY plane of the shape's surface frame and the
                // shape's range.
                BoundedPlane bp = new BoundedPlane(inShape.SurfaceFrame.Pxy, inShape.Range);
                bp.GetCorners(false, pts);
                // A single vertex struct is reused for every corner, so fields set once, such as
                // the normal, carry over.
                RenderingVertex32 v32 = new RenderingVertex32();

                // All four corners share the plane's Z direction as their normal.
                UnitVector uNormal = bp.Vz;
                v32.P = (float)uNormal.X;
                v32.Q = (float)uNormal.Y;
                v32.R = (float)uNormal.Z;

                for (int i = 0; i < pts.Count; i++)
                {
                    Base.Geometry.Point pt = pts[i];
                    v32.X = (float)pt.X;
                    v32.Y = (float)pt.Y;
                    v32.Z = (float)pt.Z;
                    // The first corner seeds a zero-size box, and later corners grow it.
                    if (i == 0)
                        meshBox = new RangeF3D(v32.X, v32.X, v32.Y, v32.Y, v32.Z, v32.Z);
                    else
                        meshBox.Extend(v32.X, v32.Y, v32.Z);

                    // Corners 0–3 get UVs (0,0), (1,0), (1,1), (0,1), covering the full texture
                    // once.
                    switch (i)
                    {
                        case 0:
                            {
                                v32.U = 0;
                                v32.V = 0;
                            }
                            break;
                        case 1:
                            {
                                v32.U = 1;
                                v32.V = 0;
                            }
                            break;
                        case 2:
                            {
                                v32.U = 1;
                                v32.V = 1;
                            }
                            break;
                        case 3:
                            {
                                v32.U = 0;
                                v32.V = 1;
                            }
                            break;
                    }
                    inWriter.SetVertex(0, i, ref v32);
                }

                // Six indices for two triangles: (0,1,2) and (2,3,0), splitting the quad along the
                // diagonal from corner 0 to corner 2.
                inWriter.GrowAndFillTriangleIndicesList(0, 6);
                inWriter.SetTriangleIndices(0, 0, 0, 1, 2);
                inWriter.SetTriangleIndices(0, 3, 2, 3, 0);

                // A single browser is installed that lists triangles 0 and 1 of mesh 0.
                MeshBrowser mb = new MeshBrowser();
                Browsers = new MeshBrowser[1];
                Browsers[0] = mb;
                int[] triangles = new int[] { 0, 1 };
                mb.AddTriangles(0, triangles);
                inWriter.SetMeshBox(0, meshBox);
                return true;
            }
            catch (Exception e)
            {
                // The failure is logged under the method's name, and false tells the caller
                // tessellation did not happen.
                LogHelper.Exception("BoundedPlaneMeshMaker.TesselateShape", e);
                return false;
            }
        }
        #endregion
    }
}
