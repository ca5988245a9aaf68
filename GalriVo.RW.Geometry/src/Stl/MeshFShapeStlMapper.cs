/*
 * Builds MeshFShape solids from STL reader callbacks and serves their triangles back to the STL
 * writer. While reading, SolidBegin creates the mesh and a vertex lookup. Each facet's normal and
 * three vertices then fill per-facet state, and vertices with matching position and normal are
 * shared through the lookup. FacetEnd appends the triangle with its winding set to Orientation,
 * and SolidEnd keeps only non-empty solids. Calls must come in the order SolidBegin, then per
 * facet FacetBegin, normal, three vertices and FacetEnd, then SolidEnd. Positions are scaled to
 * model units on read and back to file units on write.
 */
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters.Units;
using GalriVo.Geometry.Algos;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Shapes;
using GalriVo.RW.Stl;
using System;
using System.Collections.Generic;
using Meshes = GalriVo.Geometry.Meshes;

namespace GalriVo.RW.Geometry.Stl
{
	public sealed class MeshFShapeStlMapper : IStlMapper
	{
		/// <summary>
		/// Millimetres are assumed whenever no options, or no units configuration, are given.
		/// </summary>
		private static readonly UnitsConfiguration DefaultUnitsConfiguration = new UnitsConfiguration
		{
			Length = Base.Parameters.Units.Length.Mm
		};

		// Upper bound of the capacity reserved up front; the lists still grow as needed.
		private const int MaxInitialCapacity = 1 << 20;

		#region Private Fields

		private StlFileReaderOptions readOptions = null;
		/// <summary>
		/// Only set here, so vertex sharing through the points lookup is always on.
		/// </summary>
		private bool simplify = true;
		/// <summary>
		/// Multiplies raw file coordinates into model units; stays 1 until SetReadOptions runs.
		/// </summary>
		private float readLengthFactor = 1f;

		/// <summary>
		/// Mesh indices of the current facet's vertices, -1 while unset; filled in order by
		/// SetVertexCoordinates and consumed by SetOrientation.
		/// </summary>
		private int vertexId1 = -1;
		private int vertexId2 = -1;
		private int vertexId3 = -1;
		/// <summary>
		/// Current facet normal as read; stored with each new vertex and used as the frame's z axis
		/// unless it is near zero.
		/// </summary>
		private VectorF normal = VectorF.V0;

		/// <summary>
		/// Maps a raw file position plus normal to its index in Positions; it lives only between
		/// SolidBegin and SolidEnd, so indices never leak from one solid into the next.
		/// </summary>
		private Dictionary<PointNormal, int> points;

		private StlFileWriterOptions writeOptions = null;
		private float writeLengthFactor = 1f;

		#endregion

		#region Public Properties

		public FacetOrientation Orientation { get; set; }

		#endregion

		#region Constructors

		public MeshFShapeStlMapper() : base()
		{
			// Read triangles are given counter-clockwise winding unless the caller changes this
			// before reading.
			Orientation = FacetOrientation.CounterClockwise;
		}

		#endregion

		#region Public methods

		public void SetReadOptions(StlFileReaderOptions inOptions)
		{
			readOptions = inOptions;
			var ucfg = readOptions?.GetUnitsConfiguration() ?? DefaultUnitsConfiguration;
			readLengthFactor = (float)(ucfg.LengthFactorFromUnit());
		}

		public void SolidBegin(StlFile inStlFile, int inTrianglesNumber)
		{
			// Reserves three positions per announced triangle, capped at MaxInitialCapacity; a
			// zero or negative count reserves 600. For example, 1000 triangles reserve 3000
			// positions and 9000 index slots, and the long multiply keeps huge counts from
			// overflowing int.
			int nb = inTrianglesNumber <= 0 ? 200 * 3 : (int)Math.Min((long)inTrianglesNumber * 3, MaxInitialCapacity);
			var mesh = new Meshes.MeshF
			{
				Positions = new List<PointF>(nb),
				Normals = new List<VectorF>(nb),
				TriangleIndices = new List<int>(nb * 3)
			};
			inStlFile.Solid = new MeshFShape
			{
				Mesh = mesh
			};
			points = new Dictionary<PointNormal, int>();
		}

		public void SetSolidName(StlFile inStlFile, string inName)
		{
			((MeshFShape)inStlFile.Solid).UserName = inName;
		}

		public void FacetBegin(StlFile inStlFile)
		{
			// Clears the slots so the next three vertices fill them in order.
			vertexId1 = -1;
			vertexId2 = -1;
			vertexId3 = -1;
		}

