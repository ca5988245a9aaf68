/*
 * Writes the meshes of a scene as STL and throws NotSupportedException for every reading callback.
 * GetFacetNumber walks each solid's scene tree, collects every mesh with its frame into a list and
 * sums their triangles. The facet getters then treat those meshes as one run of facets and find
 * the mesh holding a given facet id. They carry its normal or vertex from the mesh frame to
 * absolute coordinates, then into the file's reference frame, and vertex positions are also scaled
 * to the write unit.
 */
using GalriVo.Base.Geometry;
using GalriVo.RW.Stl;
using GalriVo.Geometry.Scenes;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.Geometry.Meshes;
using System;
using System.Collections.Generic;

namespace GalriVo.RW.Geometry.Stl
{
	public sealed class ReadableMeshFStlMapper : IStlMapper
	{
		private static readonly UnitsConfiguration DefaultUnitsConfiguration = new UnitsConfiguration
		{
			Length = Base.Parameters.Units.Length.Mm
		};

		#region Private Fields

		private StlFileWriterOptions writeOptions = null;
		/// <summary>
		/// Set by SetWriteOptions and stays 1 until then; millimetres are assumed when no units are
		/// given.
		/// </summary>
		private float writeLengthFactor = 1f;

		/// <summary>
		/// Meshes paired with the frames that place them, in depth-first scene order; rebuilt by
		/// each GetFacetNumber call.
		/// </summary>
		private List<Tuple<IReadableMeshF, Frame>> meshes;

		#endregion

		#region Constructors

		public ReadableMeshFStlMapper() : base()
		{
		}

		#endregion

		#region Public methods

		public void SetWriteOptions(StlFileWriterOptions inOptions)
		{
			writeOptions = inOptions;
            var ucfg = writeOptions?.GetUnitsConfiguration() ?? DefaultUnitsConfiguration;
			writeLengthFactor = (float)(ucfg.LengthFactorToUnit());
		}

		public string GetSolidName(StlFile inStlFile)
		{
			// The whole output is written as one solid named after the file.
			return inStlFile.Name;
		}

		/// <summary>
		/// Must run before any facet getter, because it fills the meshes list those getters walk.
		/// Without writeOptions, hidden elements are written too.
		/// </summary>
		public int GetFacetNumber(StlFile inStlFile)
		{
			// Recup facette en 1er
			meshes = new List<Tuple<IReadableMeshF, Frame>>(20);
			bool onlyVisible = writeOptions != null && writeOptions.OnlyVisibleElements;
			int facetCount = 0;
			for (int i = 0; i < inStlFile.Solids.Count; i++)
			{
				ISceneObject child = inStlFile.Solids[i] as ISceneObject;
				// Counts only the meshes this solid added; if the list already holds 3 meshes,
				// counting starts at index 3.
				int firstMesh = meshes.Count;
				Deep(child, meshes, onlyVisible);
				for (int j = firstMesh; j < meshes.Count; j++)
				{
					// A mesh with 12 triangle indices adds 4 facets.
					facetCount += meshes[j].Item1.TriangleIndicesCount / 3;
				}
			}
			return facetCount;
		}

		/// <summary>
		/// Depth-first: a null or ghost object, or a hidden one when only visible elements are
		/// wanted, is skipped together with its whole subtree; otherwise its own meshes are listed
		/// before its children's.
		/// </summary>
		private static void Deep(ISceneObject sceneObject, List<Tuple<IReadableMeshF, Frame>> inMeshes, bool inOnlyVisibleElements)
		{
			if (sceneObject == null)
			{
				return;
			}
			if (sceneObject.IsGhost)
			{
				return;
			}
			if (inOnlyVisibleElements && !sceneObject.IsVisible)
			{
				return;
			}
			IReadableMeshFProvider provider = sceneObject as IReadableMeshFProvider;
			if (provider != null)
			{
				inMeshes.AddRange(provider.ReadableMeshes);
			}
			int n = sceneObject.ChildrenCount;
			if (n == 0)
			{
				return;
			}
			for (int i = 0; i < n; i++)
			{
				Deep(sceneObject.GetChild(i), inMeshes, inOnlyVisibleElements);
			}
		}

