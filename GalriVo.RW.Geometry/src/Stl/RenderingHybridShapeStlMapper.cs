/*
 * Reads an STL solid into a plain working MeshF, merging vertices that share position and facet
 * normal. At SolidEnd it turns that mesh into a RenderingHybridShape whose single Rendering holds
 * a RenderingMesh copy of the vertices and triangle indices. While reading, the file's current
 * Solid is the MeshF, so SetSolidName and the vertex and facet callbacks cast it that way. After
 * SolidEnd, Solid is the rendering shape, which is what the write callbacks cast to. Options
 * choose the units, the vertex layout, face recreation and two-sided rendering.
 */
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters.Units;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Meshes.Browsers;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Shapes;
using GalriVo.RW.Stl;
using System;
using System.Collections.Generic;

namespace GalriVo.RW.Geometry.Stl
{
    /// <summary>Stl to facet file mapper for recreating Hybrid shapes</summary>
    public sealed class RenderingHybridShapeStlMapper : IStlMapper
    {
        /// <summary>
        /// The vertex slots start at -1 to mark them empty. The zero normal makes Reverse fall back
        /// to the Orientation setting until a facet normal is read.
        /// </summary>
        public RenderingHybridShapeStlMapper ()
        {
            readOptions = null;
            simplify = true;
            readLengthFactor = 1;
            vertexId1 = -1;
            vertexId2 = -1;
            vertexId3 = -1;
            normal = VectorF.V0;
            writeOptions = null;
            writeLengthFactor = 1;
            Orientation = FacetOrientation.Direct;
        }

        public void SetReadOptions (StlFileReaderOptions inOptions)
        {
            readOptions = inOptions;
            UnitsConfiguration unitsConfiguration = readOptions != null ? readOptions.GetUnitsConfiguration () : DefaultUnitsConfiguration;
            // Without options, lengths are read as meters. The factor scales every incoming
            // coordinate in SetVertexCoordinates.
            readLengthFactor = (float)unitsConfiguration.LengthFactorFromUnit ();
        }

        public void SolidBegin (StlFile inStlFile, int inTrianglesNumber)
        {
            // Reserves three positions per triangle, computed in long arithmetic so it cannot
            // overflow before the cap of 1,048,576. For example, 500 triangles give 1,500
            // positions and 4,500 index entries, and a count of 0 or less falls back to 600.
            int initialCapacity = inTrianglesNumber > 0 ? (int)Math.Min ((long)inTrianglesNumber * 3, MaximumInitialCapacity) : 600;

            MeshF currentMesh = new MeshF ();
            currentMesh.SetPositionsRaw (new List<PointF> (initialCapacity));
            currentMesh.SetNormalsRaw (new List<VectorF> (initialCapacity));
            currentMesh.SetTriangleIndicesRaw (new List<int> (initialCapacity * 3));
            // Until SolidEnd, the solid is just this working mesh rather than a shape.
            inStlFile.Solid = currentMesh;
            // Merging is limited to one solid because the table is created here and dropped in
            // SolidEnd.
            points = new Dictionary<PointNormal, int> ();
        }

        public void SetSolidName (StlFile inStlFile, string inName)
        {
            ((MeshF)inStlFile.Solid).SetUserNameRaw (inName);
        }

        public void FacetBegin (StlFile inStlFile)
        {
            // Empty slots let the next three SetVertexCoordinates calls fill them in order.
            vertexId1 = -1;
            vertexId2 = -1;
            vertexId3 = -1;
        }

        public void SetFacetNormalCoordinates (StlFile inStlFile, float inX, float inY, float inZ)
        {
            // This normal becomes part of the merge key and the stored normal of each vertex added
            // for the facet, and it is the reference for Reverse.
            normal = new VectorF (inX, inY, inZ);
        }

        /// <summary>
        /// The facet attribute is ignored on read, and 0 is always written back.
        /// </summary>
        public void SetFacetAttributeValue (StlFile inStlFile, ushort inAttributeValue)
        {
        }

        public void GenerateVertex (StlFile inStlFile)
        {
        }