		public void SetFacetNormalCoordinates(StlFile inStlFile, float inX, float inY, float inZ)
		{
			normal = new VectorF(inX, inY, inZ);
		}

		public void SetFacetAttributeValue(StlFile inStlFile, ushort inAttributeValue)
		{
			// nothing to do
		}

		public void GenerateVertex(StlFile inStlFile)
		{
			// nothing to do
		}

		public void SetVertexCoordinates(StlFile inStlFile, float inX, float inY, float inZ)
		{
			Meshes.MeshF mesh = ((MeshFShape)inStlFile.Solid).Mesh;

			int id = 0;
			bool pushPoint = true;
			if (simplify)
			{
				// The key uses unscaled file coordinates and the current facet normal, so the same
				// corner under a different normal gets its own vertex and keeps a sharp edge.
				var pn = new PointNormal(inX, inY, inZ, normal.X, normal.Y, normal.Z);
				if (points.TryGetValue(pn, out id))
				{
					pushPoint = false;
				}
				else
				{
					// Stores the index the point is about to receive, which is Positions.Count
					// before the Add below.
					points.Add(pn, mesh.Positions.Count);
				}
			}
			if (pushPoint)
			{
				id = mesh.Positions.Count;
				mesh.Positions.Add(new PointF(inX * readLengthFactor, inY * readLengthFactor, inZ * readLengthFactor));
				mesh.Normals.Add(normal);
			}

			// A fourth or later vertex in one facet changes no slot, since all three are already
			// filled.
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

		public void FacetEnd(StlFile inStlFile)
		{
			Meshes.MeshF mesh = ((MeshFShape)inStlFile.Solid).Mesh;
			// Needs all three vertex slots filled since FacetBegin, because SetOrientation indexes
			// Positions with them.
			SetOrientation(mesh, Orientation);
		}

		public void SolidEnd(StlFile inStlFile)
		{
			var shape = (MeshFShape)inStlFile.Solid;
			// A solid with no vertices is cleared from Solid instead of being added to Solids.
			if (shape.Mesh.Positions.Count == 0)
			{
				inStlFile.Solid = null;
			}
			else
			{
				inStlFile.Solids.Add(shape);
			}
			// Dropping the lookup means vertices can only be added again after another SolidBegin.
			points = null;
		}

		public void SetWriteOptions(StlFileWriterOptions inOptions)
		{
			writeOptions = inOptions;
            var ucfg = writeOptions?.GetUnitsConfiguration() ?? DefaultUnitsConfiguration;
			writeLengthFactor = (float)(ucfg.LengthFactorToUnit());
		}

		public string GetSolidName(StlFile inStlFile)
		{
			return ((MeshFShape)inStlFile.Solid).UserName;
		}

		public int GetFacetNumber(StlFile inStlFile)
		{
			Meshes.MeshF mesh = ((MeshFShape)inStlFile.Solid).Mesh;
			// Each facet occupies three consecutive triangle indices.
			return mesh.TriangleIndicesCount / 3;
		}

		public void GetFacetNormalCoordinates(StlFile inStlFile, int inFacetId, out float outX, out float outY, out float outZ)
		{
			Meshes.MeshF mesh = ((MeshFShape)inStlFile.Solid).Mesh;
			// Takes the normal stored at the facet's first vertex, which for meshes built by this
			// reader matches the facet normal read, within the lookup's tolerance.
			mesh.GetNormal(mesh.TriangleIndices[inFacetId * 3], out outX, out outY, out outZ);
		}

		public void GetFacetAttributeValue(StlFile inStlFile, int inFacetId, out ushort outAttributeValue)
		{
			// Attribute values are not kept on read, so 0 is always written.
			outAttributeValue = 0;
		}

		public void GetVertexCoordinates(StlFile inStlFile, int inFacetId, int inVertexId, out float outX, out float outY, out float outZ)
		{
			Meshes.MeshF mesh = ((MeshFShape)inStlFile.Solid).Mesh;
			// Vertex inVertexId (0 to 2) of facet inFacetId is at index inFacetId*3+inVertexId;
			// facet 4, vertex 2 reads index 14.
			mesh.GetPosition(mesh.TriangleIndices[inFacetId * 3 + inVertexId], out outX, out outY, out outZ);
			// Only positions are scaled on the way out; normals are returned as stored.
			outX *= writeLengthFactor;
			outY *= writeLengthFactor;
			outZ *= writeLengthFactor;
		}

		#endregion

		#region Private Methods

		private void SetOrientation(Meshes.MeshF inMesh, FacetOrientation inOrientation)
		{
			PointF pt1 = inMesh.Positions[vertexId1];
			PointF pt2 = inMesh.Positions[vertexId2];
			PointF pt3 = inMesh.Positions[vertexId3];
			VectorF v12 = pt1 | pt2;
			// If any edge has a squared length below 1e-18, the method returns before adding
			// indices, so the facet is left out of the mesh while its vertices stay in Positions.
			if (v12.SqrNorm < 1e-18)
			{
				return;
			}
			VectorF v13 = pt1 | pt3;
			if (v13.SqrNorm < 1e-18)
			{
				return;
			}
			VectorF v23 = pt2 | pt3;
			if (v23.SqrNorm < 1e-18)
			{
				return;
			}

			// Builds a frame in the facet plane: x along edge 1-2, z as the facet normal read from
			// the file (or the triangle's own normal when that is zero), y perpendicular to both,
			// so the facet can be projected to 2D with pt1 at the origin.
			VectorF x = v12;
			VectorF z = normal.SqrNorm < 1e-18 ? x ^ v13 : normal;
			VectorF y = z ^ x;

			// Because v equals x and y is perpendicular to x, d12 comes out as (squared edge
			// length, 0); an edge 1-2 of length 2 gives (4, 0).
			VectorF v = pt1 | pt2;
			float xx = v * x;
			float xy = v * y;
			float xz = v * z;
			var d12 = new PointF2D(xx, xy);

			v = pt1 | pt3;
			xx = v * x;
			xy = v * y;
			xz = v * z;
			var d13 = new PointF2D(xx, xy);

			// When the projected winding is inOrientation the file order is kept; otherwise
			// vertices 2 and 3 are swapped.
			if (PartitionModel.GetOrientation(PointF2D.P0, d12, d13) == inOrientation)
			{
				inMesh.TriangleIndices.Add(vertexId1);
				inMesh.TriangleIndices.Add(vertexId2);
				inMesh.TriangleIndices.Add(vertexId3);
			}
			else
			{
				// Swapping the last two indices reverses the winding while keeping vertex 1 first.
				inMesh.TriangleIndices.Add(vertexId1);
				inMesh.TriangleIndices.Add(vertexId3);
				inMesh.TriangleIndices.Add(vertexId2);
			}
		}

		#endregion

		/// <summary>
		/// Lookup key for vertex sharing: three position components and three normal components,
		/// compared with a tolerance.
		/// </summary>
		internal sealed class PointNormal : IEquatable<PointNormal>
		{
			private const int seed = 1009;
			private const int factor = 9176;

			public readonly float X;
			public readonly float Y;
			public readonly float Z;
			public readonly float P;
			public readonly float Q;
			public readonly float R;

			const float resolution = 1e3f;

			public PointNormal(float inX, float inY, float inZ, float inP, float inQ, float inR)
			{
				X = inX;
				Y = inY;
				Z = inZ;
				P = inP;
				Q = inQ;
				R = inR;
			}

			public override bool Equals(object obj)
			{
				if (!(obj is PointNormal other))
					return false;
				return Equals(other);
			}

			public override int GetHashCode()
			{
				int hash = seed;
				// Each component is multiplied by resolution before hashing, so X = 1.5
				// contributes the fast hash of 1500, folded in as hash*9176 plus part, starting
				// from 1009.
				hash = hash * factor + (X * resolution).GetFastHashCode();
				hash = hash * factor + (Y * resolution).GetFastHashCode();
				hash = hash * factor + (Z * resolution).GetFastHashCode();
				hash = hash * factor + (P * resolution).GetFastHashCode();
				hash = hash * factor + (Q * resolution).GetFastHashCode();
				hash = hash * factor + (R * resolution).GetFastHashCode();

				return hash;
			}

			/// <summary>
			/// Equal only when all six components pass EqualsWithTol; other must not be null, since
			/// its fields are read directly.
			/// </summary>
			public bool Equals(PointNormal other)
			{
				if (!X.EqualsWithTol(other.X))
					return false;
				if (!Y.EqualsWithTol(other.Y))
					return false;
				if (!Z.EqualsWithTol(other.Z))
					return false;
				if (!P.EqualsWithTol(other.P))
					return false;
				if (!Q.EqualsWithTol(other.Q))
					return false;
				if (!R.EqualsWithTol(other.R))
					return false;
				return true;
			}
		}
	}
}
