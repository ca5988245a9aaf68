/*
 * Builds a HybridShape mesh from the callbacks of an STL reader, and hands the same shape back to
 * an STL writer one facet at a time. On reading, SolidBegin creates the mesh and a vertex lookup
 * table. Each facet then passes through FacetBegin, SetFacetNormalCoordinates, the
 * SetVertexCoordinates calls and FacetEnd. SolidEnd either discards an empty solid or registers it
 * and optionally rebuilds faces. Vertices that share position and facet normal are merged through
 * the PointNormal table, and FacetEnd may swap the winding so that it agrees with the read normal.
 * On writing, facets are read back by index from the triangle index list, with coordinates scaled
 * to the output unit.
 */
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters.Units;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Shapes;
using GalriVo.RW.Stl;
using System;
using System.Collections.Generic;

namespace GalriVo.RW.Geometry.Stl
{
    /// <summary>Stl to facet file mapper for recreating Hybrid shapes</summary>
    public sealed class HybridShapeStlMapper : IStlMapper
    {
        /// <summary>
        /// The vertex slots start at -1 to mark them empty for SetVertexCoordinates. The zero
        /// normal makes Reverse fall back to the Orientation setting until a facet normal has been
        /// read.
        /// </summary>
        public HybridShapeStlMapper ()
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
            // Without options, lengths are read as meters. The resulting factor multiplies every
            // incoming coordinate in SetVertexCoordinates.
            UnitsConfiguration unitsConfiguration = readOptions != null ? readOptions.GetUnitsConfiguration () : DefaultUnitsConfiguration;
            readLengthFactor = (float)unitsConfiguration.LengthFactorFromUnit ();
        }

        public void SolidBegin (StlFile inStlFile, int inTrianglesNumber)
        {
            // Reserves three positions per triangle. The long arithmetic keeps a very large count
            // from overflowing before the cap of 1 << 20 (1,048,576) applies. For example, 1,000
            // triangles give room for 3,000 positions and normals and 9,000 index entries. A count
            // of 0 or less falls back to 600.
            int initialCapacity = inTrianglesNumber > 0 ? (int)Math.Min ((long)inTrianglesNumber * 3, MaximumInitialCapacity) : 600;

            MeshF currentMesh = new MeshF ();
            currentMesh.SetPositionsRaw (new List<PointF> (initialCapacity));
            currentMesh.SetNormalsRaw (new List<VectorF> (initialCapacity));
            currentMesh.SetTriangleIndicesRaw (new List<int> (initialCapacity * 3));
            // The new shape becomes the file's current Solid, which every later read callback
            // casts back to HybridShape.
            HybridShape hybridShape = new HybridShape ();
            hybridShape.SetMeshRaw (currentMesh);
            inStlFile.Solid = hybridShape;
            // A fresh table per solid means vertices are only merged within one solid. SolidEnd
            // drops the table, so vertex calls need SolidBegin to have run first.
            points = new Dictionary<PointNormal, int> ();
        }

        public void SetSolidName (StlFile inStlFile, string inName)
        {
            ((HybridShape)inStlFile.Solid).SetUserNameRaw (inName);
        }

        public void FacetBegin (StlFile inStlFile)
        {
            // Clearing the slots lets the next three SetVertexCoordinates calls fill them in
            // order.
            vertexId1 = -1;
            vertexId2 = -1;
            vertexId3 = -1;
        }

        public void SetFacetNormalCoordinates (StlFile inStlFile, float inX, float inY, float inZ)
        {
            // The normal is kept until the next facet normal arrives. It serves as part of the
            // merge key, as the stored normal of every vertex added for this facet, and as the
            // reference Reverse compares against in FacetEnd.
            normal = new VectorF (inX, inY, inZ);
        }

        /// <summary>
        /// The facet attribute is ignored on read, and GetFacetAttributeValue always writes 0 back.
        /// </summary>
        public void SetFacetAttributeValue (StlFile inStlFile, ushort inAttributeValue)
        {
        }

        public void GenerateVertex (StlFile inStlFile)
        {
        }

        public void SetVertexCoordinates (StlFile inStlFile, float inX, float inY, float inZ)
        {
            MeshF mesh = ((HybridShape)inStlFile.Solid).Mesh;
            int id = 0;
            bool add = true;
            if (simplify)
            {
                // The key uses the raw file coordinates, before unit scaling, plus the facet
                // normal. A corner shared by facets with different normals therefore stays as
                // separate vertices, while a corner repeated with the same normal is reused.
                PointNormal point = new PointNormal (inX, inY, inZ, normal.X, normal.Y, normal.Z);
                if (points.TryGetValue (point, out id))
                {
                    add = false;
                }
                else
                {
                    // The recorded value is the index the position is about to receive in the add
                    // branch below.
                    points.Add (point, mesh.Positions.Count);
                }
            }
            if (add)
            {
                id = mesh.Positions.Count;
                // Positions are stored scaled into internal units, while the normal is stored as
                // read.
                mesh.Positions.Add (new PointF (inX * readLengthFactor, inY * readLengthFactor, inZ * readLengthFactor));
                mesh.Normals.Add (normal);
            }
            // The index fills the first empty slot. A fourth vertex in one facet finds all slots
            // filled and is left out of the triangle.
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
            MeshF mesh = ((HybridShape)inStlFile.Solid).Mesh;
            // Reverse returns true when the winding must be swapped. Writing the indices as 1, 3,
            // 2 instead of 1, 2, 3 turns the triangle to face the other way.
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
            HybridShape hybridShape = ((HybridShape)inStlFile.Solid);
            // A solid with no vertices is dropped: Solid is cleared and nothing is added to
            // Solids.
            if (hybridShape.Mesh.Positions.Count == 0)
            {
                inStlFile.Solid = null;
            }
            else
            {
                inStlFile.Solids.Add (hybridShape);
                if (readOptions != null && readOptions.RecreateFaces)
                {
                    // Faces are recreated only when the read options ask for it, and the colour
                    // flag comes from the same options.
                    hybridShape.FindFaces (10, 1.25e-08f, readOptions.ColorFaces);
                }
            }
            // Releases the lookup table; the next solid gets its own table in SolidBegin.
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
            // Converts internal lengths to the output unit, which is meters when no options are
            // given. GetVertexCoordinates multiplies by this factor.
            writeLengthFactor = (float)unitsConfiguration.LengthFactorToUnit ();
        }

