/*
 * Builds the render mesh of a rectangular block from the block's frame and its three lengths.
 * TesselateShape writes one mesh of six separate quads into the writer. Each quad has four
 * vertices with position, normal and UV, and two triangles. A single browser records which two
 * triangles belong to each face id from 0 to 5. Every corner is the frame origin plus multiples of
 * the frame axes, and the writer's lists are grown before any vertex or index is set. The mesh box
 * is set last, from the shape itself.
 */
using System;
using System.Threading;

using GalriVo.Base.Geometry;
using GalriVo.Core.Types;
using GalriVo.Geometry.Meshes.Writers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry.Meshes.Makers
{
    /// <summary>
    /// Class allowing to produce a triangulated mesh from a Block
    /// </summary>
    public class BlockMeshMaker : WithFacesShapeMeshMaker<IBlockShape>
    {
        /// <summary>
        /// Constructor using given mesh maker parameters.
        /// </summary>
        public BlockMeshMaker(MeshMakerParameter inParameters,
                                 ISceneObject inOwner,
                                 IBlockShape inShape)
            : base(inParameters, inOwner, inShape)
        { }

        /// <summary>
        /// Indicates if tolerances are taken in account
        /// </summary>
        public override bool IsTolerancesManaged
        {
            // Tolerances play no part here, because every vertex comes straight from the frame and
            // the three lengths with no approximation.
            get { return false; }
        }

        /// <summary>
        /// Returns a value indicating if object can be tesselated.
        /// </summary>
        protected override bool CanTesselate()
        {
            // The shape is not checked, so a block is always tessellated. With a zero length some
            // faces collapse to triangles with no area, but all 24 vertices and 36 indices are
            // still written.
            return true;
        }

        /// <summary>
        /// Tesselates Shape into an inMesh & inIndices and returns the status of the tesselation
        /// </summary>
        protected override bool TesselateShape(IBlockShape inShape, IMeshFWriter inWriter, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // Any exception from the shape, the writer or the browser is logged and turns into a
            // false result. Vertices and indices already written by then stay in the writer.
            try
            {
                // The three frame axes give the edge directions. Every corner is position plus 0
                // or 1 times each of xdir*length, ydir*depth and zdir*height.
                var xdir = inShape.BlockFrame.Vx;
                var ydir = inShape.BlockFrame.Vy;
                var zdir = inShape.BlockFrame.Vz;
                var position = inShape.BlockFrame.Po;
                // The lengths scale the axes as given, so a unit xdir with LengthX 2 puts the far
                // corner 2 units along it; with axes that are not unit length, the edges are
                // scaled by both.
                var length = inShape.LengthX;
                var depth = inShape.LengthY;
                var height = inShape.LengthZ;
                
                // One mesh with 24 vertices, four per face so each face keeps its own normal and
                // UVs, and 36 indices, two triangles per face.
                inWriter.GrowAndFillMeshList(1);
                // Bytes32 is the vertex kind with position, normal and UV, which matches the
                // RenderingVertex32 struct passed to every SetVertex call below.
                inWriter.GrowAndFillVertexList(0, 24, RenderingVertexSize.Bytes32);
                // The 36 slots hold 12 triangles, filled three slots at a time at slots 0, 3, 6
                // and so on up to 33.
                inWriter.GrowAndFillTriangleIndicesList(0, 36);

                // write Each Face
                var meshBrowser = new GalriVo.Geometry.Meshes.Browsers.MeshBrowser();
                // The maker's browsers are replaced by a new one-element array, so browser index 0
                // goes with mesh 0 in the writer.
                Browsers = new GalriVo.Geometry.Meshes.Browsers.MeshBrowser[1];
                Browsers[0] = meshBrowser;
                
                // Face PlanTop
                RenderingVertex32 vertex = default(RenderingVertex32);
                // Face id 0 lies in the plane of xdir and ydir through position, on the side away
                // from zdir, so its normal is zdir negated.
                vertex.P = -(float)zdir.X; // normal
                vertex.Q = -(float)zdir.Y;
                vertex.R = -(float)zdir.Z;
                // position_tmp is a working copy. Each corner is either rebuilt from position or
                // stepped from the corner before, so the four vertices are written in order round
                // the quad.
                Point position_tmp = position;
                vertex.X = (float)position_tmp.X;
                vertex.Y = (float)position_tmp.Y;
                vertex.Z = (float)position_tmp.Z;
                // On every face the UVs go round the quad as (0,0), (1,0), (1,1), (0,1). The
                // texture covers each face once whatever its size, so a face of length 10 and
                // depth 2 still gets 0 to 1 both ways.
                vertex.U = 0; // texture
                vertex.V = 0;
                // The same vertex struct is reused; fields not set again keep the values from the
                // vertex before.
                inWriter.SetVertex(0, 0, ref vertex);

                position_tmp = position + xdir * length;
                vertex.X = (float)position_tmp.X;
                vertex.Y = (float)position_tmp.Y;
                vertex.Z = (float)position_tmp.Z;
                vertex.U = 1;
                vertex.V = 0;
                inWriter.SetVertex(0, 1, ref vertex);

                // Stepping from the second corner by ydir*depth gives the corner opposite
                // position.
                position_tmp += ydir * depth;
                vertex.X = (float)position_tmp.X;
                vertex.Y = (float)position_tmp.Y;
                vertex.Z = (float)position_tmp.Z;
                vertex.U = 1;
                vertex.V = 1;
                inWriter.SetVertex(0, 2, ref vertex);

                position_tmp = position + ydir * depth;
                vertex.X = (float)position_tmp.X;
                vertex.Y = (float)position_tmp.Y;
                vertex.Z = (float)position_tmp.Z;
                vertex.U = 0;
                vertex.V = 1;
                inWriter.SetVertex(0, 3, ref vertex);

                // The second argument is the index slot, so triangle t fills slots 3t to 3t+2;
                // slots 0 and 3 here are triangles 0 and 1.
                inWriter.SetTriangleIndices(0, 0, 0, 2, 1);
                // Triangles 0,2,1 and 0,3,2 split the quad along the diagonal from vertex 0 to
                // vertex 2. For a right-handed frame, (v2-v0) cross (v1-v0) = (xL+yD) cross xL =
                // -L*D*zdir, so this turn matches the normal.
                inWriter.SetTriangleIndices(0, 3, 0, 3, 2);

                // Face ids and triangle numbers in AddTriangles must match the slots written just
                // before: triangle n sits at slot 3n.
                meshBrowser.AddTriangles(0, new int[]{ 0, 1 });

                // Face PlanBottom
                vertex.P = (float)zdir.X; // normal
                vertex.Q = (float)zdir.Y;
                vertex.R = (float)zdir.Z;
                // Vertices 4 to 7 repeat the corners of face 0 moved by zdir*height, with the same
                // UVs.
                position_tmp = position + zdir * height;
                vertex.X = (float)position_tmp.X;
                // The normal is minus zdir at the base plane, so it points away from the block.
                vertex.Y = (float)position_tmp.Y;
                vertex.Z = (float)position_tmp.Z;
                vertex.U = 0; // texture
                vertex.V = 0;
                inWriter.SetVertex(0, 4, ref vertex);

                position_tmp = position + xdir * length + zdir * height;
                vertex.X = (float)position_tmp.X;
                vertex.Y = (float)position_tmp.Y;
                vertex.Z = (float)position_tmp.Z;
                vertex.U = 1;
                vertex.V = 0;
                inWriter.SetVertex(0, 5, ref vertex);

                position_tmp += ydir * depth;
                vertex.X = (float)position_tmp.X;
                vertex.Y = (float)position_tmp.Y;
                vertex.Z = (float)position_tmp.Z;
                vertex.U = 1;
                vertex.V = 1;
                inWriter.SetVertex(0, 6, ref vertex);

                position_tmp = position + ydir * depth + zdir * height;
                vertex.X = (float)position_tmp.X;
                vertex.Y = (float)position_tmp.Y;
                vertex.Z = (float)position_tmp.Z;
                vertex.U = 0;
                vertex.V = 1;
                inWriter.SetVertex(0, 7, ref vertex);

                // The winding here is the reverse of the face at the base plane, to go with the
                // reversed normal.
                inWriter.SetTriangleIndices(0, 6, 4, 5, 6);
                // Slots 6 and 9 hold triangles 2 and 3, which use the vertices in the order they
                // were written.
                inWriter.SetTriangleIndices(0, 9, 4, 6, 7);

                // Face id k always owns triangles 2k and 2k+1, here 2 and 3.
                meshBrowser.AddTriangles(1, new int[]{ 2, 3 });

                // Face PlanLeft
                vertex.P = -(float)ydir.X; // normal
                vertex.Q = -(float)ydir.Y;
                vertex.R = -(float)ydir.Z;
                // Face id 2 lies in the plane of xdir and zdir through position, with normal
                // -ydir. Its corners run from position to +xdir*length, then up by zdir*height,
                // then back along xdir, filling vertices 8 to 11.
                position_tmp = position;
                vertex.X = (float)position_tmp.X;
                vertex.Y = (float)position_tmp.Y;
                vertex.Z = (float)position_tmp.Z;
                vertex.U = 0; // texture
                vertex.V = 0;
                inWriter.SetVertex(0, 8, ref vertex);

                position_tmp = position + xdir * length;
                vertex.X = (float)position_tmp.X;
                vertex.Y = (float)position_tmp.Y;
                vertex.Z = (float)position_tmp.Z;
                vertex.U = 1;
                vertex.V = 0;
                inWriter.SetVertex(0, 9, ref vertex);

                position_tmp += zdir * height;
                vertex.X = (float)position_tmp.X;
                vertex.Y = (float)position_tmp.Y;
                vertex.Z = (float)position_tmp.Z;
                vertex.U = 1;
                vertex.V = 1;
                inWriter.SetVertex(0, 10, ref vertex);

                position_tmp = position + zdir * height;
                vertex.X = (float)position_tmp.X;
                vertex.Y = (float)position_tmp.Y;
                vertex.Z = (float)position_tmp.Z;
                vertex.U = 0;
                vertex.V = 1;
                inWriter.SetVertex(0, 11, ref vertex);

                // For a right-handed frame, (v9-v8) cross (v10-v8) = xL cross (xL+zH) = -L*H*ydir,
                // so 8,9,10 turns with the -ydir normal.
                inWriter.SetTriangleIndices(0, 12, 8, 9, 10);
                inWriter.SetTriangleIndices(0, 15, 8, 10, 11);

                // Face id 2 owns triangles 4 and 5, at slots 12 and 15.
                meshBrowser.AddTriangles(2, new int[]{ 4, 5 });

                // Face PlanRight
                vertex.P = (float)ydir.X; // normal
                vertex.Q = (float)ydir.Y;
                vertex.R = (float)ydir.Z;
                // Vertices 12 to 15 are the corners of face 2 moved by ydir*depth, with the normal
                // flipped to +ydir.
                position_tmp = position + ydir * depth;
                vertex.X = (float)position_tmp.X;
                vertex.Y = (float)position_tmp.Y;
                vertex.Z = (float)position_tmp.Z;
                vertex.U = 0; // texture
                vertex.V = 0;
                inWriter.SetVertex(0, 12, ref vertex);

                position_tmp = position + xdir * length + ydir * depth;
                vertex.X = (float)position_tmp.X;
                vertex.Y = (float)position_tmp.Y;
                vertex.Z = (float)position_tmp.Z;
                vertex.U = 1;
                vertex.V = 0;
                inWriter.SetVertex(0, 13, ref vertex);

                position_tmp += zdir * height;
                vertex.X = (float)position_tmp.X;
                vertex.Y = (float)position_tmp.Y;
                vertex.Z = (float)position_tmp.Z;
                vertex.U = 1;
                vertex.V = 1;
                inWriter.SetVertex(0, 14, ref vertex);

                position_tmp = position + zdir * height + ydir * depth;
                vertex.X = (float)position_tmp.X;
                vertex.Y = (float)position_tmp.Y;
                vertex.Z = (float)position_tmp.Z;
                vertex.U = 0;
                vertex.V = 1;
                inWriter.SetVertex(0, 15, ref vertex);
                
                // The order 12,14,13 reverses the turn of face 2 to follow the flipped normal.
                inWriter.SetTriangleIndices(0, 18, 12, 14, 13);
                inWriter.SetTriangleIndices(0, 21, 12, 15, 14);

                // Face id 3 owns triangles 6 and 7, at slots 18 and 21.
                meshBrowser.AddTriangles(3, new int[]{ 6, 7 });

                // Face PlanFront
                vertex.P = -(float)xdir.X; // normal
                vertex.Q = -(float)xdir.Y;
                vertex.R = -(float)xdir.Z;
                // Face id 4 lies in the plane of ydir and zdir through position, with normal
                // -xdir. Its corners run from position to +ydir*depth, then up by zdir*height,
                // then back along ydir, filling vertices 16 to 19.
                position_tmp = position;
                vertex.X = (float)position_tmp.X;
                vertex.Y = (float)position_tmp.Y;
                vertex.Z = (float)position_tmp.Z;
                vertex.U = 0; // texture
                vertex.V = 0;
                inWriter.SetVertex(0, 16, ref vertex);

                position_tmp = position + ydir * depth;
                vertex.X = (float)position_tmp.X;
                vertex.Y = (float)position_tmp.Y;
                vertex.Z = (float)position_tmp.Z;
                vertex.U = 1;
                vertex.V = 0;
                inWriter.SetVertex(0, 17, ref vertex);

                position_tmp += zdir * height;
                vertex.X = (float)position_tmp.X;
                vertex.Y = (float)position_tmp.Y;
                vertex.Z = (float)position_tmp.Z;
                vertex.U = 1;
                vertex.V = 1;
                inWriter.SetVertex(0, 18, ref vertex);

                position_tmp = position + zdir * height;
                vertex.X = (float)position_tmp.X;
                vertex.Y = (float)position_tmp.Y;
                vertex.Z = (float)position_tmp.Z;
                vertex.U = 0;
                vertex.V = 1;
                inWriter.SetVertex(0, 19, ref vertex);

                // For a right-handed frame, (v18-v16) cross (v17-v16) = (yD+zH) cross yD =
                // -H*D*xdir, so 16,18,17 turns with the -xdir normal.
                inWriter.SetTriangleIndices(0, 24, 16, 18, 17);
                inWriter.SetTriangleIndices(0, 27, 16, 19, 18);

                // Face id 4 owns triangles 8 and 9, at slots 24 and 27.
                meshBrowser.AddTriangles(4, new int[]{ 8, 9 });
                
                // Face PlanBack
                vertex.P = (float)xdir.X;  // normal
                vertex.Q = (float)xdir.Y;
                vertex.R = (float)xdir.Z;
                // The last face is face 4 moved by xdir*length, with normal +xdir.
                position_tmp = position + xdir * length;
                vertex.X = (float)position_tmp.X;
                vertex.Y = (float)position_tmp.Y;
                vertex.Z = (float)position_tmp.Z;
                vertex.U = 0; // texture
                vertex.V = 0;
                inWriter.SetVertex(0, 20, ref vertex);

                position_tmp = position + ydir * depth + xdir * length;
                vertex.X = (float)position_tmp.X;
                vertex.Y = (float)position_tmp.Y;
                vertex.Z = (float)position_tmp.Z;
                vertex.U = 1;
                vertex.V = 0;
                inWriter.SetVertex(0, 21, ref vertex);

                position_tmp += zdir * height;
                vertex.X = (float)position_tmp.X;
                vertex.Y = (float)position_tmp.Y;
                vertex.Z = (float)position_tmp.Z;
                vertex.U = 1;
                vertex.V = 1;
                inWriter.SetVertex(0, 22, ref vertex);

                position_tmp = position + zdir * height + xdir * length;
                vertex.X = (float)position_tmp.X;
                vertex.Y = (float)position_tmp.Y;
                vertex.Z = (float)position_tmp.Z;
                vertex.U = 0;
                vertex.V = 1;
                inWriter.SetVertex(0, 23, ref vertex);

                // Vertex order 20,21,22 is the reverse turn of face 4, to go with the flipped
                // normal.
                inWriter.SetTriangleIndices(0, 30, 20, 21, 22);
                inWriter.SetTriangleIndices(0, 33, 20, 22, 23);

                // Face id 5 owns triangles 10 and 11, the last of the 12, and slot 33 is the last
                // of the 36.
                meshBrowser.AddTriangles(5, new int[]{ 10, 11 });
                
                // Box
                // The shape's own box bounds the eight corners whatever the frame's turn
                Range3D box = inShape.ComputeBox();
                // The box comes from the shape rather than from the written vertices, and is
                // turned into the writer's RangeF3D from its min and max.
                inWriter.SetMeshBox(0, new RangeF3D(box.Min, box.Max));
                // True is reached only when all six faces and the box were written with no
                // exception.
                return true;
            }
            catch (Exception e)
            {
                LogHelper.Exception("BlockMeshMaker.TesselateShape", e);
                return false;
            }
        }

    }
}