        public void SetVertexCoordinates (StlFile inStlFile, float inX, float inY, float inZ)
        {
            MeshF mesh = ((MeshF)inStlFile.Solid);
            int id = 0;
            bool add = true;
            if (simplify)
            {
                // The key combines the unscaled file coordinates with the facet normal. A corner
                // shared by facets with different normals therefore keeps one vertex per normal.
                PointNormal point = new PointNormal (inX, inY, inZ, normal.X, normal.Y, normal.Z);
                if (points.TryGetValue (point, out id))
                {
                    add = false;
                }
                else
                {
                    // The recorded index is the slot the position takes in the add branch just
                    // below.
                    points.Add (point, mesh.Positions.Count);
                }
            }
            if (add)
            {
                id = mesh.Positions.Count;
                // Positions are scaled into internal units, while the normal is stored as read.
                mesh.Positions.Add (new PointF (inX * readLengthFactor, inY * readLengthFactor, inZ * readLengthFactor));
                mesh.Normals.Add (normal);
            }
            // The index fills the first empty slot, and any vertex beyond the third in one facet
            // is left out.
            if (vertexId1 == -1)
            {
                vertexId1 = id;
            }
            else if (vertexId2 == -1)
            {
                vertexId2 = id;
            }
            else if (vertexId3 == -1)
            {
                vertexId3 = id;
            }
        }

        public void FacetEnd (StlFile inStlFile)
        {
            MeshF mesh = ((MeshF)inStlFile.Solid);
            // A true result swaps the last two indices, so the triangle faces the other way.
            if (Reverse (mesh, Orientation))
            {
                mesh.TriangleIndices.Add (vertexId1);
                mesh.TriangleIndices.Add (vertexId3);
                mesh.TriangleIndices.Add (vertexId2);
            }
            else
            {
                mesh.TriangleIndices.Add (vertexId1);
                mesh.TriangleIndices.Add (vertexId2);
                mesh.TriangleIndices.Add (vertexId3);
            }
        }

        public void SolidEnd (StlFile inStlFile)
        {
            MeshF mesh = ((MeshF)inStlFile.Solid);
            // An empty solid is dropped: Solid is cleared and nothing reaches Solids.
            if (mesh.Positions.Count == 0)
            {
                inStlFile.Solid = null;
            }
            else
            {
                RenderingHybridShape hybridShape = new RenderingHybridShape ();
                // The name given by SetSolidName to the working mesh is carried over to the new
                // shape.
                hybridShape.SetUserNameRaw (mesh.UserName);
                // The shape gets an empty face list even when faces are not recreated.
                hybridShape.SetFaceListRaw (new List<Face> ());
                RenderingMesh renderingMesh = new RenderingMesh ();
                // The shape gets exactly one Rendering, and every write callback reads Renderings
                // [0].Mesh.
                var rendering = new Rendering () {
                    Mesh = renderingMesh,Brower=new MeshBrowser()
                };
                hybridShape.SetRenderings (new Rendering [] { rendering });
                if (readOptions != null && readOptions.RecreateFaces)
                {
                    // With face recreation requested, vertices are copied into the
                    // OneVector40Uchar layout, and otherwise into OneVector24. In both cases
                    // vertex i keeps index i, so the triangle indices copied below still point at
                    // the right vertices.
                    renderingMesh.VertexSize = RenderingVertexSize.OneVector40Uchar;
                    renderingMesh.Vertexes40 = new RenderingVertex40 [mesh.Positions.Count];
                    for (int i = 0; i < (mesh.Positions.Count); ++i)
                    {
                        renderingMesh.Vertexes40 [i] = new RenderingVertex40 (mesh.Positions [i], mesh.Normals [i]);
                    }
                }
                else
                {
                    renderingMesh.VertexSize = RenderingVertexSize.OneVector24;
                    renderingMesh.Vertexes24 = new RenderingVertex24 [mesh.Positions.Count];
                    for (int i = 0; i < (mesh.Positions.Count); ++i)
                    {
                        renderingMesh.Vertexes24 [i] = new RenderingVertex24 (mesh.Positions [i], mesh.Normals [i]);
                    }
                }
                // The index list is copied into the rendering mesh as an array.
                renderingMesh.TriangleIndices = mesh.TriangleIndices.ToArray ();
                // Replacing Solid lets the write callbacks, which cast to RenderingHybridShape,
                // work on this shape.
                inStlFile.Solid = hybridShape;
                inStlFile.Solids.Add (hybridShape);
                if (readOptions != null && readOptions.RecreateFaces)
                {
                    // Faces are searched only after the renderings are attached to the shape.
                    hybridShape.FindFaces (10, 1.25e-08f, readOptions.ColorFaces);
                }
                if (readOptions != null && readOptions.ShapesAsSurfaces)
                {
                    // Two-sided rendering is applied only when the options ask for shapes as
                    // surfaces.
                    rendering.MakeTwoSideRendering ();
                }
            }
            // Releases the lookup table; the next solid gets a new one in SolidBegin.
            points = null;
        }

