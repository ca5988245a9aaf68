/*
 * Holds a triangle mesh for rendering in one of six vertex layouts chosen by VertexSize, and
 * routes every query, edit, measurement and serialization call to the one vertex array that
 * matches that layout. Each layout has its own array field and the others are expected to stay
 * null, so VertexSize and the populated array must be changed together. Triangles are flat index
 * triples into that array. Edge geometry lives in a separate position-only array with its own
 * index list, and MeshBox caches a bounding box that only ComputeMeshBox or reading refreshes.
 * Writing emits the layout byte and then a body specific to that layout. Reading dispatches on
 * that byte, skips sections that older file versions lack, and rejects negative counts and
 * out-of-range triangle indices.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

using GalriVo.Base.Geometry;
using GalriVo.Base.Geometry.Meshes;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Geometry.Meshes
{
    /// <summary>
    /// The class is both a serializable object and a read-only mesh source. The members in the
    /// ReadableMeshF region forward to the per-layout accessors, so every layout answers the same
    /// interface, with zeros where a layout lacks a field.
    /// </summary>
    public sealed class RenderingMesh : IWritable, IKnownObject, IReadable, IReadableMeshF, IReadableMeshBase<Single>
    {
        /// <summary>
        /// Fixed identifier returned by GetTypeIdentifier for every instance. Changing it changes
        /// the identity each instance reports alongside its instantiation delegates.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("62C79C49-EAD3-4E20-955C-3F219450D392");

        /// <summary>
        /// Selects which of the six vertex arrays below is live. Every switch in this class
        /// dispatches on it, and Write emits it first as one byte. Values outside the six handled
        /// cases send most methods to their default branches: zero counts, the origin, empty
        /// ranges, or nothing written after the layout byte.
        /// </summary>
        public RenderingVertexSize VertexSize;
        /// <summary>
        /// Position-only vertices (X, Y, Z), live when VertexSize is Bytes12. This layout stores no
        /// normal or texture coordinates, so the normal and UV accessors return zeros for it.
        /// </summary>
        public RenderingVertex12[] Vertexes12;
        /// <summary>
        /// Position plus normal (X, Y, Z, P, Q, R), live for Bytes24; the normal accessors read P,
        /// Q, R from here.
        /// </summary>
        public RenderingVertex24[] Vertexes24;
        /// <summary>
        /// Adds one UV pair (U, V) to the Bytes24 fields, live for Bytes32. The default constructor
        /// selects this layout.
        /// </summary>
        public RenderingVertex32[] Vertexes32;
        /// <summary>
        /// Adds a second pair U2, V2 to the Bytes32 fields. ComputeUV2Range and SetU2V2 read and
        /// write it.
        /// </summary>
        public RenderingVertex40[] Vertexes40;
        /// <summary>
        /// Adds a third pair U3, V3. It is the only layout for which ComputeUV3Range produces a
        /// range.
        /// </summary>
        public RenderingVertex48[] Vertexes48;
        /// <summary>
        /// Position plus four color bytes R, G, B, A, live for Bytes16. Here R is a color byte, not
        /// the normal component R of the other layouts. Bytes16 meshes serialize neither triangle
        /// indices nor edges.
        /// </summary>
        public RenderingColoredVertex16[] Vertexes16;
        /// <summary>
        /// Flat triangle list with three consecutive entries per triangle, each an index into the
        /// live vertex array. Area, volume and two-sided duplication walk it in steps of three, so
        /// its length must be a multiple of three.
        /// </summary>
        public Int32[] TriangleIndices;

        /// <summary>
        /// Edge geometry stored as positions only, always in RenderingVertex12 form whatever
        /// VertexSize is. It is separate from the triangle vertices, and ComputeMeshBox falls back
        /// to it when the vertex pass yields an empty box.
        /// </summary>
        public RenderingVertex12[] EdgeVertexes;
        /// <summary>
        /// Index list for the edge geometry. MakeTwoSideRendering leaves it untouched, so after
        /// doubling it holds exactly what it held before.
        /// </summary>
        public Int32[] EdgeIndices;

        /// <summary>
        /// Cached per-axis bounds of the mesh. SetXYZ and ShiftVertexesAlongNormals do not update
        /// it, so call ComputeMeshBox after moving vertices. It is serialized last in every layout
        /// body.
        /// </summary>
        public RangeF3D MeshBox;

        /// <summary>
        /// Leaves every array null and selects Bytes32. Assign the arrays or call Read before using
        /// VertexesCount, the accessors, the area and volume methods or Write, because these index
        /// the live array directly.
        /// </summary>
        public RenderingMesh()
        {
            this.VertexSize = RenderingVertexSize.Bytes32;
            this.Vertexes12 = null;
            this.Vertexes24 = null;
            this.Vertexes32 = null;
            this.Vertexes40 = null;
            this.Vertexes48 = null;
            this.Vertexes16 = null;
            this.TriangleIndices = null;
            this.EdgeVertexes = null;
            this.EdgeIndices = null;
            this.MeshBox = RangeF3D.Empty;
        }
        /// <summary>
        /// Allocates only the vertex array for the requested layout plus a triangle index array,
        /// with all elements default-initialised; edges stay null and the box is empty. For
        /// example, (Bytes40, 8, 36) yields a Vertexes40 of 8 entries and 36 indices, room for 12
        /// triangles. A negative count makes the array allocation throw.
        /// </summary>
        public RenderingMesh(RenderingVertexSize inRenderingVertexSize, Int32 inVertexesCount, Int32 inTriangleIndicesCount)
        {
            this.VertexSize = inRenderingVertexSize;
            this.Vertexes12 = null;
            this.Vertexes24 = null;
            this.Vertexes32 = null;
            this.Vertexes40 = null;
            this.Vertexes48 = null;
            this.Vertexes16 = null;
            // Only the branch matching the layout allocates. A value outside these six leaves
            // every vertex array null, while the index array below is still allocated.
            switch (this.VertexSize)
            {
                case RenderingVertexSize.Bytes12:
                    this.Vertexes12 = new RenderingVertex12[inVertexesCount];
                    break;
                case RenderingVertexSize.Bytes24:
                    this.Vertexes24 = new RenderingVertex24[inVertexesCount];
                    break;
                case RenderingVertexSize.Bytes32:
                    this.Vertexes32 = new RenderingVertex32[inVertexesCount];
                    break;
                case RenderingVertexSize.Bytes40:
                    this.Vertexes40 = new RenderingVertex40[inVertexesCount];
                    break;
                case RenderingVertexSize.Bytes48:
                    this.Vertexes48 = new RenderingVertex48[inVertexesCount];
                    break;
                case RenderingVertexSize.Bytes16:
                    this.Vertexes16 = new RenderingColoredVertex16[inVertexesCount];
                    break;
            }
            // All indices start at zero, so until they are filled every triangle points at vertex
            // 0 three times and contributes zero area.
            this.TriangleIndices = new Int32[inTriangleIndicesCount];
            this.EdgeVertexes = null;
            this.EdgeIndices = null;
            this.MeshBox = RangeF3D.Empty;
        }
        /// <summary>
        /// Used by the reader factory delegate. It reads the layout byte, resets every field to
        /// null or empty, then lets the matching ReadNN fill the arrays and box for that layout.
        /// </summary>
        private RenderingMesh(IReader inReader)
        {
            // The layout byte must be read first because it decides which ReadNN interprets the
            // rest of the stream.
            this.VertexSize = (RenderingVertexSize)inReader.ReadEnumAsByte(nameof(this.VertexSize));
            this.Vertexes12 = null;
            this.Vertexes24 = null;
            this.Vertexes32 = null;
            this.Vertexes40 = null;
            this.Vertexes48 = null;
            this.Vertexes16 = null;
            this.TriangleIndices = null;
            this.EdgeVertexes = null;
            this.EdgeIndices = null;
            this.MeshBox = RangeF3D.Empty;
            // An unrecognised layout byte reads nothing further, leaving all arrays null and the
            // box empty.
            switch (this.VertexSize)
            {
                case RenderingVertexSize.Bytes12:
                    this.Read12(inReader);
                    break;
                case RenderingVertexSize.Bytes24:
                    this.Read24(inReader);
                    break;
                case RenderingVertexSize.Bytes32:
                    this.Read32(inReader);
                    break;
                case RenderingVertexSize.Bytes40:
                    this.Read40(inReader);
                    break;
                case RenderingVertexSize.Bytes48:
                    this.Read48(inReader);
                    break;
                case RenderingVertexSize.Bytes16:
                    this.Read16(inReader);
                    break;
            }
        }
        /// <summary>
        /// Moves each vertex along its own normal by inDistance, leaving the per-vertex arithmetic
        /// to the vertex type's ShiftPointAlongNormal. Only layouts that carry P, Q, R are
        /// processed. MeshBox is not updated, so call ComputeMeshBox afterwards if bounds matter.
        /// </summary>
        public void ShiftVertexesAlongNormals(Single inDistance)
        {
            switch (this.VertexSize)
            {
                case RenderingVertexSize.Bytes12:
                    Console.WriteLine("Not yet implemented.");
                    break;
                case RenderingVertexSize.Bytes24:
                    // A null or empty array skips the loop, so calling this before the arrays are
                    // assigned changes nothing.
                    if (this.Vertexes24 != null && this.Vertexes24.Length > 0)
                    {
                        for (Int32 i = 0; i < this.Vertexes24.Length; ++i)
                        {
							// The element is copied into a local, shifted, then stored back, so
							// the change reaches the array even when the vertex type is a value
							// type.
							RenderingVertex24 xP = this.Vertexes24[i];
                            xP.ShiftPointAlongNormal(inDistance);
							this.Vertexes24[i] = xP;
                        }
                    }
                    break;
                case RenderingVertexSize.Bytes32:
                    if (this.Vertexes32 != null && this.Vertexes32.Length > 0)
                    {
                        for (Int32 i = 0; i < this.Vertexes32.Length; ++i)
                        {
							RenderingVertex32 xP = this.Vertexes32[i];
                            xP.ShiftPointAlongNormal(inDistance);
							this.Vertexes32[i] = xP;
                        }
                    }
                    break;
                case RenderingVertexSize.Bytes40:
                    if (this.Vertexes40 != null && this.Vertexes40.Length > 0)
                    {
                        for (Int32 i = 0; i < this.Vertexes40.Length; ++i)
                        {
							RenderingVertex40 xP = this.Vertexes40[i];
                            xP.ShiftPointAlongNormal(inDistance);
							this.Vertexes40[i] = xP;
                        }
                    }
                    break;
                case RenderingVertexSize.Bytes48:
                    if (this.Vertexes48 != null && this.Vertexes48.Length > 0)
                    {
                        for (Int32 i = 0; i < this.Vertexes48.Length; ++i)
                        {
							RenderingVertex48 xP = this.Vertexes48[i];
                            xP.ShiftPointAlongNormal(inDistance);
							this.Vertexes48[i] = xP;
                        }
                    }
                    break;
                case RenderingVertexSize.Bytes16:
                    Console.WriteLine("Not yet implemented.");
                    break;
                default:
                    Console.WriteLine("Not yet implemented.");
                    break;
            }
        }

        /// <summary>
        /// Builds the 2D range of the first texture-coordinate pair by extending an initially empty
        /// range with each vertex's (U, V). Example: UVs (0.2, 0.5) and (0.8, 0.1) give a U span of
        /// 0.2 to 0.8 and a V span of 0.1 to 0.5. Layouts without U, V print a message and return
        /// the empty range.
        /// </summary>
        public RangeF2D ComputeUVRange()
        {
            var xRange2D = RangeF2D.Empty;
            switch (this.VertexSize)
            {
                case RenderingVertexSize.Bytes12:
                case RenderingVertexSize.Bytes24:
                    Console.WriteLine("Wrong Vertex Size. Texture coordinates are missing.");
                    break;
                case RenderingVertexSize.Bytes32:
                    if (this.Vertexes32 != null && this.Vertexes32.Length > 0)
                    {
                        for (Int32 i = 0; i < this.Vertexes32.Length; ++i)
                        {
                            RenderingVertex32 xVertex = this.Vertexes32[i];
                            // Extend is called on the local range, which accumulates across the
                            // loop and is returned at the end.
                            xRange2D.Extend( xVertex.U, xVertex.V);
                        }
                    }
                    break;
                case RenderingVertexSize.Bytes40:
                    if (this.Vertexes40 != null && this.Vertexes40.Length > 0)
                    {
                        for (Int32 i = 0; i < this.Vertexes40.Length; ++i)
                        {
                            RenderingVertex40 xVertex = this.Vertexes40[i];
                            xRange2D.Extend(xVertex.U, xVertex.V);
                        }
                    }
                    break;
                case RenderingVertexSize.Bytes48:
                    if (this.Vertexes48 != null && this.Vertexes48.Length > 0)
                    {
                        for (Int32 i = 0; i < this.Vertexes48.Length; ++i)
                        {
                            RenderingVertex48 xVertex = this.Vertexes48[i];
                            xRange2D.Extend(xVertex.U, xVertex.V);
                        }
                    }
                    break;
                case RenderingVertexSize.Bytes16:
                    Console.WriteLine("Wrong Vertex Size. Texture coordinates are missing.");
                    break;
                default:
                    Console.WriteLine("Not yet implemented.");
                    break;
            }
            return xRange2D;
        }
        /// <summary>
        /// Same walk over U2, V2. Only Bytes40 and Bytes48 carry the pair, so Bytes32 joins the
        /// message branch here.
        /// </summary>
        public RangeF2D ComputeUV2Range()
        {
            var xRange2D = RangeF2D.Empty;
            switch (this.VertexSize)
            {
                case RenderingVertexSize.Bytes12:
                case RenderingVertexSize.Bytes24:
                case RenderingVertexSize.Bytes32:
                    Console.WriteLine("Wrong Vertex Size. Texture coordinates are missing.");
                    break;
                case RenderingVertexSize.Bytes40:
                    if (this.Vertexes40 != null && this.Vertexes40.Length > 0)
                    {
                        for (Int32 i = 0; i < this.Vertexes40.Length; ++i)
                        {
                            RenderingVertex40 xVertex = this.Vertexes40[i];
                            xRange2D.Extend( xVertex.U2, xVertex.V2);
                        }
                    }
                    break;
                case RenderingVertexSize.Bytes48:
                    if (this.Vertexes48 != null && this.Vertexes48.Length > 0)
                    {
                        for (Int32 i = 0; i < this.Vertexes48.Length; ++i)
                        {
                            RenderingVertex48 xVertex = this.Vertexes48[i];
                            xRange2D.Extend(xVertex.U2, xVertex.V2);
                        }
                    }
                    break;
                case RenderingVertexSize.Bytes16:
                    Console.WriteLine("Wrong Vertex Size. Texture coordinates are missing.");
                    break;
                default:
                    Console.WriteLine("Not yet implemented.");
                    break;
            }
            return xRange2D;
        }
        /// <summary>
        /// Same walk over U3, V3, which only Bytes48 carries. Every other handled layout prints the
        /// message and returns the empty range.
        /// </summary>
        public RangeF2D ComputeUV3Range()
        {
            var xRange2D = RangeF2D.Empty;
            switch (this.VertexSize)
            {
                case RenderingVertexSize.Bytes12:
                case RenderingVertexSize.Bytes24:
                case RenderingVertexSize.Bytes32:
                case RenderingVertexSize.Bytes40:
                    Console.WriteLine("Wrong Vertex Size. Texture coordinates are missing.");
                    break;
                case RenderingVertexSize.Bytes48:
                    if (this.Vertexes48 != null && this.Vertexes48.Length > 0)
                    {
                        for (Int32 i = 0; i < this.Vertexes48.Length; ++i)
                        {
                            RenderingVertex48 xVertex = this.Vertexes48[i];
                            xRange2D.Extend(xVertex.U3, xVertex.V3);
                        }
                    }
                    break;
                case RenderingVertexSize.Bytes16:
                    Console.WriteLine("Wrong Vertex Size. Texture coordinates are missing.");
                    break;
                default:
                    Console.WriteLine("Not yet implemented.");
                    break;
            }
            return xRange2D;
        }

        /// <summary>
        /// Recomputes MeshBox from the live vertex array: the box is seeded as a zero-size box at
        /// vertex 0 and then extended by each later vertex. Example: vertices (1, 2, 3) and (-1, 5,
        /// 0) give X -1..1, Y 2..5, Z 0..3. The old box is discarded first, so a pass with no
        /// vertices leaves RangeF3D.Empty rather than stale bounds.
        /// </summary>
        public void ComputeMeshBox()
        {
            this.MeshBox = RangeF3D.Empty;
            switch (this.VertexSize)
            {
                case RenderingVertexSize.Bytes12:
                    if (this.Vertexes12 != null && this.Vertexes12.Length > 0)
                    {
                        // Seeding from vertex 0 and starting the loop at 1 makes each vertex
                        // contribute exactly once. Each case repeats the same pattern, differing
                        // only in the array read.
                        var xVertex12 = this.Vertexes12[0];
                        this.MeshBox = new RangeF3D(xVertex12.X, xVertex12.X, xVertex12.Y, xVertex12.Y, xVertex12.Z,
                            xVertex12.Z);
                        for (Int32 i = 1; i < this.Vertexes12.Length; ++i)
                        {
                            var xVertex = this.Vertexes12[i];
                            this.MeshBox.Extend( xVertex.X, xVertex.Y, xVertex.Z);
                        }
                    }
                    break;
                case RenderingVertexSize.Bytes24:
                    if (this.Vertexes24 != null && this.Vertexes24.Length > 0)
                    {
                        var xVertex24 = this.Vertexes24[0];
                        this.MeshBox = new RangeF3D(xVertex24.X, xVertex24.X, xVertex24.Y, xVertex24.Y, xVertex24.Z,
                            xVertex24.Z);
                        for (Int32 i = 1; i < this.Vertexes24.Length; ++i)
                        {
                            var xVertex = this.Vertexes24[i];
                            this.MeshBox.Extend( xVertex.X, xVertex.Y, xVertex.Z);
                        }
                    }
                    break;
                case RenderingVertexSize.Bytes32:
                    if (this.Vertexes32 != null && this.Vertexes32.Length > 0)
                    {
                        var xVertex32 = this.Vertexes32[0];
                        this.MeshBox = new RangeF3D(xVertex32.X, xVertex32.X, xVertex32.Y, xVertex32.Y, xVertex32.Z,
                            xVertex32.Z);
                        for (Int32 i = 1; i < this.Vertexes32.Length; ++i)
                        {
                            var xVertex = this.Vertexes32[i];
                            this.MeshBox.Extend( xVertex.X, xVertex.Y, xVertex.Z);
                        }
                    }
                    break;
                case RenderingVertexSize.Bytes40:
                    if (this.Vertexes40 != null && this.Vertexes40.Length > 0)
                    {
                        var xVertex40 = this.Vertexes40[0];
                        this.MeshBox = new RangeF3D(xVertex40.X, xVertex40.X, xVertex40.Y, xVertex40.Y, xVertex40.Z,
                            xVertex40.Z);
                        for (Int32 i = 1; i < this.Vertexes40.Length; ++i)
                        {
                            var xVertex = this.Vertexes40[i];
                            this.MeshBox.Extend( xVertex.X, xVertex.Y, xVertex.Z);
                        }
                    }
                    break;
                case RenderingVertexSize.Bytes48:
                    if (this.Vertexes48 != null && this.Vertexes48.Length > 0)
                    {
                        var xVertex48 = this.Vertexes48[0];
                        this.MeshBox = new RangeF3D(xVertex48.X, xVertex48.X, xVertex48.Y, xVertex48.Y, xVertex48.Z,
                            xVertex48.Z);
                        for (Int32 i = 1; i < this.Vertexes48.Length; ++i)
                        {
                            var xVertex = this.Vertexes48[i];
                            this.MeshBox.Extend( xVertex.X, xVertex.Y, xVertex.Z);
                        }
                    }
                    break;
                case RenderingVertexSize.Bytes16:
                    if (this.Vertexes16 != null && this.Vertexes16.Length > 0)
                    {
                        var xVertex16 = this.Vertexes16[0];
                        this.MeshBox = new RangeF3D(xVertex16.X, xVertex16.X, xVertex16.Y, xVertex16.Y, xVertex16.Z,
                            xVertex16.Z);
                        for (Int32 i = 1; i < this.Vertexes16.Length; ++i)
                        {
                            var xVertex = this.Vertexes16[i];
                            this.MeshBox.Extend( xVertex.X, xVertex.Y, xVertex.Z);
                        }
                    }
                    break;
            }
            // Edge vertices are used only when the box still reports IsEmpty after the vertex
            // pass, and they are seeded and extended the same way. Triangle vertices and edge
            // vertices are never combined into one box.
            if (this.MeshBox.IsEmpty)
            {
                if(this.EdgeVertexes!=null && this.EdgeVertexes.Length>0)
                {
                    var xVertex12 = this.EdgeVertexes[0];
                    this.MeshBox = new RangeF3D(xVertex12.X, xVertex12.X, xVertex12.Y, xVertex12.Y, xVertex12.Z,
                        xVertex12.Z);
                    for (Int32 i = 1; i < this.EdgeVertexes.Length; ++i)
                    {
                        var xVertex = this.EdgeVertexes[i];
                        this.MeshBox.Extend( xVertex.X, xVertex.Y, xVertex.Z);
                    }
                }
            }
        }

        /// <summary>
        /// Length of the live vertex array, which must be assigned for the current layout. An
        /// unrecognised layout returns 0. PositionsCount, NormalsCount and TextureCoordinatesCount
        /// all reuse this value.
        /// </summary>
        public Int32 VertexesCount
        {
            get
            {
                switch (this.VertexSize)
                {
                    case RenderingVertexSize.Bytes12:
                        return this.Vertexes12.Length;
                    case RenderingVertexSize.Bytes24:
                        return this.Vertexes24.Length;
                    case RenderingVertexSize.Bytes32:
                        return this.Vertexes32.Length;
                    case RenderingVertexSize.Bytes40:
                        return this.Vertexes40.Length;
                    case RenderingVertexSize.Bytes48:
                        return this.Vertexes48.Length;
                    case RenderingVertexSize.Bytes16:
                        return this.Vertexes16.Length;
                    default:
                        return 0;
                }
            }
        }
        /// <summary>
        /// Returns the position of vertex inIndex from the live array. Every layout has X, Y, Z, so
        /// all six answer. An index outside the array throws IndexOutOfRangeException, and an
        /// unrecognised layout yields PointF.P0. The area and volume methods call this for every
        /// triangle corner.
        /// </summary>
        public PointF GetVertexCoordinates(Int32 inIndex)
        {
            switch (this.VertexSize)
            {
                case RenderingVertexSize.Bytes12:
                    var xVertex12 = this.Vertexes12[inIndex];
                    return new PointF(xVertex12.X, xVertex12.Y, xVertex12.Z);
                case RenderingVertexSize.Bytes24:
                    var xVertex24 = this.Vertexes24[inIndex];
                    return new PointF(xVertex24.X, xVertex24.Y, xVertex24.Z);
                case RenderingVertexSize.Bytes32:
                    var xVertex32 = this.Vertexes32[inIndex];
                    return new PointF(xVertex32.X, xVertex32.Y, xVertex32.Z);
                case RenderingVertexSize.Bytes40:
                    var xVertex40 = this.Vertexes40[inIndex];
                    return new PointF(xVertex40.X, xVertex40.Y, xVertex40.Z);
                case RenderingVertexSize.Bytes48:
                    var xVertex48 = this.Vertexes48[inIndex];
                    return new PointF(xVertex48.X, xVertex48.Y, xVertex48.Z);
                case RenderingVertexSize.Bytes16:
                    var xVertex16 = this.Vertexes16[inIndex];
                    return new PointF(xVertex16.X, xVertex16.Y, xVertex16.Z);
            }
            return PointF.P0;
        }
        /// <summary>
        /// Out-parameter form of the position lookup. The outputs are zeroed first, so an
        /// unrecognised layout returns the origin. GetPosition forwards here.
        /// </summary>
        public void GetVertexCoordinates(Int32 inIndex, out Single outX, out Single outY, out Single outZ)
        {
            outX = 0;
            outY = 0;
            outZ = 0;
            switch (this.VertexSize)
            {
                case RenderingVertexSize.Bytes12:
                    var xVertex12 = this.Vertexes12[inIndex];
                    outX = xVertex12.X;
                    outY = xVertex12.Y;
                    outZ = xVertex12.Z;
                    break;
                case RenderingVertexSize.Bytes24:
                    var xVertex24 = this.Vertexes24[inIndex];
                    outX = xVertex24.X;
                    outY = xVertex24.Y;
                    outZ = xVertex24.Z;
                    break;
                case RenderingVertexSize.Bytes32:
                    var xVertex32 = this.Vertexes32[inIndex];
                    outX = xVertex32.X;
                    outY = xVertex32.Y;
                    outZ = xVertex32.Z;
                    break;
                case RenderingVertexSize.Bytes40:
                    var xVertex40 = this.Vertexes40[inIndex];
                    outX = xVertex40.X;
                    outY = xVertex40.Y;
                    outZ = xVertex40.Z;
                    break;
                case RenderingVertexSize.Bytes48:
                    var xVertex48 = this.Vertexes48[inIndex];
                    outX = xVertex48.X;
                    outY = xVertex48.Y;
                    outZ = xVertex48.Z;
                    break;
                case RenderingVertexSize.Bytes16:
                    var xVertex16 = this.Vertexes16[inIndex];
                    outX = xVertex16.X;
                    outY = xVertex16.Y;
                    outZ = xVertex16.Z;
                    break;
            }
        }

        /// <summary>
        /// Returns the P, Q, R triple of vertex inIndex as a vector. Bytes12 and Bytes16 return
        /// VectorF.V0 without reading any array, so the index is not checked for those layouts.
        /// </summary>
        public VectorF GetNormalCoordinates(Int32 inIndex)
        {
            switch (this.VertexSize)
            {
                case RenderingVertexSize.Bytes12:
                    return VectorF.V0;
                case RenderingVertexSize.Bytes24:
                    var xVertex24 = this.Vertexes24[inIndex];
                    return new VectorF( xVertex24.P, xVertex24.Q, xVertex24.R);
                case RenderingVertexSize.Bytes32:
                    var xVertex32 = this.Vertexes32[inIndex];
                    return new VectorF( xVertex32.P, xVertex32.Q, xVertex32.R);
                case RenderingVertexSize.Bytes40:
                    var xVertex40 = this.Vertexes40[inIndex];
                    return new VectorF( xVertex40.P, xVertex40.Q, xVertex40.R);
                case RenderingVertexSize.Bytes48:
                    var xVertex48 = this.Vertexes48[inIndex];
                    return new VectorF( xVertex48.P, xVertex48.Q, xVertex48.R);
                case RenderingVertexSize.Bytes16:
                    return VectorF.V0;
            }
            return VectorF.V0;
        }
        /// <summary>
        /// Out-parameter form: outU, outV and outR receive P, Q and R. Bytes12 and Bytes16 have no
        /// case here and leave all three at zero. GetNormal forwards here.
        /// </summary>
        public void GetNormalCoordinates(Int32 inIndex, out Single outU, out Single outV, out Single outR)
        {
            outU = 0;
            outV = 0;
            outR = 0;
            switch (this.VertexSize)
            {
                case RenderingVertexSize.Bytes24:
                    var xVertex24 = this.Vertexes24[inIndex];
                    outU = xVertex24.P;
                    outV = xVertex24.Q;
                    outR = xVertex24.R;
                    break;
                case RenderingVertexSize.Bytes32:
                    var xVertex32 = this.Vertexes32[inIndex];
                    outU = xVertex32.P;
                    outV = xVertex32.Q;
                    outR = xVertex32.R;
                    break;
                case RenderingVertexSize.Bytes40:
                    var xVertex40 = this.Vertexes40[inIndex];
                    outU = xVertex40.P;
                    outV = xVertex40.Q;
                    outR = xVertex40.R;
                    break;
                case RenderingVertexSize.Bytes48:
                    var xVertex48 = this.Vertexes48[inIndex];
                    outU = xVertex48.P;
                    outV = xVertex48.Q;
                    outR = xVertex48.R;
                    break;
            }
        }
        /// <summary>
        /// Reads the first UV pair. Only Bytes32, Bytes40 and Bytes48 store it, and every other
        /// layout returns (0, 0). GetTextureCoordinate forwards here.
        /// </summary>
        public void GetUV(Int32 inIndex, out Single outU, out Single outV)
        {
            outU = 0;
            outV = 0;
            switch (this.VertexSize)
            {
                case RenderingVertexSize.Bytes32:
                    var xVertex32 = this.Vertexes32[inIndex];
                    outU = xVertex32.U;
                    outV = xVertex32.V;
                    break;
                case RenderingVertexSize.Bytes40:
                    var xVertex40 = this.Vertexes40[inIndex];
                    outU = xVertex40.U;
                    outV = xVertex40.V;
                    break;
                case RenderingVertexSize.Bytes48:
                    var xVertex48 = this.Vertexes48[inIndex];
                    outU = xVertex48.U;
                    outV = xVertex48.V;
                    break;
            }
        }

        /// <summary>
        /// Sums triangle areas as half the length of the cross product of two edge vectors taken
        /// from the first corner. Example: corners (0,0,0), (1,0,0), (0,1,0) give edges (1,0,0) and
        /// (0,1,0), cross product (0,0,1), length 1, area 0.5. A degenerate triangle adds zero, and
        /// a duplicated triangle adds its area again.
        /// </summary>
        public Double ComputeMeshArea()
        {
            var xArea = 0.0;
            // Each step reads three entries, so an index list whose length is not a multiple of
            // three throws on the final partial triangle.
            for (Int32 i = 0; i < this.TriangleIndices.Length; i += 3)
            {
                var xIndex1 = this.TriangleIndices[i];
                var xIndex2 = this.TriangleIndices[i + 1];
                var xIndex3 = this.TriangleIndices[i + 2];
                var xTriangle01 = this.GetVertexCoordinates(xIndex1);
                var xTriangle02 = this.GetVertexCoordinates(xIndex2);
                var xTriangle03 = this.GetVertexCoordinates(xIndex3);
                // xU, xV, xW is corner 2 minus corner 1, and xS, xT, xZ below is corner 3 minus
                // corner 1.
                var xU = xTriangle02.X - xTriangle01.X;
                var xV = xTriangle02.Y - xTriangle01.Y;
                var xW = xTriangle02.Z - xTriangle01.Z;
                var xS = xTriangle03.X - xTriangle01.X;
                var xT = xTriangle03.Y - xTriangle01.Y;
                var xZ = xTriangle03.Z - xTriangle01.Z;
                // xA, xB, xC are the components of the cross product of those two edge vectors;
                // its length is twice the triangle's area.
                var xA = (Single)(xV * xZ - xW * xT);
                var xB = (Single)(xW * xS - xU * xZ);
                var xC = (Single)(xU * xT - xV * xS);
                xArea += Math.Sqrt(xA * xA + xB * xB + xC * xC);
            }
            // Halving the total once gives the same result as halving each triangle.
            return xArea * 0.5;
        }
        /// <summary>
        /// Sums the signed volumes of the tetrahedra formed by each triangle and the origin, then
        /// returns the magnitude. The result is independent of the overall winding direction, but
        /// it is an enclosed volume only for a closed, consistently wound surface.
        /// </summary>
        public Double ComputeMeshVolume()
        {
            var xVolume = 0.0;
            for (Int32 i = 0; i < this.TriangleIndices.Length; i += 3)
            {
                var xIndex1 = this.TriangleIndices[i];
                var xIndex2 = this.TriangleIndices[i + 1];
                var xIndex3 = this.TriangleIndices[i + 2];
                var xTriangle01 = this.GetVertexCoordinates(xIndex1);
                var xTriangle02 = this.GetVertexCoordinates(xIndex2);
                var xTriangle03 = this.GetVertexCoordinates(xIndex3);
                // The six products expand the determinant of the matrix whose rows are corners 1,
                // 2 and 3, that is corner1 · (corner2 × corner3); one sixth of it is the signed
                // tetrahedron volume. Example: corners (1,0,0), (0,1,0), (0,0,1) leave only
                // xVolumeF = 1, giving 1/6.
                var xVolumeA = xTriangle03.X * xTriangle02.Y * xTriangle01.Z;
                var xVolumeB = xTriangle02.X * xTriangle03.Y * xTriangle01.Z;
                var xVolumeC = xTriangle03.X * xTriangle01.Y * xTriangle02.Z;
                var xVolumeD = xTriangle01.X * xTriangle03.Y * xTriangle02.Z;
                var xVolumeE = xTriangle02.X * xTriangle01.Y * xTriangle03.Z;
                var xVolumeF = xTriangle01.X * xTriangle02.Y * xTriangle03.Z;
                // Swapping two corners flips the sign of a term. On a mesh doubled by
                // MakeTwoSideRendering, each mirrored triangle therefore cancels its original and
                // the sum tends to zero.
                xVolume += (Double)(1.0f / 6.0f) * (-xVolumeA + xVolumeB + xVolumeC - xVolumeD - xVolumeE + xVolumeF);
            }
            // Taking the absolute value makes a mesh with every triangle reversed give the same
            // result as the original.
            return xVolume < 0.0 ? -xVolume : xVolume;
        }

        /// <summary>
        /// Writes a position into vertex inId of the live array in place. Every layout has a
        /// position, so all six are handled. MeshBox is not refreshed.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetXYZ(Int32 inId, Single inX, Single inY, Single inZ)
        {
            switch (this.VertexSize)
            {
                case RenderingVertexSize.Bytes12:
                    this.Vertexes12[inId].SetXYZ( inX, inY, inZ);
                    break;
                case RenderingVertexSize.Bytes24:
                    this.Vertexes24[inId].SetXYZ( inX, inY, inZ);
                    break;
                case RenderingVertexSize.Bytes32:
                    this.Vertexes32[inId].SetXYZ( inX, inY, inZ);
                    break;
                case RenderingVertexSize.Bytes40:
                    this.Vertexes40[inId].SetXYZ( inX, inY, inZ);
                    break;
                case RenderingVertexSize.Bytes48:
                    this.Vertexes48[inId].SetXYZ( inX, inY, inZ);
                    break;
                case RenderingVertexSize.Bytes16:
                    this.Vertexes16[inId].SetXYZ( inX, inY, inZ);
                    break;
            }
        }
        /// <summary>
        /// Sets the normal of vertex inId. Layouts without P, Q, R (Bytes12 and Bytes16) ignore the
        /// call without any signal.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetPQR(Int32 inId, Single inP, Single inQ, Single inR)
        {
            switch (this.VertexSize)
            {
                case RenderingVertexSize.Bytes24:
                    this.Vertexes24[inId].SetPQR( inP, inQ, inR);
                    break;
                case RenderingVertexSize.Bytes32:
                    this.Vertexes32[inId].SetPQR( inP, inQ, inR);
                    break;
                case RenderingVertexSize.Bytes40:
                    this.Vertexes40[inId].SetPQR( inP, inQ, inR);
                    break;
                case RenderingVertexSize.Bytes48:
                    this.Vertexes48[inId].SetPQR( inP, inQ, inR);
                    break;
            }
        }
        /// <summary>
        /// Flips the normal of vertex inId through the vertex type's ReversePQR. It has no effect
        /// for Bytes12 or Bytes16.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ReversePQR(Int32 inId)
        {
            switch (this.VertexSize)
            {
                case RenderingVertexSize.Bytes24:
                    this.Vertexes24[inId].ReversePQR();
                    break;
                case RenderingVertexSize.Bytes32:
                    this.Vertexes32[inId].ReversePQR();
                    break;
                case RenderingVertexSize.Bytes40:
                    this.Vertexes40[inId].ReversePQR();
                    break;
                case RenderingVertexSize.Bytes48:
                    this.Vertexes48[inId].ReversePQR();
                    break;
            }
        }
        /// <summary>
        /// Sets the first UV pair. The call is ignored unless the layout is Bytes32, Bytes40 or
        /// Bytes48.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetUV(Int32 inId, Single inU, Single inV)
        {
            switch (this.VertexSize)
            {
                case RenderingVertexSize.Bytes32:
                    this.Vertexes32[inId].SetUV( inU, inV);
                    break;
                case RenderingVertexSize.Bytes40:
                    this.Vertexes40[inId].SetUV( inU, inV);
                    break;
                case RenderingVertexSize.Bytes48:
                    this.Vertexes48[inId].SetUV( inU, inV);
                    break;
            }
        }
        /// <summary>
        /// Sets the second UV pair. Only Bytes40 and Bytes48 store it; other layouts ignore the
        /// call.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetU2V2(Int32 inId, Single inU2, Single inV2)
        {
            switch (this.VertexSize)
            {
                case RenderingVertexSize.Bytes40:
                    this.Vertexes40[inId].SetU2V2( inU2, inV2);
                    break;
                case RenderingVertexSize.Bytes48:
                    this.Vertexes48[inId].SetU2V2( inU2, inV2);
                    break;
            }
        }
        /// <summary>
        /// Sets the third UV pair, stored only by Bytes48; every other layout ignores the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetU3V3(Int32 inId, Single inU3, Single inV3)
        {
            switch (this.VertexSize)
            {
                case RenderingVertexSize.Bytes48:
                    this.Vertexes48[inId].SetU3V3( inU3, inV3);
                    break;
            }
        }
        /// <summary>
        /// Writes position inId of EdgeVertexes whatever VertexSize is, since edge vertices always
        /// use the 12-byte form. EdgeVertexes must already be allocated and inId must lie within
        /// it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetEdgeVertex(Int32 inId, Single inX, Single inY, Single inZ)
        {
            this.EdgeVertexes[inId].SetXYZ(inX, inY, inZ);
        }

        /// <summary>
        /// Copies all vertices and triangles and reverses PQR normals for the copies. Copies share same Edges indices.
        /// </summary>
        public void MakeTwoSideRendering()
        {
            // Doubles the live vertex array and TriangleIndices. The second half of the vertices
            // copies the first, and the second half of the triangles references that copy.
            // Example: with 4 vertices, triangle (0, 1, 2) gains a mirror (4, 6, 5), offset by 4
            // with the last two corners swapped so its winding is reversed. Each further call
            // doubles both arrays again.
            switch (this.VertexSize)
            {
                case RenderingVertexSize.Bytes12:
                    {
                        // The 12-byte layout has no normal to reverse. Its copies keep identical
                        // vertex data and differ from their sources only by index offset and
                        // winding.
                        var xLengthBefore = this.Vertexes12.Length;
                        var xVertexesCopy = new RenderingVertex12[xLengthBefore * 2];
                        this.Vertexes12.CopyTo(xVertexesCopy,0);
                        // The second CopyTo places the duplicate directly after the originals, so
                        // original index k maps to k + xLengthBefore in the loop below.
                        this.Vertexes12.CopyTo(xVertexesCopy, xLengthBefore);
                        this.Vertexes12 = xVertexesCopy;
                        var xIndicesLengthBefore = this.TriangleIndices.Length;
                        var xIndicesCopy = new Int32[xIndicesLengthBefore * 2];
                        this.TriangleIndices.CopyTo(xIndicesCopy, 0);
                        for (Int32 i = 0, j = xIndicesLengthBefore; i < xIndicesLengthBefore; i += 3, j += 3)
                        {
                            xIndicesCopy[j] = this.TriangleIndices[i] + xLengthBefore;
                            xIndicesCopy[j + 1] = this.TriangleIndices[i + 2] + xLengthBefore;
                            xIndicesCopy[j + 2] = this.TriangleIndices[i + 1] + xLengthBefore;
                        }
                        // The field now refers to a new, larger array; any reference to the old
                        // array held elsewhere still sees the single-sided data.
                        this.TriangleIndices = xIndicesCopy;
                        break;
                    }
                case RenderingVertexSize.Bytes24:
                    {
                        var xLengthBefore = this.Vertexes24.Length;
                        var xVertexesCopy = new RenderingVertex24[xLengthBefore * 2];
                        this.Vertexes24.CopyTo(xVertexesCopy, 0);
                        this.Vertexes24.CopyTo(xVertexesCopy, xLengthBefore);
                        // Only the duplicated half has its normals reversed. The originals keep
                        // their direction, so each copy faces opposite to its source, matching its
                        // reversed winding.
                        for (Int32 i = xLengthBefore; i < xVertexesCopy.Length; ++i)
                        {
                            xVertexesCopy[i].ReversePQR();
                        }
                        this.Vertexes24 = xVertexesCopy;
                        var xIndicesLengthBefore = this.TriangleIndices.Length;
                        var xIndicesCopy = new Int32[xIndicesLengthBefore * 2];
                        this.TriangleIndices.CopyTo(xIndicesCopy, 0);
                        for (Int32 i = 0, j = xIndicesLengthBefore; i < xIndicesLengthBefore; i += 3, j += 3)
                        {
                            xIndicesCopy[j] = this.TriangleIndices[i] + xLengthBefore;
                            xIndicesCopy[j + 1] = this.TriangleIndices[i + 2] + xLengthBefore;
                            xIndicesCopy[j + 2] = this.TriangleIndices[i + 1] + xLengthBefore;
                        }
                        this.TriangleIndices = xIndicesCopy;
                        break;
                    }
                case RenderingVertexSize.Bytes32:
                    {
                        var xLengthBefore = this.Vertexes32.Length;
                        var xVertexesCopy = new RenderingVertex32[xLengthBefore * 2];
                        this.Vertexes32.CopyTo(xVertexesCopy, 0);
                        this.Vertexes32.CopyTo(xVertexesCopy, xLengthBefore);
                        for (Int32 i = xLengthBefore; i < xVertexesCopy.Length; ++i)
                        {
                            xVertexesCopy[i].ReversePQR();
                        }
                        this.Vertexes32 = xVertexesCopy;
                        var xIndicesLengthBefore = this.TriangleIndices.Length;
                        var xIndicesCopy = new Int32[xIndicesLengthBefore * 2];
                        this.TriangleIndices.CopyTo(xIndicesCopy, 0);
                        for (Int32 i = 0, j = xIndicesLengthBefore; i < xIndicesLengthBefore; i += 3, j += 3)
                        {
                            xIndicesCopy[j] = this.TriangleIndices[i] + xLengthBefore;
                            xIndicesCopy[j + 1] = this.TriangleIndices[i + 2] + xLengthBefore;
                            xIndicesCopy[j + 2] = this.TriangleIndices[i + 1] + xLengthBefore;
                        }
                        this.TriangleIndices = xIndicesCopy;
                        break;
                    }
                case RenderingVertexSize.Bytes40:
                    {
                        var xLengthBefore = this.Vertexes40.Length;
                        var xVertexesCopy = new RenderingVertex40[xLengthBefore * 2];
                        this.Vertexes40.CopyTo(xVertexesCopy, 0);
                        this.Vertexes40.CopyTo(xVertexesCopy, xLengthBefore);
                        for (Int32 i = xLengthBefore; i < xVertexesCopy.Length; ++i)
                        {
                            xVertexesCopy[i].ReversePQR();
                        }
                        this.Vertexes40 = xVertexesCopy;
                        var xIndicesLengthBefore = this.TriangleIndices.Length;
                        var xIndicesCopy = new Int32[xIndicesLengthBefore * 2];
                        this.TriangleIndices.CopyTo(xIndicesCopy, 0);
                        for (Int32 i = 0, j = xIndicesLengthBefore; i < xIndicesLengthBefore; i += 3, j += 3)
                        {
                            xIndicesCopy[j] = this.TriangleIndices[i] + xLengthBefore;
                            xIndicesCopy[j + 1] = this.TriangleIndices[i + 2] + xLengthBefore;
                            xIndicesCopy[j + 2] = this.TriangleIndices[i + 1] + xLengthBefore;
                        }
                        this.TriangleIndices = xIndicesCopy;
                        break;
                    }
                case RenderingVertexSize.Bytes48:
                    {
                        var xLengthBefore = this.Vertexes48.Length;
                        var xVertexesCopy = new RenderingVertex48[xLengthBefore * 2];
                        this.Vertexes48.CopyTo(xVertexesCopy, 0);
                        this.Vertexes48.CopyTo(xVertexesCopy, xLengthBefore);
                        for (Int32 i = xLengthBefore; i < xVertexesCopy.Length; ++i)
                        {
                            xVertexesCopy[i].ReversePQR();
                        }
                        this.Vertexes48 = xVertexesCopy;
                        var xIndicesLengthBefore = this.TriangleIndices.Length;
                        var xIndicesCopy = new Int32[xIndicesLengthBefore * 2];
                        this.TriangleIndices.CopyTo(xIndicesCopy, 0);
                        for (Int32 i = 0, j = xIndicesLengthBefore; i < xIndicesLengthBefore; i += 3, j += 3)
                        {
                            xIndicesCopy[j] = this.TriangleIndices[i] + xLengthBefore;
                            xIndicesCopy[j + 1] = this.TriangleIndices[i + 2] + xLengthBefore;
                            xIndicesCopy[j + 2] = this.TriangleIndices[i + 1] + xLengthBefore;
                        }
                        this.TriangleIndices = xIndicesCopy;
                        break;
                    }
            }
        }

        /// <summary>
        /// Returns the shared TypeIdentifier, the same value for every instance.
        /// </summary>
        public Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }
        /// <summary>
        /// Factory that produces an empty mesh through the default constructor: all arrays null and
        /// layout Bytes32.
        /// </summary>
        public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new RenderingMesh();
        }
        /// <summary>
        /// Factory that builds a mesh directly from a reader through the private constructor, which
        /// reads the layout byte and the body in one step.
        /// </summary>
        public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => new RenderingMesh(reader);
        }

        /// <summary>
        /// Lists only this class itself.
        /// </summary>
        public Type[] GetKnownTypes()
        {
            return new[] { typeof(RenderingMesh) };
        }

        #region WriteRead

        /// <summary>
        /// Writes the layout as one byte, then the body from the matching WriteNN, and returns the
        /// sum of the byte counts each writer call reports. An unrecognised layout writes only the
        /// byte, which Read and the reader constructor mirror by reading nothing further.
        /// </summary>
        public Int64 Write(IWriter inWriter)
        {
            // The enum is cast to Byte, so layout values must fit in 0 to 255 to round-trip.
            var xWroteBytes = inWriter.WriteEnumAsByte<RenderingVertexSize>(nameof(this.VertexSize),
                (Byte)this.VertexSize);
            switch (this.VertexSize)
            {
                case RenderingVertexSize.Bytes12:
                    xWroteBytes += this.Write12(inWriter);
                    break;
                case RenderingVertexSize.Bytes24:
                    xWroteBytes += this.Write24(inWriter);
                    break;
                case RenderingVertexSize.Bytes32:
                    xWroteBytes += this.Write32(inWriter);
                    break;
                case RenderingVertexSize.Bytes40:
                    xWroteBytes += this.Write40(inWriter);
                    break;
                case RenderingVertexSize.Bytes48:
                    xWroteBytes += this.Write48(inWriter);
                    break;
                case RenderingVertexSize.Bytes16:
                    xWroteBytes += this.Write16(inWriter);
                    break;

            }
            return xWroteBytes;
        }
        /// <summary>
        /// Body for Bytes12, in the order Read12 expects: vertex count and X, Y, Z per vertex;
        /// triangle index count and indices; edge vertex count and positions; edge index count and
        /// indices; then MeshBox. Changing this order or the field set breaks reading of data
        /// written earlier.
        /// </summary>
        private Int64 Write12(IWriter inWriter)
        {
            var xWroteBytes = inWriter.WriteInt("length", this.Vertexes12.Length);
            foreach (var xVertex in this.Vertexes12)
            {
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.X), xVertex.X);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.Y), xVertex.Y);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.Z), xVertex.Z);
            }
            xWroteBytes += inWriter.WriteInt("length", this.TriangleIndices.Length);
            foreach (var xIndice in this.TriangleIndices)
            {
                xWroteBytes += inWriter.WriteInt("I", xIndice);
            }
            // A null edge array is written as count 0 with no entries. After reading back it
            // becomes a zero-length array rather than null.
            xWroteBytes += inWriter.WriteInt("length", this.EdgeVertexes != null ? this.EdgeVertexes.Length : 0);
            if (this.EdgeVertexes != null)
            {
                foreach (var xVertex in this.EdgeVertexes)
                {
                    xWroteBytes += inWriter.WriteFloat(nameof(xVertex.X), xVertex.X);
                    xWroteBytes += inWriter.WriteFloat(nameof(xVertex.Y), xVertex.Y);
                    xWroteBytes += inWriter.WriteFloat(nameof(xVertex.Z), xVertex.Z);
                }
            }
            // Edge indices follow the same rule: null is written as count 0.
            xWroteBytes += inWriter.WriteInt("length", this.EdgeIndices != null ? this.EdgeIndices.Length : 0);
            if (this.EdgeIndices != null)
            {
                foreach (var xIndice in this.EdgeIndices)
                {
                    xWroteBytes += inWriter.WriteInt("I", xIndice);
                }
            }
            // MeshBox is stored as it stands, not recomputed. Call ComputeMeshBox first if
            // vertices changed since the last computation.
            xWroteBytes += inWriter.WriteWritableStruct("B", ref this.MeshBox);
            return xWroteBytes;
        }
        /// <summary>
        /// Same section order as Write12, with six floats per vertex: X, Y, Z, then P, Q, R.
        /// </summary>
        private Int64 Write24(IWriter inWriter)
        {
            var xWroteBytes = inWriter.WriteInt("length", this.Vertexes24.Length);
            foreach (var xVertex in this.Vertexes24)
            {
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.X), xVertex.X);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.Y), xVertex.Y);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.Z), xVertex.Z);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.P), xVertex.P);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.Q), xVertex.Q);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.R), xVertex.R);
            }
            xWroteBytes += inWriter.WriteInt("length", this.TriangleIndices.Length);
            foreach (var xIndice in this.TriangleIndices)
            {
                xWroteBytes += inWriter.WriteInt("I", xIndice);
            }
            xWroteBytes += inWriter.WriteInt("length", this.EdgeVertexes != null ? this.EdgeVertexes.Length : 0);
            if (this.EdgeVertexes != null)
            {
                foreach (var xVertex in this.EdgeVertexes)
                {
                    xWroteBytes += inWriter.WriteFloat(nameof(xVertex.X), xVertex.X);
                    xWroteBytes += inWriter.WriteFloat(nameof(xVertex.Y), xVertex.Y);
                    xWroteBytes += inWriter.WriteFloat(nameof(xVertex.Z), xVertex.Z);
                }
            }
            xWroteBytes += inWriter.WriteInt("length", this.EdgeIndices != null ? this.EdgeIndices.Length : 0);
            if (this.EdgeIndices != null)
            {
                foreach (var xIndice in this.EdgeIndices)
                {
                    xWroteBytes += inWriter.WriteInt("I", xIndice);
                }
            }
            xWroteBytes += inWriter.WriteWritableStruct("B", ref this.MeshBox);
            return xWroteBytes;
        }
        /// <summary>
        /// Same section order, with eight floats per vertex: U, V follow the normal.
        /// </summary>
        private Int64 Write32(IWriter inWriter)
        {
            var xWroteBytes = inWriter.WriteInt("length", this.Vertexes32.Length);
            foreach (var xVertex in this.Vertexes32)
            {
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.X), xVertex.X);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.Y), xVertex.Y);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.Z), xVertex.Z);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.P), xVertex.P);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.Q), xVertex.Q);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.R), xVertex.R);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.U), xVertex.U);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.V), xVertex.V);
            }
            xWroteBytes += inWriter.WriteInt("length", this.TriangleIndices.Length);
            foreach (var xIndice in this.TriangleIndices)
            {
                xWroteBytes += inWriter.WriteInt("I", xIndice);
            }
            xWroteBytes += inWriter.WriteInt("length", this.EdgeVertexes != null ? this.EdgeVertexes.Length : 0);
            if (this.EdgeVertexes != null)
            {
                foreach (var xVertex in this.EdgeVertexes)
                {
                    xWroteBytes += inWriter.WriteFloat(nameof(xVertex.X), xVertex.X);
                    xWroteBytes += inWriter.WriteFloat(nameof(xVertex.Y), xVertex.Y);
                    xWroteBytes += inWriter.WriteFloat(nameof(xVertex.Z), xVertex.Z);
                }
            }
            xWroteBytes += inWriter.WriteInt("length", this.EdgeIndices != null ? this.EdgeIndices.Length : 0);
            if (this.EdgeIndices != null)
            {
                foreach (var xIndice in this.EdgeIndices)
                {
                    xWroteBytes += inWriter.WriteInt("I", xIndice);
                }
            }
            xWroteBytes += inWriter.WriteWritableStruct("B", ref this.MeshBox);
            return xWroteBytes;
        }
        /// <summary>
        /// Same section order, with ten floats per vertex: U2, V2 are added after U, V.
        /// </summary>
        private Int64 Write40(IWriter inWriter)
        {
            var xWroteBytes = inWriter.WriteInt("length", this.Vertexes40.Length);
            foreach (var xVertex in this.Vertexes40)
            {
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.X), xVertex.X);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.Y), xVertex.Y);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.Z), xVertex.Z);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.P), xVertex.P);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.Q), xVertex.Q);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.R), xVertex.R);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.U), xVertex.U);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.V), xVertex.V);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.U2), xVertex.U2);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.V2), xVertex.V2);
            }
            xWroteBytes += inWriter.WriteInt("length", this.TriangleIndices.Length);
            foreach (var xIndice in this.TriangleIndices)
            {
                xWroteBytes += inWriter.WriteInt("I", xIndice);
            }
            xWroteBytes += inWriter.WriteInt("length", this.EdgeVertexes != null ? this.EdgeVertexes.Length : 0);
            if (this.EdgeVertexes != null)
            {
                foreach (var xVertex in this.EdgeVertexes)
                {
                    xWroteBytes += inWriter.WriteFloat(nameof(xVertex.X), xVertex.X);
                    xWroteBytes += inWriter.WriteFloat(nameof(xVertex.Y), xVertex.Y);
                    xWroteBytes += inWriter.WriteFloat(nameof(xVertex.Z), xVertex.Z);
                }
            }
            xWroteBytes += inWriter.WriteInt("length", this.EdgeIndices != null ? this.EdgeIndices.Length : 0);
            if (this.EdgeIndices != null)
            {
                foreach (var xIndice in this.EdgeIndices)
                {
                    xWroteBytes += inWriter.WriteInt("I", xIndice);
                }
            }
            xWroteBytes += inWriter.WriteWritableStruct("B", ref this.MeshBox);
            return xWroteBytes;
        }
        /// <summary>
        /// Same section order, with twelve floats per vertex: U3, V3 are added last. The triangle,
        /// edge and box sections are identical in all five non-colored layouts.
        /// </summary>
        private Int64 Write48(IWriter inWriter)
        {
            var xWroteBytes = inWriter.WriteInt("length", this.Vertexes48.Length);
            foreach (var xVertex in this.Vertexes48)
            {
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.X), xVertex.X);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.Y), xVertex.Y);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.Z), xVertex.Z);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.P), xVertex.P);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.Q), xVertex.Q);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.R), xVertex.R);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.U), xVertex.U);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.V), xVertex.V);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.U2), xVertex.U2);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.V2), xVertex.V2);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.U3), xVertex.U3);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.V3), xVertex.V3);
            }
            xWroteBytes += inWriter.WriteInt("length", this.TriangleIndices.Length);
            foreach (var xIndice in this.TriangleIndices)
            {
                xWroteBytes += inWriter.WriteInt("I", xIndice);
            }
            xWroteBytes += inWriter.WriteInt("length", this.EdgeVertexes != null ? this.EdgeVertexes.Length : 0);
            if (this.EdgeVertexes != null)
            {
                foreach (var xVertex in this.EdgeVertexes)
                {
                    xWroteBytes += inWriter.WriteFloat(nameof(xVertex.X), xVertex.X);
                    xWroteBytes += inWriter.WriteFloat(nameof(xVertex.Y), xVertex.Y);
                    xWroteBytes += inWriter.WriteFloat(nameof(xVertex.Z), xVertex.Z);
                }
            }
            xWroteBytes += inWriter.WriteInt("length", this.EdgeIndices != null ? this.EdgeIndices.Length : 0);
            if (this.EdgeIndices != null)
            {
                foreach (var xIndice in this.EdgeIndices)
                {
                    xWroteBytes += inWriter.WriteInt("I", xIndice);
                }
            }
            xWroteBytes += inWriter.WriteWritableStruct("B", ref this.MeshBox);
            return xWroteBytes;
        }
        /// <summary>
        /// Colored layout body: vertex count, then X, Y, Z as floats and R, G, B, A as single bytes
        /// per vertex, followed directly by MeshBox. No triangle indices or edge data are written,
        /// and Read16 expects none.
        /// </summary>
        private Int64 Write16(IWriter inWriter)
        {
            var xWroteBytes = inWriter.WriteInt("length", this.Vertexes16.Length);
            foreach (var xVertex in this.Vertexes16)
            {
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.X), xVertex.X);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.Y), xVertex.Y);
                xWroteBytes += inWriter.WriteFloat(nameof(xVertex.Z), xVertex.Z);
                // Color components take one byte each, so each vertex here is three floats
                // followed by four bytes.
                xWroteBytes += inWriter.WriteByte(nameof(xVertex.R), xVertex.R);
                xWroteBytes += inWriter.WriteByte(nameof(xVertex.G), xVertex.G);
                xWroteBytes += inWriter.WriteByte(nameof(xVertex.B), xVertex.B);
                xWroteBytes += inWriter.WriteByte(nameof(xVertex.A), xVertex.A);
            }
            xWroteBytes += inWriter.WriteWritableStruct("B", ref this.MeshBox);
            return xWroteBytes;
        }

        /// <summary>
        /// Refills this instance from a reader by reading the layout byte and dispatching to the
        /// matching ReadNN. Unlike the reader constructor, it does not null the arrays first, so
        /// arrays belonging to other layouts keep whatever they held before the call.
        /// </summary>
        public void Read(IReader inReader)
        {
            this.VertexSize = (RenderingVertexSize)inReader.ReadEnumAsByte(nameof(this.VertexSize));
            switch (this.VertexSize)
            {
                case RenderingVertexSize.Bytes12:
                    this.Read12(inReader);
                    break;
                case RenderingVertexSize.Bytes24:
                    this.Read24(inReader);
                    break;
                case RenderingVertexSize.Bytes32:
                    this.Read32(inReader);
                    break;
                case RenderingVertexSize.Bytes40:
                    this.Read40(inReader);
                    break;
                case RenderingVertexSize.Bytes48:
                    this.Read48(inReader);
                    break;
                case RenderingVertexSize.Bytes16:
                    this.Read16(inReader);
                    break;
            }
        }
        /// <summary>
        /// No work after reading: each ReadNN fills every field it handles before returning.
        /// </summary>
        public void AfterRead(IReader inReader)
        {
        }
        /// <summary>
        /// Reads the Bytes12 body written by Write12. Vertices and triangles are always present.
        /// Later sections depend on the file version: edge vertices from 1.0.10, edge indices from
        /// 1.0.9, MeshBox from 1.0.4. Example: a 1.0.9 file leaves EdgeVertexes null but still
        /// reads EdgeIndices.
        /// </summary>
        private void Read12(IReader inReader)
        {
            // Counts go through ReadCount, so a negative value stops reading before any array is
            // allocated.
            var xVertexesCount = ReadCount(inReader);
            this.Vertexes12 = new RenderingVertex12[xVertexesCount];
            for (int i = 0; i < xVertexesCount; ++i)
            {
                // Each vertex is built in a local and stored into the array as a whole.
                var xVertex = new RenderingVertex12();
                xVertex.X = inReader.ReadFloat(nameof(xVertex.X));
                xVertex.Y = inReader.ReadFloat(nameof(xVertex.Y));
                xVertex.Z = inReader.ReadFloat(nameof(xVertex.Z));
                this.Vertexes12[i] = xVertex;
            }
            // The count variable is reused for the triangle index count.
            xVertexesCount = ReadCount(inReader);
            this.TriangleIndices = new int[xVertexesCount];
            for (Int32 i = 0; i < xVertexesCount; ++i)
            {
                this.TriangleIndices[i] = inReader.ReadInt("I");
            }
            // Triangle indices are range-checked as soon as they are read, against the vertex
            // array just loaded. A bad index therefore fails the load instead of failing later in
            // area, volume or the accessors. Example: with 4 vertices, an index of 4 or -1 throws
            // InvalidDataException.
            this.CheckTriangleIndices(this.Vertexes12.Length);
            // Files older than 1.0.10 have no edge vertex section, so nothing is consumed and the
            // next read starts on the following section.
            if (inReader.FileVersion.IsBefore(1, 0, 10))
            {
                this.EdgeVertexes = null;
            }
            else
            {
                xVertexesCount = ReadCount(inReader);
                this.EdgeVertexes = new RenderingVertex12[xVertexesCount];
                for (int i = 0; i < xVertexesCount; ++i)
                {
                    var xVertex = new RenderingVertex12();
                    xVertex.X = inReader.ReadFloat(nameof(xVertex.X));
                    xVertex.Y = inReader.ReadFloat(nameof(xVertex.Y));
                    xVertex.Z = inReader.ReadFloat(nameof(xVertex.Z));
                    this.EdgeVertexes[i] = xVertex;
                }
            }
            // Edge indices exist from 1.0.9, one version earlier than edge vertices.
            if (inReader.FileVersion.IsBefore(1, 0, 9))
            {
                this.EdgeIndices = null;
            }
            else
            {
                // Edge indices are read without the range check applied to triangle indices.
                xVertexesCount = ReadCount(inReader);
                this.EdgeIndices = new int[xVertexesCount];
                for (Int32 i = 0; i < this.EdgeIndices.Length; ++i)
                {
                    this.EdgeIndices[i] = inReader.ReadInt("I");
                }
            }
            // Files before 1.0.4 carry no box, so it stays empty until ComputeMeshBox is called.
            if (inReader.FileVersion.IsBefore(1, 0, 4))
            {
                this.MeshBox = RangeF3D.Empty;
            }
            else
            {
                // The box is read with ReadReadableStruct, the counterpart of WriteWritableStruct
                // in the writers, under the same "B" label.
                this.MeshBox = inReader.ReadReadableStruct<RangeF3D>("B");
            }
        }
        /// <summary>
        /// Reads the Bytes24 body: six floats per vertex, then the same triangle, edge and box
        /// sections with the same version checks as Read12.
        /// </summary>
        private void Read24(IReader inReader)
        {
            var xVertexesCount = ReadCount(inReader);
            this.Vertexes24 = new RenderingVertex24[xVertexesCount];
            for (int i = 0; i < xVertexesCount; ++i)
            {
                var xVertex = new RenderingVertex24();
                xVertex.X = inReader.ReadFloat(nameof(xVertex.X));
                xVertex.Y = inReader.ReadFloat(nameof(xVertex.Y));
                xVertex.Z = inReader.ReadFloat(nameof(xVertex.Z));
                xVertex.P = inReader.ReadFloat(nameof(xVertex.P));
                xVertex.Q = inReader.ReadFloat(nameof(xVertex.Q));
                xVertex.R = inReader.ReadFloat(nameof(xVertex.R));
                this.Vertexes24[i] = xVertex;
            }
            xVertexesCount = ReadCount(inReader);
            this.TriangleIndices = new int[xVertexesCount];
            for (Int32 i = 0; i < xVertexesCount; ++i)
            {
                this.TriangleIndices[i] = inReader.ReadInt("I");
            }
            this.CheckTriangleIndices(this.Vertexes24.Length);
            if (inReader.FileVersion.IsBefore(1, 0, 10))
            {
                this.EdgeVertexes = null;
            }
            else
            {
                xVertexesCount = ReadCount(inReader);
                this.EdgeVertexes = new RenderingVertex12[xVertexesCount];
                for (int i = 0; i < xVertexesCount; ++i)
                {
                    var xVertex = new RenderingVertex12();
                    xVertex.X = inReader.ReadFloat(nameof(xVertex.X));
                    xVertex.Y = inReader.ReadFloat(nameof(xVertex.Y));
                    xVertex.Z = inReader.ReadFloat(nameof(xVertex.Z));
                    this.EdgeVertexes[i] = xVertex;
                }
            }
            if (inReader.FileVersion.IsBefore(1, 0, 9))
            {
                this.EdgeIndices = null;
            }
            else
            {
                xVertexesCount = ReadCount(inReader);
                this.EdgeIndices = new int[xVertexesCount];
                for (Int32 i = 0; i < this.EdgeIndices.Length; ++i)
                {
                    this.EdgeIndices[i] = inReader.ReadInt("I");
                }
            }
            if (inReader.FileVersion.IsBefore(1, 0, 4))
            {
                this.MeshBox = RangeF3D.Empty;
            }
            else
            {
                this.MeshBox = inReader.ReadReadableStruct<RangeF3D>("B");
            }
        }
        /// <summary>
        /// Reads the Bytes32 body: eight floats per vertex, with the following sections as in
        /// Read12.
        /// </summary>
        private void Read32(IReader inReader)
        {
            var xVertexesCount = ReadCount(inReader);
            this.Vertexes32 = new RenderingVertex32[xVertexesCount];
            for (int i = 0; i < xVertexesCount; ++i)
            {
                var xVertex = new RenderingVertex32();
                xVertex.X = inReader.ReadFloat(nameof(xVertex.X));
                xVertex.Y = inReader.ReadFloat(nameof(xVertex.Y));
                xVertex.Z = inReader.ReadFloat(nameof(xVertex.Z));
                xVertex.P = inReader.ReadFloat(nameof(xVertex.P));
                xVertex.Q = inReader.ReadFloat(nameof(xVertex.Q));
                xVertex.R = inReader.ReadFloat(nameof(xVertex.R));
                xVertex.U = inReader.ReadFloat(nameof(xVertex.U));
                xVertex.V = inReader.ReadFloat(nameof(xVertex.V));
                this.Vertexes32[i] = xVertex;
            }
            xVertexesCount = ReadCount(inReader);
            this.TriangleIndices = new int[xVertexesCount];
            for (Int32 i = 0; i < xVertexesCount; ++i)
            {
                this.TriangleIndices[i] = inReader.ReadInt("I");
            }
            this.CheckTriangleIndices(this.Vertexes32.Length);
            if (inReader.FileVersion.IsBefore(1, 0, 10))
            {
                this.EdgeVertexes = null;
            }
            else
            {
                xVertexesCount = ReadCount(inReader);
                this.EdgeVertexes = new RenderingVertex12[xVertexesCount];
                for (int i = 0; i < xVertexesCount; ++i)
                {
                    var xVertex = new RenderingVertex12();
                    xVertex.X = inReader.ReadFloat(nameof(xVertex.X));
                    xVertex.Y = inReader.ReadFloat(nameof(xVertex.Y));
                    xVertex.Z = inReader.ReadFloat(nameof(xVertex.Z));
                    this.EdgeVertexes[i] = xVertex;
                }
            }
            if (inReader.FileVersion.IsBefore(1, 0, 9))
            {
                this.EdgeIndices = null;
            }
            else
            {
                xVertexesCount = ReadCount(inReader);
                this.EdgeIndices = new int[xVertexesCount];
                for (Int32 i = 0; i < this.EdgeIndices.Length; ++i)
                {
                    this.EdgeIndices[i] = inReader.ReadInt("I");
                }
            }
            if (inReader.FileVersion.IsBefore(1, 0, 4))
            {
                this.MeshBox = RangeF3D.Empty;
            }
            else
            {
                this.MeshBox = inReader.ReadReadableStruct<RangeF3D>("B");
            }
        }
        /// <summary>
        /// Reads the Bytes40 body: ten floats per vertex, with the following sections as in Read12.
        /// </summary>
        private void Read40(IReader inReader)
        {
            var xVertexesCount = ReadCount(inReader);
            this.Vertexes40 = new RenderingVertex40[xVertexesCount];
            for (int i = 0; i < xVertexesCount; ++i)
            {
                var xVertex = new RenderingVertex40();
                xVertex.X = inReader.ReadFloat(nameof(xVertex.X));
                xVertex.Y = inReader.ReadFloat(nameof(xVertex.Y));
                xVertex.Z = inReader.ReadFloat(nameof(xVertex.Z));
                xVertex.P = inReader.ReadFloat(nameof(xVertex.P));
                xVertex.Q = inReader.ReadFloat(nameof(xVertex.Q));
                xVertex.R = inReader.ReadFloat(nameof(xVertex.R));
                xVertex.U = inReader.ReadFloat(nameof(xVertex.U));
                xVertex.V = inReader.ReadFloat(nameof(xVertex.V));
                xVertex.U2 = inReader.ReadFloat(nameof(xVertex.U2));
                xVertex.V2 = inReader.ReadFloat(nameof(xVertex.V2));
                this.Vertexes40[i] = xVertex;
            }
            xVertexesCount = ReadCount(inReader);
            this.TriangleIndices = new int[xVertexesCount];
            for (Int32 i = 0; i < xVertexesCount; ++i)
            {
                this.TriangleIndices[i] = inReader.ReadInt("I");
            }
            this.CheckTriangleIndices(this.Vertexes40.Length);
            if (inReader.FileVersion.IsBefore(1, 0, 10))
            {
                this.EdgeVertexes = null;
            }
            else
            {
                xVertexesCount = ReadCount(inReader);
                this.EdgeVertexes = new RenderingVertex12[xVertexesCount];
                for (int i = 0; i < xVertexesCount; ++i)
                {
                    var xVertex = new RenderingVertex12();
                    xVertex.X = inReader.ReadFloat(nameof(xVertex.X));
                    xVertex.Y = inReader.ReadFloat(nameof(xVertex.Y));
                    xVertex.Z = inReader.ReadFloat(nameof(xVertex.Z));
                    this.EdgeVertexes[i] = xVertex;
                }
            }
            if (inReader.FileVersion.IsBefore(1, 0, 9))
            {
                this.EdgeIndices = null;
            }
            else
            {
                xVertexesCount = ReadCount(inReader);
                this.EdgeIndices = new int[xVertexesCount];
                for (Int32 i = 0; i < this.EdgeIndices.Length; ++i)
                {
                    this.EdgeIndices[i] = inReader.ReadInt("I");
                }
            }
            if (inReader.FileVersion.IsBefore(1, 0, 4))
            {
                this.MeshBox = RangeF3D.Empty;
            }
            else
            {
                this.MeshBox = inReader.ReadReadableStruct<RangeF3D>("B");
            }
        }
        /// <summary>
        /// Reads the Bytes48 body: twelve floats per vertex, with the following sections as in
        /// Read12.
        /// </summary>
        private void Read48(IReader inReader)
        {
            var xVertexesCount = ReadCount(inReader);
            this.Vertexes48 = new RenderingVertex48[xVertexesCount];
            for (int i = 0; i < xVertexesCount; ++i)
            {
                var xVertex = new RenderingVertex48();
                xVertex.X = inReader.ReadFloat(nameof(xVertex.X));
                xVertex.Y = inReader.ReadFloat(nameof(xVertex.Y));
                xVertex.Z = inReader.ReadFloat(nameof(xVertex.Z));
                xVertex.P = inReader.ReadFloat(nameof(xVertex.P));
                xVertex.Q = inReader.ReadFloat(nameof(xVertex.Q));
                xVertex.R = inReader.ReadFloat(nameof(xVertex.R));
                xVertex.U = inReader.ReadFloat(nameof(xVertex.U));
                xVertex.V = inReader.ReadFloat(nameof(xVertex.V));
                xVertex.U2 = inReader.ReadFloat(nameof(xVertex.U2));
                xVertex.V2 = inReader.ReadFloat(nameof(xVertex.V2));
                xVertex.U3 = inReader.ReadFloat(nameof(xVertex.U3));
                xVertex.V3 = inReader.ReadFloat(nameof(xVertex.V3));
                this.Vertexes48[i] = xVertex;
            }
            xVertexesCount = ReadCount(inReader);
            this.TriangleIndices = new int[xVertexesCount];
            for (Int32 i = 0; i < xVertexesCount; ++i)
            {
                this.TriangleIndices[i] = inReader.ReadInt("I");
            }
            this.CheckTriangleIndices(this.Vertexes48.Length);
            if (inReader.FileVersion.IsBefore(1, 0, 10))
            {
                this.EdgeVertexes = null;
            }
            else
            {
                xVertexesCount = ReadCount(inReader);
                this.EdgeVertexes = new RenderingVertex12[xVertexesCount];
                for (int i = 0; i < xVertexesCount; ++i)
                {
                    var xVertex = new RenderingVertex12();
                    xVertex.X = inReader.ReadFloat(nameof(xVertex.X));
                    xVertex.Y = inReader.ReadFloat(nameof(xVertex.Y));
                    xVertex.Z = inReader.ReadFloat(nameof(xVertex.Z));
                    this.EdgeVertexes[i] = xVertex;
                }
            }
            if (inReader.FileVersion.IsBefore(1, 0, 9))
            {
                this.EdgeIndices = null;
            }
            else
            {
                xVertexesCount = ReadCount(inReader);
                this.EdgeIndices = new int[xVertexesCount];
                for (Int32 i = 0; i < this.EdgeIndices.Length; ++i)
                {
                    this.EdgeIndices[i] = inReader.ReadInt("I");
                }
            }
            if (inReader.FileVersion.IsBefore(1, 0, 4))
            {
                this.MeshBox = RangeF3D.Empty;
            }
            else
            {
                this.MeshBox = inReader.ReadReadableStruct<RangeF3D>("B");
            }
        }
        /// <summary>
        /// Reads the Bytes16 body written by Write16: positions as floats and colors as bytes, then
        /// the box, which also requires version 1.0.4. No triangle or edge section is read, so
        /// those fields keep their earlier values, which are null after the reader constructor.
        /// </summary>
        private void Read16(IReader inReader)
        {
            var xVertexesCount = ReadCount(inReader);
            this.Vertexes16 = new RenderingColoredVertex16[xVertexesCount];
            for (int i = 0; i < xVertexesCount; ++i)
            {
                var xVertex = new RenderingColoredVertex16();
                xVertex.X = inReader.ReadFloat(nameof(xVertex.X));
                xVertex.Y = inReader.ReadFloat(nameof(xVertex.Y));
                xVertex.Z = inReader.ReadFloat(nameof(xVertex.Z));
                xVertex.R = inReader.ReadByte(nameof(xVertex.R));
                xVertex.G = inReader.ReadByte(nameof(xVertex.G));
                xVertex.B = inReader.ReadByte(nameof(xVertex.B));
                xVertex.A = inReader.ReadByte(nameof(xVertex.A));
                this.Vertexes16[i] = xVertex;
            }
            // The box version check matches the other layouts even though this body has no
            // triangle or edge sections before it.
            if (inReader.FileVersion.IsBefore(1, 0, 4))
            {
                this.MeshBox = RangeF3D.Empty;
            }
            else
            {
                this.MeshBox = inReader.ReadReadableStruct<RangeF3D>("B");
            }
        }
        /// <summary>
        /// Reads one length prefix under the same "length" label the writers use, and rejects
        /// negatives with InvalidDataException. Zero is allowed and yields an empty array. Every
        /// count read by the ReadNN methods goes through here.
        /// </summary>
        private static Int32 ReadCount(IReader inReader)
        {
            Int32 xCount = inReader.ReadInt("length");
            if (xCount < 0)
            {
                throw new InvalidDataException("Mesh data contains a negative element count.");
            }
            return xCount;
        }
        /// <summary>
        /// Throws InvalidDataException on the first triangle index outside 0 to inVertexesCount -
        /// 1. An empty index array passes.
        /// </summary>
        private void CheckTriangleIndices(Int32 inVertexesCount)
        {
            foreach (var xIndex in this.TriangleIndices)
            {
                if (xIndex < 0 || xIndex >= inVertexesCount)
                {
                    throw new InvalidDataException("Mesh data contains a triangle index outside the vertex range.");
                }
            }
        }

        #endregion

        #region ReadableMeshF
        /// <summary>
        /// Positions, normals and texture coordinates are all reported per vertex. These counts
        /// therefore equal VertexesCount even for layouts that lack normals or UVs, where the
        /// accessors return zeros.
        /// </summary>
        public Int32 PositionsCount => this.VertexesCount;
        /// <summary>
        /// Counts index entries, not triangles: there are three per triangle.
        /// </summary>
        public Int32 TriangleIndicesCount => this.TriangleIndices.Length;
        public Int32 NormalsCount => this.VertexesCount;
        public Int32 TextureCoordinatesCount => this.VertexesCount;

        /// <summary>
        /// Forwards to the out-parameter position accessor, which zeroes the outputs for an
        /// unrecognised layout.
        /// </summary>
        public void GetPosition(Int32 inIndix, out Single outX, out Single outY, out Single outZ)
        {
            this.GetVertexCoordinates(inIndix, out outX, out outY, out outZ);
        }
        /// <summary>
        /// Normals come from P, Q, R and are zero for Bytes12 and Bytes16.
        /// </summary>
        public void GetNormal(Int32 inIndix, out Single outX, out Single outY, out Single outZ)
        {
            this.GetNormalCoordinates(inIndix, out outX, out outY, out outZ);
        }
        /// <summary>
        /// Reads one entry of the flat index list, so triangle t uses entries 3t, 3t + 1 and 3t +
        /// 2. An index outside the list throws IndexOutOfRangeException.
        /// </summary>
        public void GetTriangleIndice(Int32 inIndix, out Int32 outTriangleIndice)
        {
            outTriangleIndice = this.TriangleIndices[inIndix];
        }
        /// <summary>
        /// Returns only the first UV pair; U2/V2 and U3/V3 are not reachable through this
        /// interface.
        /// </summary>
        public void GetTextureCoordinate(Int32 inIndix, out Single outX, out Single outY)
        {
            this.GetUV(inIndix, out outX, out outY);
        }
        #endregion

    }
}
