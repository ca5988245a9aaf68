/*
 * Tessellates a rectangle, given by a frame origin, its X and Y axes and two lengths, into a
 * two-sided mesh. It creates one mesh with eight vertices and four triangles. The four corners are
 * written twice: the first copy has normal -Vz and the second has +Vz, and each copy gets two
 * triangles wound in opposite directions. A single browser groups triangles 0 and 1 under entry 0
 * and triangles 2 and 3 under entry 1. Any exception during writing is logged and reported as a
 * false result instead of being rethrown.
 */
namespace GalriVo.Geometry.Meshes.Makers
{
    #region Imports

    using System;
    using System.Threading;
    using GalriVo.Base.Geometry;
    using GalriVo.Core.Types;
    using GalriVo.Geometry.Meshes.Browsers;
    using GalriVo.Geometry.Meshes.Writers;
    using GalriVo.Geometry.Scenes;
    using GalriVo.Geometry.Shapes;

    #endregion Imports

    /// <summary>
    /// Provides methods to tessellate a IQuadShape.
    /// </summary>
    public class QuadMeshMaker : WithFacesShapeMeshMaker<IQuadShape>
    {
        #region Properties

        /// <summary>
        /// Indicates if maker is dependent of tessellation tolerance choice from user.
        /// </summary>
        public override bool IsTolerancesManaged { get { return false; } }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the QuadMeshMaker class.
        /// </summary>
        /// <param name="inParameters">Meshing parameters.</param>
        /// <param name="inOwner">Mesh owner.</param>
        /// <param name="inShape">Shape to tessellate.</param>
        public QuadMeshMaker(
            MeshMakerParameter inParameters,
            ISceneObject inOwner,
            IQuadShape inShape)
                : base(inParameters, inOwner, inShape)
        {
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Check if TesselateShape can be called safely.
        /// </summary>
        /// <returns>Tesselabe flag.</returns>
        protected override bool CanTesselate()
        {
            // No property of the shape is checked here; any failure while reading the frame or
            // lengths surfaces inside TesselateShape's try block.
            return true;
        }

        /// <summary>
        /// Tessellate inShape in inWriter.
        /// </summary>
        /// <param name="inShape">Shape to tessellate.</param>
        /// <param name="inWriter">Data handler for inShape.</param>
        /// <param name="inCancellationToken">Token that is checked to cancel asynchronous operations.</param>
        /// <param name="inProgress">Provides access to progress value.</param>
        /// <returns>True if tessellation has correctly succeeded.</returns>
        protected override bool TesselateShape(
            IQuadShape inShape,
            IMeshFWriter inWriter,
            CancellationToken inCancellationToken,
            IProgress<ProgressValue> inProgress)
        {
            try
            {
                // The frame axes, origin and lengths are read once, and every corner is derived
                // from them.
                UnitVector aQuadFrameX = inShape.QuadFrame.Vx;
                UnitVector aQuadFrameY = inShape.QuadFrame.Vy;
                UnitVector aQuadFrameZ = inShape.QuadFrame.Vz;
                Point aQuadFramePo = inShape.QuadFrame.Po;
                double aLengthX = inShape.LengthX;
                double aLengthY = inShape.LengthY;

                // A single mesh receives both sides of the quad, so every following writer call
                // uses mesh index 0.
                inWriter.GrowAndFillMeshList(1);

                // Eight vertices are needed because each corner appears once per side, and each
                // side carries its own normal.
                inWriter.GrowAndFillVertexList(0,
                    8, RenderingVertexSize.Bytes40);

                // Twelve indices hold the four triangles (4 × 3): two per side.
                inWriter.GrowAndFillTriangleIndicesList(0,
                    12);

                // The browser is the only entry in Browsers, and the AddTriangles calls below fill
                // it.
                MeshBrowser aCurrentBrowser = new MeshBrowser();

                Browsers = new MeshBrowser[1];
                Browsers[0] = aCurrentBrowser;

                // One vertex struct is reused for all corners. The normal is set once per side and
                // kept across that side's four corners, while position and UVs are overwritten
                // each time.
                RenderingVertex40 aCurrentVertex = new RenderingVertex40();

                // The first side faces along -Vz.
                aCurrentVertex.P = -(float)aQuadFrameZ.X;
                aCurrentVertex.Q = -(float)aQuadFrameZ.Y;
                aCurrentVertex.R = -(float)aQuadFrameZ.Z;

                Point aCurrentPosition;
                aCurrentPosition = aQuadFramePo;
                aCurrentVertex.X = (float)aCurrentPosition.X;
                aCurrentVertex.Y = (float)aCurrentPosition.Y;
                aCurrentVertex.Z = (float)aCurrentPosition.Z;
                aCurrentVertex.U = 0.0f;
                aCurrentVertex.V = 0.0f;
                aCurrentVertex.U2 = 0.0f;
                aCurrentVertex.V2 = 0.0f;

                inWriter.SetVertex(0, 0, ref aCurrentVertex);

                // With Po=(0,0,0), Vx=(1,0,0) and LengthX=2, this corner is (2,0,0) and gets UV
                // (1,0).
                aCurrentPosition = aQuadFramePo + (aQuadFrameX * aLengthX);
                aCurrentVertex.X = (float)aCurrentPosition.X;
                aCurrentVertex.Y = (float)aCurrentPosition.Y;
                aCurrentVertex.Z = (float)aCurrentPosition.Z;
                aCurrentVertex.U = 1.0f;
                aCurrentVertex.V = 0.0f;
                aCurrentVertex.U2 = 1.0f;
                aCurrentVertex.V2 = 0.0f;

                inWriter.SetVertex(0, 1, ref aCurrentVertex);

                // The += adds the Y edge to the previous corner, which gives the corner opposite
                // Po; with LengthY=3 that is (2,3,0) and UV (1,1).
                aCurrentPosition += (aQuadFrameY * aLengthY);
                aCurrentVertex.X = (float)aCurrentPosition.X;
                aCurrentVertex.Y = (float)aCurrentPosition.Y;
                aCurrentVertex.Z = (float)aCurrentPosition.Z;
                aCurrentVertex.U = 1.0f;
                aCurrentVertex.V = 1.0f;
                aCurrentVertex.U2 = 1.0f;
                aCurrentVertex.V2 = 1.0f;

                inWriter.SetVertex(0, 2, ref aCurrentVertex);

                // This corner is rebuilt from Po rather than from the running position, which
                // gives (0,3,0) and UV (0,1) in the example.
                aCurrentPosition = aQuadFramePo + (aQuadFrameY * aLengthY);
                aCurrentVertex.X = (float)aCurrentPosition.X;
                aCurrentVertex.Y = (float)aCurrentPosition.Y;
                aCurrentVertex.Z = (float)aCurrentPosition.Z;
                aCurrentVertex.U = 0.0f;
                aCurrentVertex.V = 1.0f;
                aCurrentVertex.U2 = 0.0f;
                aCurrentVertex.V2 = 1.0f;

                inWriter.SetVertex(0, 3, ref aCurrentVertex);

                // The second argument advances by three per triangle (0, 3, 6, 9), one slot per
                // index triple. This side lists 0,2,1, the reverse of the corner order, to match
                // its -Vz normal.
                inWriter.SetTriangleIndices(0, 0, 0, 2, 1);
                inWriter.SetTriangleIndices(0, 3, 0, 3, 2);

                // Triangles 0 and 1, the -Vz side, are registered under browser entry 0.
                aCurrentBrowser.AddTriangles(0, new int[] { 0, 1 });

                // The second side repeats the same four positions and UVs with the normal flipped
                // to +Vz.
                aCurrentVertex.P = (float)aQuadFrameZ.X;
                aCurrentVertex.Q = (float)aQuadFrameZ.Y;
                aCurrentVertex.R = (float)aQuadFrameZ.Z;

                aCurrentPosition = aQuadFramePo;
                aCurrentVertex.X = (float)aCurrentPosition.X;
                aCurrentVertex.Y = (float)aCurrentPosition.Y;
                aCurrentVertex.Z = (float)aCurrentPosition.Z;
                aCurrentVertex.U = 0.0f;
                aCurrentVertex.V = 0.0f;
                aCurrentVertex.U2 = 0.0f;
                aCurrentVertex.V2 = 0.0f;

                inWriter.SetVertex(0, 4, ref aCurrentVertex);

                aCurrentPosition = aQuadFramePo + (aQuadFrameX * aLengthX);
                aCurrentVertex.X = (float)aCurrentPosition.X;
                aCurrentVertex.Y = (float)aCurrentPosition.Y;
                aCurrentVertex.Z = (float)aCurrentPosition.Z;
                aCurrentVertex.U = 1.0f;
                aCurrentVertex.V = 0.0f;
                aCurrentVertex.U2 = 1.0f;
                aCurrentVertex.V2 = 0.0f;

                inWriter.SetVertex(0, 5, ref aCurrentVertex);

                aCurrentPosition += (aQuadFrameY * aLengthY);
                aCurrentVertex.X = (float)aCurrentPosition.X;
                aCurrentVertex.Y = (float)aCurrentPosition.Y;
                aCurrentVertex.Z = (float)aCurrentPosition.Z;
                aCurrentVertex.U = 1.0f;
                aCurrentVertex.V = 1.0f;
                aCurrentVertex.U2 = 1.0f;
                aCurrentVertex.V2 = 1.0f;

                inWriter.SetVertex(0, 6, ref aCurrentVertex);

                aCurrentPosition = aQuadFramePo + (aQuadFrameY * aLengthY);
                aCurrentVertex.X = (float)aCurrentPosition.X;
                aCurrentVertex.Y = (float)aCurrentPosition.Y;
                aCurrentVertex.Z = (float)aCurrentPosition.Z;
                aCurrentVertex.U = 0.0f;
                aCurrentVertex.V = 1.0f;
                aCurrentVertex.U2 = 0.0f;
                aCurrentVertex.V2 = 1.0f;

                inWriter.SetVertex(0, 7, ref aCurrentVertex);

                // This side keeps the corner order (4,5,6 and 4,6,7), so its winding is opposite
                // to the first side's, matching the opposite normal.
                inWriter.SetTriangleIndices(0, 6, 4, 5, 6);
                inWriter.SetTriangleIndices(0, 9, 4, 6, 7);

                // Triangles 2 and 3, the +Vz side, are registered under browser entry 1.
                aCurrentBrowser.AddTriangles(1, new int[] { 2, 3 });

                // The box takes both diagonals, so it holds the four corners whatever the frame's
                // turn.
                RangeF3D aBox = new RangeF3D(
                    aQuadFramePo,
                    aQuadFramePo + (aQuadFrameX * aLengthX) + (aQuadFrameY * aLengthY));
                // Uniting the box of the other diagonal covers the two corners the first range may
                // not bound.
                aBox.Unite(new RangeF3D(
                    aQuadFramePo + (aQuadFrameX * aLengthX),
                    aQuadFramePo + (aQuadFrameY * aLengthY)));
                // Both sides share the same positions, so this single box bounds the whole mesh.
                inWriter.SetMeshBox(0, aBox);

                return true;
            }
            catch (Exception aException)
            {
                // The method name tags the log entry, and false tells the caller that tessellation
                // failed.
                LogHelper.Exception("QuadMeshMaker.TesselateShape", aException);
                return false;
            }
        }

        #endregion Methods
    }
}