        public string GetSolidName (StlFile inStlFile)
        {
            HybridShape data = (HybridShape)inStlFile.Solid;
            return data.UserName;
        }

        public int GetFacetNumber (StlFile inStlFile)
        {
            HybridShape data = (HybridShape)inStlFile.Solid;
            // Each facet takes three consecutive index entries, so a mesh with 30 indices writes
            // 10 facets.
            return data.Mesh.TriangleIndicesCount / 3;
        }

        public void GetFacetNormalCoordinates (StlFile inStlFile, int inFacetId, out float outX, out float outY, out float outZ)
        {
            HybridShape data = (HybridShape)inStlFile.Solid;
            // The facet normal written is the stored normal of the facet's first vertex, found at
            // index inFacetId * 3.
            data.Mesh.GetNormal (data.Mesh.TriangleIndices [inFacetId * 3], out outX, out outY, out outZ);
        }

        public void GetFacetAttributeValue (StlFile inStlFile, int inFacetId, out ushort outAttributeValue)
        {
            // Every facet is written with attribute 0.
            outAttributeValue = 0;
        }

        public void GetVertexCoordinates (StlFile inStlFile, int inFacetId, int inVertexId, out float outX, out float outY, out float outZ)
        {
            HybridShape data = (HybridShape)inStlFile.Solid;
            // Vertex inVertexId (0 to 2) of facet inFacetId sits at index inFacetId * 3 +
            // inVertexId; for example, facet 2, vertex 1 is entry 7.
            data.Mesh.GetPosition (data.Mesh.TriangleIndices [inFacetId * 3 + inVertexId], out float x, out float y, out float z);
            outX = x * writeLengthFactor;
            outY = y * writeLengthFactor;
            outZ = z * writeLengthFactor;
        }

        /// <summary>
        /// Decides whether FacetEnd must swap the winding, using the three vertex slots and the
        /// last normal read. When the orientation cannot be judged, it returns the plain
        /// Orientation choice: false for Direct, true for Indirect. That happens with no normal,
        /// with an edge from the first vertex whose squared length is below 1e-18, or with a null
        /// cross product. Otherwise the triangle's own normal is compared with the read normal, and
        /// the choice is inverted when IsParallelTo rejects the pair with tolerance 0.1. For
        /// example, Direct with a mismatch returns true.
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
                        // the three points give no plane direction.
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
        /// Meter is the unit assumed whenever read or write options are null.
        /// </summary>
        private static readonly UnitsConfiguration DefaultUnitsConfiguration = new UnitsConfiguration ()
        {
            Length = Length.Meter
        };
        /// <summary>
        /// Caps preallocation at 1,048,576 positions, so a large triangle count in the file header
        /// cannot force a huge up-front allocation.
        /// </summary>
        private const int MaximumInitialCapacity = 1 << 20;
        private StlFileReaderOptions readOptions;
        /// <summary>
        /// This flag is set true in the constructor and never changed in this class, so vertices
        /// are always merged through points.
        /// </summary>
        private bool simplify;
        private float readLengthFactor;
        /// <summary>
        /// These are the mesh indices of the current facet's vertices; -1 marks a slot not yet
        /// filled.
        /// </summary>
        private int vertexId1;
        private int vertexId2;
        private int vertexId3;
        private VectorF normal;
        /// <summary>
        /// Maps position-plus-normal keys to mesh vertex indices. The table exists only between
        /// SolidBegin and SolidEnd.
        /// </summary>
        private Dictionary<PointNormal, int> points;
        private StlFileWriterOptions writeOptions;
        private float writeLengthFactor;

        // Hash table
        ///<summary>Point normal to simplify internal data and recreate holes without duplicated vertex and allow side smoothing</summary>
        internal sealed class PointNormal : System.IEquatable<PointNormal>
        {
            /// <summary>
            /// X, Y and Z hold the raw vertex coordinates, and P, Q and R hold the facet normal
            /// components, as passed in by SetVertexCoordinates.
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
                // Each of the six components is multiplied by 1000, hashed, and folded into the
                // running code by multiplying by 9176 and adding, starting from 1009.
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
                // Two keys match only when all six components are equal within the EqualsWithTol
                // tolerance. Checking stops at the first component that differs.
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