        /// <summary>
        /// Direct keeps the read winding when the normal agrees with it, and Indirect inverts every
        /// decision Reverse makes.
        /// </summary>
        public FacetOrientation Orientation { get; set; }

        public void SetWriteOptions (StlFileWriterOptions inOptions)
        {
            writeOptions = inOptions;
            UnitsConfiguration unitsConfiguration = writeOptions != null ? writeOptions.GetUnitsConfiguration () : DefaultUnitsConfiguration;
            // Converts internal lengths to the output unit, which is meters without options.
            // GetVertexCoordinates multiplies by this factor.
            writeLengthFactor = (float)unitsConfiguration.LengthFactorToUnit ();
        }

        public string GetSolidName (StlFile inStlFile)
        {
            RenderingHybridShape renderingMesh = (RenderingHybridShape)inStlFile.Solid;
            return renderingMesh.UserName;
        }

        public int GetFacetNumber (StlFile inStlFile)
        {
            RenderingHybridShape renderingMesh = (RenderingHybridShape)inStlFile.Solid;
            var data = renderingMesh.Renderings [0].Mesh;
            // Three entries make one facet, so 36 indices write 12 facets.
            return (data.TriangleIndices.Length / 3);
        }

        public void GetFacetNormalCoordinates (StlFile inStlFile, int inFacetId, out float outX, out float outY, out float outZ)
        {
            RenderingHybridShape renderingMesh = (RenderingHybridShape)inStlFile.Solid;
            var data = renderingMesh.Renderings [0].Mesh;
            // The facet normal written is that of the facet's first vertex, found at index
            // inFacetId * 3 in the rendering mesh.
            data.GetNormalCoordinates (data.TriangleIndices [inFacetId * 3], out outX, out outY, out outZ);
        }

        public void GetFacetAttributeValue (StlFile inStlFile, int inFacetId, out ushort outAttributeValue)
        {
            // Every facet is written with attribute 0.
            outAttributeValue = 0;
        }

        public void GetVertexCoordinates (StlFile inStlFile, int inFacetId, int inVertexId, out float outX, out float outY, out float outZ)
        {
            RenderingHybridShape renderingMesh = (RenderingHybridShape)inStlFile.Solid;
            var data = renderingMesh.Renderings [0].Mesh;
            // Vertex inVertexId (0 to 2) of facet inFacetId is at index inFacetId * 3 +
            // inVertexId; for example, facet 4, vertex 2 is entry 14.
            data.GetVertexCoordinates (data.TriangleIndices [inFacetId * 3 + inVertexId], out float x, out float y, out float z);
            outX = x * writeLengthFactor;
            outY = y * writeLengthFactor;
            outZ = z * writeLengthFactor;
        }