		public void GetFacetNormalCoordinates(StlFile inStlFile, int inFacetId, out float outX, out float outY, out float outZ)
		{
			// An id past the last facet leaves all three outputs at zero.
			outX = 0;
			outY = 0;
			outZ = 0;
			int triangleIdOfMesh = 0;
			for (int i = 0; i < meshes.Count; i++)
			{
				IReadableMeshF mesh = meshes[i].Item1;
				// Facet ids run through the meshes in list order; with meshes of 4 and 6
				// triangles, id 7 falls in the second mesh as its triangle 3.
				if (inFacetId < triangleIdOfMesh + mesh.TriangleIndicesCount / 3)
				{
					int triangleIndice;
					// The normal is read at the facet's first vertex index.
					mesh.GetTriangleIndice((inFacetId - triangleIdOfMesh) * 3, out triangleIndice);
					Frame frame = meshes[i].Item2;
					float x, y, z;
					mesh.GetNormal(triangleIndice, out x, out y, out z);
					VectorF v = new VectorF(x, y, z);
					// The normal passes through both frames but, unlike positions, is not scaled
					// by writeLengthFactor.
					v = frame.ToAbsolute(v);
					v = inStlFile.ReferenceFrame.ToRelative(v);
					outX = v.X;
					outY = v.Y;
					outZ = v.Z;
					return;
				}
				triangleIdOfMesh += mesh.TriangleIndicesCount / 3;
			}
		}

		public void GetFacetAttributeValue(StlFile inStlFile, int inFacetId, out ushort outAttributeValue)
		{
			outAttributeValue = 0;
		}

		public void GetVertexCoordinates(StlFile inStlFile, int inFacetId, int inVertexId, out float outX, out float outY, out float outZ)
		{
			outX = 0;
			outY = 0;
			outZ = 0;
			int triangleIdOfMesh = 0;
			for (int i = 0; i < meshes.Count; i++)
			{
				IReadableMeshF mesh = meshes[i].Item1;
				if (inFacetId < triangleIdOfMesh + mesh.TriangleIndicesCount / 3)
				{
					int triangleIndice;
					// The local index is triangle*3+inVertexId; triangle 3, vertex 1 reads
					// triangle index 10.
					mesh.GetTriangleIndice((inFacetId - triangleIdOfMesh) * 3 + inVertexId, out triangleIndice);
					Frame frame = meshes[i].Item2;
					float x, y, z;
					mesh.GetPosition(triangleIndice, out x, out y, out z);
					PointF pt = new PointF(x, y, z);
					pt = frame.ToAbsolute(pt);
					pt = inStlFile.ReferenceFrame.ToRelative(pt);
					// Scaling comes after the change of frame, so any offset between frames is
					// scaled as well.
					outX = pt.X * writeLengthFactor;
					outY = pt.Y * writeLengthFactor;
					outZ = pt.Z * writeLengthFactor;
					return;
				}
				triangleIdOfMesh += mesh.TriangleIndicesCount / 3;
			}
		}

		#endregion

		public void SetReadOptions(StlFileReaderOptions inOptions)
		{
			// Only writing is supported; each reading callback throws.
			throw new NotSupportedException();
		}

		public void SolidBegin(StlFile inStlFile, int inTrianglesNumber)
		{
			throw new NotSupportedException();
		}

		public void SetSolidName(StlFile inStlFile, string inName)
		{
			throw new NotSupportedException();
		}

		public void FacetBegin(StlFile inStlFile)
		{
			throw new NotSupportedException();
		}

		public void SetFacetNormalCoordinates(StlFile inStlFile, float inX, float inY, float inZ)
		{
			throw new NotSupportedException();
		}

		public void SetFacetAttributeValue(StlFile inStlFile, ushort inAttributeValue)
		{
			throw new NotSupportedException();
		}

		public void GenerateVertex(StlFile inStlFile)
		{
			throw new NotSupportedException();
		}

		public void SetVertexCoordinates(StlFile inStlFile, float inX, float inY, float inZ)
		{
			throw new NotSupportedException();
		}

		public void FacetEnd(StlFile inStlFile)
		{
			throw new NotSupportedException();
		}

		public void SolidEnd(StlFile inStlFile)
		{
			throw new NotSupportedException();
		}
	}
}