        /// <summary>
        /// Decides whether FacetEnd swaps the winding. With no normal, with an edge from the first
        /// vertex whose squared length is below 1e-18, or with a null cross product, it returns the
        /// plain Orientation choice: false for Direct, true for Indirect. Otherwise it inverts that
        /// choice when IsParallelTo, with tolerance 0.1, rejects the read normal against the
        /// triangle's computed normal. The positions used are the scaled ones, held by the working
        /// MeshF.
        /// </summary>
        private bool Reverse (MeshF inMesh, FacetOrientation inOrientation)
        {
            bool inverseOrientation = inOrientation == FacetOrientation.Indirect;
            if (normal.IsNull ())
            {
                // We do not have a normal, not possible to decide orientation
                return inverseOrientation;
            }
            else
            {
                PointF pt1 = inMesh.Positions [vertexId1];
                PointF pt2 = inMesh.Positions [vertexId2];
                PointF pt3 = inMesh.Positions [vertexId3];
                VectorF v1 = pt1 | pt2;
                if (v1.SqrNorm < 1e-18)
                {
                    // Two same points, not possible to decide orientation
                    return inverseOrientation;
                }
                else
                {
                    VectorF v2 = pt1 | pt3;
                    if (v2.SqrNorm < 1e-18)
                    {
                        // Two same points, not possible to decide orientation
                        return inverseOrientation;
                    }
                    else
                    {
                        // Get triangle normal
                        VectorF normal2 = v1 ^ v2;
                        // Normalizes the cross product in place. If it is still null afterwards,
                        // the points define no plane direction.
                        normal2.TryMakeUnit (out _);
                        if (normal2.IsNull ())
                        {
                            // Not possible to decide orientation
                            return inverseOrientation;
                        }
                        else if (normal.IsParallelTo (normal2, true, 1e-1f))
                        {
                            // Read normal and triangle normal are parallel, we keep the orientation
                            return inverseOrientation;
                        }
                        else
                        {
                            return !inverseOrientation;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Meter is the unit assumed when read or write options are null.
        /// </summary>
        private static readonly UnitsConfiguration DefaultUnitsConfiguration = new UnitsConfiguration ()
        {
            Length = Length.Meter
        };
        /// <summary>
        /// Caps preallocation at 1,048,576 positions, so a large triangle count in the header
        /// cannot force a huge allocation.
        /// </summary>
        private const int MaximumInitialCapacity = 1 << 20;
        private StlFileReaderOptions readOptions;
        /// <summary>
        /// This flag is set true in the constructor and never changed in this class, so merging
        /// always happens.
        /// </summary>
        private bool simplify;
        private float readLengthFactor;
        /// <summary>
        /// These are the mesh indices of the current facet's vertices; -1 marks an unfilled slot.
        /// </summary>
        private int vertexId1;
        private int vertexId2;
        private int vertexId3;
        private VectorF normal;
        /// <summary>
        /// Maps position-plus-normal keys to vertex indices, and exists only between SolidBegin and
        /// SolidEnd.
        /// </summary>
        private Dictionary<PointNormal, int> points;
        private StlFileWriterOptions writeOptions;
        private float writeLengthFactor;

        // Hash table
        ///<summary>Point normal to simplify internal data and recreate holes without duplicated vertex and allow side smoothing</summary>
        internal sealed class PointNormal : System.IEquatable<PointNormal>
        {
            /// <summary>
            /// X, Y and Z are the raw vertex coordinates, and P, Q and R are the facet normal
            /// components.
            /// </summary>
            public PointNormal (float inX, float inY, float inZ, float inP, float inQ, float inR)
            {
                X = inX;
                Y = inY;
                Z = inZ;
                P = inP;
                Q = inQ;
                R = inR;
            }

            public override bool Equals (object obj)
            {
                PointNormal pt = obj as PointNormal;
                if (pt == null)
                {
                    return false;
                }
                return Equals (pt);
            }

            public override int GetHashCode ()
            {
                // Each component is multiplied by 1000, hashed, and folded into the code by
                // multiplying by 9176 and adding, starting from 1009.
                int code = seed;
                code = code * factor + (X * resolution).GetFastHashCode ();
                code = code * factor + (Y * resolution).GetFastHashCode ();
                code = code * factor + (Z * resolution).GetFastHashCode ();
                code = code * factor + (P * resolution).GetFastHashCode ();
                code = code * factor + (Q * resolution).GetFastHashCode ();
                code = code * factor + (R * resolution).GetFastHashCode ();
                return code;
            }

            public bool Equals (PointNormal other)
            {
                // Keys match only when all six components agree within the EqualsWithTol
                // tolerance, and checking stops at the first mismatch.
                if (!X.EqualsWithTol (other.X))
                {
                    return false;
                }
                if (!Y.EqualsWithTol (other.Y))
                {
                    return false;
                }
                if (!Z.EqualsWithTol (other.Z))
                {
                    return false;
                }
                if (!P.EqualsWithTol (other.P))
                {
                    return false;
                }
                if (!Q.EqualsWithTol (other.Q))
                {
                    return false;
                }
                if (!R.EqualsWithTol (other.R))
                {
                    return false;
                }
                return true;
            }

            public readonly float X;
            public readonly float Y;
            public readonly float Z;
            public readonly float P;
            public readonly float Q;
            public readonly float R;
            private const int seed = 1009;
            private const int factor = 9176;
            private const float resolution = 1000;
        }
    }
}
