/*
 * Turns the faces of a boundary-represented shape into triangle meshes and sends them to a
 * rendering writer. A subclass meshes each face in CreateMeshOnFace: it maps loops into UV or 2D
 * space, triangulates them with Poly2Tri, TriangleNet or the Delaunay2D fallback, and converts the
 * result with ToTriangulation. It then stores the triangles in per-face position and index buffers
 * through AddFacetsToMesh. GenerateMesh allocates those buffers and meshes the faces, either
 * sequentially or in parallel partitions. It then packs the faces into MeshInfo ranges limited by
 * the writer's PositionsMax and calls one WriteVertexes method chosen by vertex layout. Every
 * writer, WriteTriangleIndices and WriteEdges read the same per-face buffers, so vertex order and
 * index numbering must agree between them.
 */
using GalriVo.Base.Geometry;
using GalriVo.Core.Logs;
using GalriVo.Geometry.Algos;
using GalriVo.Geometry.Algos.Triangulation;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Edges;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Loops;
using GalriVo.Geometry.Meshes.Writers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;
using GalriVo.Geometry.Surfaces;
using Poly2Tri;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using GalriVo.Base.Comparers;
using GalriVo.Base.Extensions;
using GalriVo.Core.Types;
using GalriVo.Geometry.Algos.TriangleNet.Geometry;
using GalriVo.Geometry.Algos.TriangleNet.Meshing;
using GalriVo.Geometry.Meshes.Browsers;
using Polygon = GalriVo.Geometry.Algos.TriangleNet.Geometry.Polygon;
using Point = GalriVo.Base.Geometry.Point;
using Contour = GalriVo.Geometry.Algos.Triangulation.Contour;

namespace GalriVo.Geometry.Meshes.Makers
{
	/// <summary>
	/// BaseBrepMeshMaker is designed to compute shape for brep entity's.
	/// Some specific process for shape entity (<see cref="GalriVo.Geometry.Shapes.WithFacesShape"/>) are processed in this class
	/// (<see cref="T:GalriVo.Geometry.Meshes.Makers.WithFacesShapeMeshMaker`1"/>).
	/// </summary>
	/// <typeparam name="TFacesContainer">
	/// Type of entity containing Faces (<see cref="GalriVo.Geometry.Faces.IFacesContainer"/>).
	/// (GalriVo.Geometry.Shapes.BRep, GalriVo.Geometry.Shapes.Prism, GalriVo.Geometry.Shapes.Face).
	/// </typeparam>
	public abstract class BaseBrepMeshMaker<TFacesContainer> : WithFacesShapeMeshMaker<TFacesContainer>
		where TFacesContainer : class, IFacesContainer
	{
		/// <summary>
		/// Merge tolerance, in UV units, for neighbouring Poly2Tri polygon points. The helpers
		/// below compare against its square instead.
		/// </summary>
		public const double Poly2TriDistance = 0.00001;

		/// <summary>
		/// Written as a product so it stays the exact square of Poly2TriDistance; both constants
		/// must be changed together.
		/// </summary>
		public const double Poly2TriDistance2 = 0.00001 * 0.00001;

		/// <summary>
		/// Real length that counts as one texture repeat in the FaceUV coefficients. With 1, a face
		/// whose U direction is 10 units long gets U running from 0 to 10.
		/// </summary>
		private const double UnitarySpanRealLength = 1;

		/// <summary>
		/// One list per face, indexed by face id. A point's position in its list is the face-local
		/// vertex index stored in triangleIndicesByFace. GenerateMesh replaces the whole structure
		/// on every call.
		/// </summary>
		private List<List<MeshMakerPoint>> positionsByFace;

		/// <summary>
		/// Flat triples of face-local indices into positionsByFace, three entries per triangle,
		/// indexed by the same face ids.
		/// </summary>
		private List<List<int>> triangleIndicesByFace;

		/// <summary>
		/// Copied from the parameters in the constructor. Together they choose the vertex layout in
		/// GenerateMesh and decide how each UV channel of a vertex is filled.
		/// </summary>
		private readonly MainTextureCoordinatesMapType uv0MapType;
		private readonly NormalMapTextureCoordinatesMapType uv2MapType;
		private readonly AdditionalTextureCoordinatesMapType uv3MapType;

		/// <summary>
		/// Defaults to true, so normals are written unless a caller switches them off through
		/// FillNormals.
		/// </summary>
		private bool fillNormals = true;

		/// <summary>
		/// Subclasses mesh one face here and store the result under inFaceId through
		/// AddFacetsToMesh. GenerateMesh may call this from several threads at once for different
		/// faces, and inBrepSimplifier is null when hole removal is off.
		/// </summary>
		protected abstract void CreateMeshOnFace(IFace inFace, int inFaceId, IBrepSimplifier inBrepSimplifier);

		protected void Log(string inMessage,LogType inType)
		{
			// The title includes the owner's user name when an owner is set, so messages from
			// several shapes can be told apart.
			string tStr = (Owner!=null ? "BrepMeshMaker '"+Owner.UserName+"'" : "BrepMeshMaker");
			Log(tStr, inMessage, inType);
		}

		protected void Log(string inTitle, string inMessage, LogType inType)
		{
			LogHelper.Log(inTitle, inMessage, inType, Owner);
		}

		protected void Exception(string inTitle, global::System.Exception inException)
		{
			// ToString is logged, so the message carries the stack trace and any inner exceptions,
			// always at Error level.
			LogHelper.Log(inTitle, inException.ToString(), LogType.Error, Owner);
		}

		internal static Contour ToUVSpace(PolylineCurve inPolyline, IUVSpaceTransformer inTransform, bool inInnerLoop, int inLoopId)
		{
			// Each polyline point is turned into surface parameters. The loop below assumes both
			// arrays are as long as the polyline.
			inTransform.GetParameters(inPolyline, out double[] tUList, out double[] tVList);
			List<Algos.Triangulation.Point> tPolyline = new List<Algos.Triangulation.Point>(inPolyline.Count);
			for (int i = 0; i < inPolyline.Count; i++)
			{
				// Each point carries inLoopId, so Delaunay2D can tell which loop it came from. No
				// merging or cleaning is done here, unlike ToUVSpacePoly2Tri.
				tPolyline.Add(new Algos.Triangulation.Point(tUList[i], tVList[i], inLoopId));
			}
			// inInnerLoop marks the contour as a hole for the triangulator.
			return new Contour(tPolyline, inInnerLoop);
		}

		/// <summary>
		/// inMarker is post-incremented, so each contour that is built gets the next boundary
		/// marker.
		/// </summary>
		internal static Algos.TriangleNet.Geometry.Contour ToUVSpace(PolylineCurve inPolyline, IUVSpaceTransformer inTransform, ref int inMarker)
		{
			inTransform.GetParameters(inPolyline, out double[] tUList, out double[] tVList);
			List<Vertex> tPolyline = new List<Vertex>(inPolyline.Count);
			for (int i = 0; i < inPolyline.Count; i++)
			{
				// These vertices carry no loop id; the loop is identified only by the contour
				// marker given below.
				tPolyline.Add(new Vertex(tUList[i], tVList[i]));
			}
			return new Algos.TriangleNet.Geometry.Contour(tPolyline, inMarker++);
		}

		/// <summary>
		/// These options are shared by every static Triangulate call that uses TriangleNet.
		/// </summary>
		private static ConstraintOptions options = new ConstraintOptions
		{
			ConformingDelaunay = false, //It is important to set ConformingDelaunay to false  to avoid Steiner point errors
			SegmentSplitting = 2, // Splitting boundary segments isn't recommended in general, except for when incorporating Steiner points on edges is desirable. In either case, the maximum depth of segment splitting is limited by SegmentSplitting
		};

		/// <summary>
		/// The squared distance is compared with Poly2TriDistance2, which avoids a square root. A
		/// tolerance of 1e-5 becomes 1e-10.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		internal static bool CoincidesWith(PolygonPoint inPoint1, PolygonPoint inPoint2)
		{
			double tDx = inPoint1.X - inPoint2.X;
			double tDy = inPoint1.Y - inPoint2.Y;
			// The test is strict, so two points exactly 1e-5 apart count as distinct.
			return tDx * tDx + tDy * tDy < Poly2TriDistance2;
		}

		/// <summary>
		/// Builds a Poly2Tri polygon in UV space. Consecutive points closer than Poly2TriDistance
		/// are merged, and a closing point equal to the first is dropped. The result is null if
		/// fewer than 3 distinct points remain. outBox receives the UV bounds of the kept points.
		/// </summary>
		internal static Poly2Tri.Polygon ToUVSpacePoly2Tri(PolylineCurve inPolyline, IUVSpaceTransformer inTransform, out Range2D outBox)
		{
			// Set before any early return, so a null result always comes with Range2D.Empty.
			outBox = Range2D.Empty;
			inTransform.GetParameters(inPolyline, out double[] tUList, out double[] tVList);
			// This checks the raw parameter count before merging. The later count check catches
			// lists that fall below 3 after merging.
			if (tUList.Length < 3)
			{
				return null;
			}
			List<TriangulationPoint> pointList = new List<TriangulationPoint>(inPolyline.Count);
			PolygonPoint tPrevious = null;
			for (int i = 0; i < inPolyline.Count; i++)
			{
				PolygonPoint tPoint = new PolygonPoint(tUList[i], tVList[i]);
				// The new point is compared with the last kept point, not the raw previous one. A
				// slow drift of steps under 1e-5 therefore collapses into one point until the
				// distance from the kept point reaches the tolerance.
				if (tPrevious != null && CoincidesWith(tPoint, tPrevious))
				{
					continue;
				}
				pointList.Add(tPoint);
				tPrevious = tPoint;
				// This uses the index i, not the count of kept points. A skipped first point
				// cannot occur, because tPrevious is null at i == 0.
				if (i == 0)
				{
					outBox = new Range2D(tPoint.X, tPoint.X, tPoint.Y, tPoint.Y);
				}
				else
				{
					outBox.Extend(tPoint.X, tPoint.Y);
				}
			}
			// The last two points are compared again after the loop, then last against first, so a
			// polyline that repeats its start does not give a zero-length closing edge.
			if (pointList.Count > 2 && pointList[pointList.Count - 2].CoincidesWith(pointList[pointList.Count - 1]))
			{
				pointList.RemoveAt(pointList.Count - 1);
			}
			if (pointList.Count > 2 && pointList[0].CoincidesWith(pointList[pointList.Count - 1]))
			{
				pointList.RemoveAt(pointList.Count - 1);
			}
			if (pointList.Count < 3)
			{
				return null;
			}
			// The polygon holds only the outer boundary here. Holes and Steiner points are
			// attached later by the Triangulate overloads.
			return new Poly2Tri.Polygon(pointList);
		}

		/// <summary>
		/// Outer and inner loops are transformed in a single call, so ioUniqueId runs across both.
		/// The result is split back by the outer count: the first inOuterLoops.Count entries are
		/// outer loops.
		/// </summary>
		internal static void To2DSpace(I2DSpaceTransformer inTransform, List<PolylineCurve> inOuterLoops, List<PolylineCurve> inInnerLoops, ref int ioUniqueId, out List<MeshMakerPointList> outOuterCurves2D, out List<MeshMakerPointList> outInnerCurves2D)
		{
			// Sized for both loop lists so AddRange never has to grow the list.
			List<PolylineCurve> tLoops = new List<PolylineCurve>(inInnerLoops != null ? (inInnerLoops.Count + inOuterLoops.Count) : inOuterLoops.Count);
			tLoops.AddRange(inOuterLoops);
			if (inInnerLoops != null)
			{
				tLoops.AddRange(inInnerLoops);
			}
			// ioUniqueId is passed by reference, so the ids the transformer gives the 2D points
			// continue from the caller's counter.
			List<MeshMakerPointList> tList = inTransform.To2DSpace(tLoops, ref ioUniqueId);
			outOuterCurves2D = new List<MeshMakerPointList>(inOuterLoops.Count);
			outInnerCurves2D = new List<MeshMakerPointList>(inInnerLoops != null ? inInnerLoops.Count : 0);
			for (int i = 0; i < inOuterLoops.Count; i++)
			{
				outOuterCurves2D.Add(tList[i]);
			}
			// This assumes the transformer returns one list per input loop, in input order. Every
			// entry past the outer count is treated as an inner loop.
			for (int i = inOuterLoops.Count; i < tList.Count; i++)
			{
				outInnerCurves2D.Add(tList[i]);
			}
		}

		/// <summary>
		/// Appends a triangulation to a face's buffers. Vertex ids are remapped to indices local to
		/// the face, so a face may receive several triangulations. Duplicate vertex ids would throw
		/// in Dictionary.Add.
		/// </summary>
		internal void AddFacetsToMesh(int inFaceId, MeshMakerTriangulation inTriangles)
		{
			// Only the lists for inFaceId are touched, which lets faces meshed in parallel share
			// the outer per-face lists.
			var tPointList = this.positionsByFace[inFaceId];
			// Capacity is raised once by the incoming counts, so a face that receives several
			// triangulations does not reallocate while appending.
			tPointList.Capacity += inTriangles.VertexList.Count;
			var tIndicesList = this.triangleIndicesByFace[inFaceId];
			tIndicesList.Capacity += inTriangles.FacetList.Count * 3;
			Dictionary<int, int> tDictionary = new Dictionary<int, int>(inTriangles.VertexList.Count);
			foreach (var tMeshMakerPoint in inTriangles.VertexList)
			{
				// A point's local index is the current list length. For example, if the face
				// already holds 6 points, the first vertex of this triangulation becomes index 6,
				// and its facets are remapped to match.
				tDictionary.Add(tMeshMakerPoint.Id, tPointList.Count);
				tPointList.Add(tMeshMakerPoint);
			}
			// Every facet id must belong to this triangulation's own VertexList; any other id
			// throws KeyNotFoundException.
			foreach (var tFacet in inTriangles.FacetList)
			{
				tIndicesList.Add(tDictionary[tFacet.Vertex1Id]);
				tIndicesList.Add(tDictionary[tFacet.Vertex2Id]);
				tIndicesList.Add(tDictionary[tFacet.Vertex3Id]);
			}
		}

		/// <summary>
		/// Converts Poly2Tri triangles into a MeshMakerTriangulation. Point keys use reference
		/// identity, so two points at equal coordinates stay distinct. Degenerate triangles
		/// (orientation Unknown) are dropped, and the others are rewound to inOrientation.
		/// </summary>
		internal static bool ToTriangulation(IList<Poly2Tri.DelaunayTriangle> inTriangles, FacetOrientation inOrientation, IUVSpaceTransformer inTransform, ref int ioUniqueId, out MeshMakerTriangulation outTriangulation)
		{
			outTriangulation = null;
			if (inTriangles == null || inTriangles.Count == 0)
			{
				return false;
			}
			outTriangulation = new MeshMakerTriangulation();
			// Keys use reference identity because Poly2Tri shares point objects between
			// neighbouring triangles, and each shared object must become one vertex.
			Dictionary<TriangulationPoint, int> tDico = new Dictionary<TriangulationPoint, int>(new ReferenceEqualityComparer<TriangulationPoint>());
			for (int j = 0; j < inTriangles.Count; j++)
			{
				Poly2Tri.DelaunayTriangle tTriangle = inTriangles[j];
				Poly2Tri.TriangulationPoint tP0 = tTriangle.Points._0;
				Poly2Tri.TriangulationPoint tP1 = tTriangle.Points._1;
				Poly2Tri.TriangulationPoint tP2 = tTriangle.Points._2;
				double tX = tP0.X;
				double tY = tP0.Y;
				// The 3D point is evaluated for every corner, but only a corner seen for the first
				// time uses it.
				Point tPoint3D = inTransform.GetPoint(tX, tY);
				int tId0;
				if (!tDico.TryGetValue(tP0, out tId0))
				{
					// Each new corner takes the next value of the shared counter, so ids stay
					// unique across all triangulations that use the same ioUniqueId.
					tId0 = ioUniqueId;
					tDico.Add(tP0, tId0);
					// The 2D position and the U,V fields both receive the same UV coordinates,
					// because the Poly2Tri polygon was built in UV space.
					outTriangulation.VertexList.Add(new MeshMakerPoint(ioUniqueId++, new Point2D(tX, tY), tPoint3D, tX, tY));
				}
				tX = tP1.X;
				tY = tP1.Y;
				tPoint3D = inTransform.GetPoint(tX, tY);
				int tId1;
				if (!tDico.TryGetValue(tP1, out tId1))
				{
					tId1 = ioUniqueId;
					tDico.Add(tP1, tId1);
					outTriangulation.VertexList.Add(new MeshMakerPoint(ioUniqueId++, new Point2D(tX, tY), tPoint3D, tX, tY));
				}
				tX = tP2.X;
				tY = tP2.Y;
				tPoint3D = inTransform.GetPoint(tX, tY);
				int tId2;
				if (!tDico.TryGetValue(tP2, out tId2))
				{
					tId2 = ioUniqueId;
					tDico.Add(tP2, tId2);
					outTriangulation.VertexList.Add(new MeshMakerPoint(ioUniqueId++, new Point2D(tX, tY), tPoint3D, tX, tY));
				}
				// Orientation is measured in UV space. A kept facet either keeps its corner order
				// or has its last two corners swapped, so every stored facet has inOrientation
				// there.
				FacetOrientation tFacetOrientation = MeshMakerTriangulation.GetOrientation(tP0.X, tP0.Y, tP1.X, tP1.Y, tP2.X, tP2.Y);
				if (tFacetOrientation != FacetOrientation.Unknown)
				{
					if (tFacetOrientation == inOrientation)
					{
						outTriangulation.FacetList.Add(new MeshMakerFacet(tId0, tId1, tId2));
					}
					else
					{
						outTriangulation.FacetList.Add(new MeshMakerFacet(tId0, tId2, tId1));
					}
				}
			}
			// True is returned even when every triangle was degenerate and FacetList is empty; the
			// vertices are still added.
			return true;
		}

		/// <summary>
		/// Each input vertex gets one new id from ioUniqueId, in list order. Triangle corners index
		/// inVertices directly.
		/// </summary>
		internal static bool ToTriangulation(IList<IntegerTriangle> inTriangles, List<Algos.Triangulation.Point> inVertices, FacetOrientation inOrientation, IUVSpaceTransformer inTransform, ref int ioUniqueId, out MeshMakerTriangulation outTriangulation)
		{
			outTriangulation = null;
			if (inTriangles == null || inTriangles.Count == 0)
			{
				return false;
			}
			outTriangulation = new MeshMakerTriangulation();
			// Keys are positions in inVertices, so each triangle's A, B and C must be valid
			// positions in that list.
			Dictionary<int, int> tDico = new Dictionary<int, int>(inVertices.Count);
			// Every input vertex is added, including any that no triangle uses, so the ids advance
			// by inVertices.Count.
			for (int i = 0; i < inVertices.Count; i++)
			{
				Algos.Triangulation.Point tVertex = inVertices[i];
				double tX = tVertex.X;
				double tY = tVertex.Y;
				Point tPoint3D = inTransform.GetPoint(tX, tY);
				tDico.Add(i, ioUniqueId);
				outTriangulation.VertexList.Add(new MeshMakerPoint(ioUniqueId++, new Point2D(tX, tY), tPoint3D, tX, tY));
			}
			for (int i = 0; i < inTriangles.Count; i++)
			{
				Algos.Triangulation.IntegerTriangle tTriangle = inTriangles[i];
				int tP0 = tTriangle.A;
				int tP1 = tTriangle.B;
				int tP2 = tTriangle.C;
				Algos.Triangulation.Point tVertex0 = inVertices[tP0];
				Algos.Triangulation.Point tVertex1 = inVertices[tP1];
				Algos.Triangulation.Point tVertex2 = inVertices[tP2];
				FacetOrientation tFacetOrientation = MeshMakerTriangulation.GetOrientation(tVertex0.X, tVertex0.Y, tVertex1.X, tVertex1.Y, tVertex2.X, tVertex2.Y);
				if (tFacetOrientation != FacetOrientation.Unknown)
				{
					if (tFacetOrientation == inOrientation)
					{
						outTriangulation.FacetList.Add(new MeshMakerFacet(tDico[tP0], tDico[tP1], tDico[tP2]));
					}
					else
					{
						outTriangulation.FacetList.Add(new MeshMakerFacet(tDico[tP0], tDico[tP2], tDico[tP1]));
					}
				}
			}
			// Like the Poly2Tri overload, this returns true even when all facets were dropped as
			// degenerate.
			return true;
		}

		/// <summary>
		/// Warning, triangles are counter clocked in Logical Space, has to be tested in 3D space.
		/// </summary>
		internal static bool ToTriangulation(IMesh inMesh, FacetOrientation inOrientation, IUVSpaceTransformer inTransform, ref int ioUniqueId, out MeshMakerTriangulation outTriangulation)
		{
			outTriangulation = null;
			if (inMesh == null || inMesh.Triangles.Count == 0)
			{
				return false;
			}
			outTriangulation = new MeshMakerTriangulation();
			// Keyed by the mesh's own vertex ID, so a duplicate ID would throw in Dictionary.Add.
			Dictionary<int, int> tDico = new Dictionary<int, int>(inMesh.Vertices.Count);
			foreach (var tVertex in inMesh.Vertices)
			{
				// The mesh was built in UV space, so X and Y are passed to the transformer as U
				// and V.
				var tX = tVertex.X;
				var tY = tVertex.Y;
				var tPoint3D = inTransform.GetPoint(tX, tY);
				tDico.Add(tVertex.ID, ioUniqueId);
				outTriangulation.VertexList.Add(new MeshMakerPoint(ioUniqueId++, new Point2D(tX, tY), tPoint3D, tX, tY));
			}
			foreach (var tTriangle in inMesh.Triangles)
			{
				var tP0 = tTriangle.GetVertexID(0);
				var tP1 = tTriangle.GetVertexID(1);
				var tP2 = tTriangle.GetVertexID(2);
				// Collinear triangles are skipped before the orientation test. The Unknown check
				// below covers any other undecided orientation.
				if (tTriangle.AreVertexexCollinear())
				{
					continue;
				}
				// Here the orientation is taken from the mesh triangle itself, not recomputed from
				// coordinates as in the other overloads.
				FacetOrientation tFacetOrientation = tTriangle.GetOrientation();
				if (tFacetOrientation != FacetOrientation.Unknown)
				{
					if (tFacetOrientation == inOrientation)
					{
						outTriangulation.FacetList.Add(new MeshMakerFacet(tDico[tP0], tDico[tP1], tDico[tP2]));
					}
					else
					{
						outTriangulation.FacetList.Add(new MeshMakerFacet(tDico[tP0], tDico[tP2], tDico[tP1]));
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Unlike the UV overload, a triangle of Unknown orientation is kept here, with its
		/// original winding.
		/// </summary>
		internal static bool ToTriangulation(IMesh inMesh, FacetOrientation inOrientation, I2DSpaceTransformer inTransform, ref int ioUniqueId, out MeshMakerTriangulation outTriangulation)
		{
			outTriangulation = null;
			if (inMesh == null || inMesh.Triangles.Count == 0)
			{
				return false;
			}
			outTriangulation = new MeshMakerTriangulation();
			// Keyed by vertex ID as in the UV overload, so triangle corners are looked up by ID
			// rather than by position.
			Dictionary<int, int> tDico = new Dictionary<int, int>(inMesh.Vertices.Count);
			foreach (var tVertex in inMesh.Vertices)
			{
				// The vertex's 2D position is kept, while U,V come from the transformer, so the
				// texture uses real surface parameters.
				var tPoint3D = inTransform.From2DSpace(new Point2D(tVertex.X, tVertex.Y), out var tU, out var tV);
				tDico.Add(tVertex.ID, ioUniqueId);
				outTriangulation.VertexList.Add(new MeshMakerPoint(ioUniqueId++, new Point2D(tVertex.x, tVertex.y), tPoint3D, tU, tV));
			}
			foreach (var tTriangle in inMesh.Triangles)
			{
				Vertex p0 = tTriangle.GetVertex(0);
				Vertex p1 = tTriangle.GetVertex(1);
				Vertex p2 = tTriangle.GetVertex(2);
				// Orientation is recomputed from the 2D coordinates of the triangle's corners.
				var tFacetOrientation = MeshMakerTriangulation.GetOrientation(new Point2D(p0.x, p0.y), new Point2D(p1.x, p1.y), new Point2D(p2.x, p2.y));
				if (tFacetOrientation == inOrientation || tFacetOrientation == FacetOrientation.Unknown)
				{
					outTriangulation.FacetList.Add(new MeshMakerFacet(tDico[p0.ID], tDico[p1.ID], tDico[p2.ID]));
					continue;
				}
				outTriangulation.FacetList.Add(new MeshMakerFacet(tDico[p0.ID], tDico[p2.ID], tDico[p1.ID]));
			}
			return true;
		}

		/// <summary>
		/// Writes positions only. For each MeshInfo it sizes the writer's vertex list and copies
		/// the 3D positions of the face range as floats, with a split face giving only its slice.
		/// It then writes the triangle indices, the optional edges and the float bounding box.
		/// </summary>
		protected void WriteVertexes12(List<MeshInfo> inMeshInfoList, IMeshFWriter inWriter, IFacesContainer inFaceList)
		{
			// 2 when both sides are emitted; the back pass writes the same positions a second
			// time.
			int tForStart = this.TwoSides ? 2 : 1;
			// One writer mesh is created per MeshInfo, so mesh indices here match the MeshInfo
			// indices and the Browsers entries.
			inWriter.GrowAndFillMeshList(inMeshInfoList.Count);
			RenderingVertex12 tRenderingVertex = default(RenderingVertex12);
			for (int iMesh = 0; iMesh < inMeshInfoList.Count; iMesh++)
			{
				// The box is extended with the float-cast coordinates, so it bounds exactly the
				// values written.
				RangeF3D tBox = new RangeF3D(RangeF3D.Empty);
				MeshInfo tMeshInfo = inMeshInfoList[iMesh];
				inWriter.GrowAndFillVertexList(iMesh, tMeshInfo.PositionsCount, RenderingVertexSize.Bytes12);
				int tCount = 0;
				// With TwoSides every face's positions are written twice. PositionsCount from
				// GenerateMesh already includes both copies.
				for (int tNormalsi = 0; tNormalsi < tForStart; tNormalsi++)
				{
					for (int iFace = tMeshInfo.StartingFaceIdInclusive; iFace < tMeshInfo.EndingFaceIdExclusive; iFace++)
					{
						var tPositions = this.positionsByFace[iFace];
						// The ids must come in the same order in which WriteTriangleIndices
						// numbers the vertices, or the indices would point at the wrong vertices.
						var tPositionIds = this.GetWrittenPositionIds(tMeshInfo, iFace);
						for (int k = 0; k < tPositionIds.Count; k++)
						{
							var tPoint = tPositions[tPositionIds[k]].Po3D;
							tRenderingVertex.X = (float)tPoint.X;
							tRenderingVertex.Y = (float)tPoint.Y;
							tRenderingVertex.Z = (float)tPoint.Z;
							tBox.Extend(tRenderingVertex.X, tRenderingVertex.Y, tRenderingVertex.Z);
							// tCount is the running vertex index in this mesh across all faces and
							// both passes. It must end equal to PositionsCount, the size given to
							// GrowAndFillVertexList.
							inWriter.SetVertex(iMesh, tCount, ref tRenderingVertex);
							tCount++;
						}
					}
				}
				// Indices are written after the vertex loop. They rely on each face contributing
				// vertices in the order used above.
				WriteTriangleIndices(inWriter, iMesh, tMeshInfo);
				if (this.Parameters.GenerateEdges)
				{
					this.WriteEdges(inWriter, iMesh, tMeshInfo, inFaceList);
				}
				inWriter.SetMeshBox(iMesh, tBox);
			}
		}

		/// <summary>
		/// Writes positions and normals in the same face order as WriteVertexes12. A face without a
		/// surface gets one flat normal; a face with a surface gets the normal at each vertex's
		/// U,V. The normal is negated for reversed faces and again in the back pass.
		/// </summary>
		protected void WriteVertexes24(List<MeshInfo> inMeshInfoList, IMeshFWriter inWriter, IFacesContainer inFaceList)
		{
			int tForStart = this.TwoSides ? 2 : 1;
			inWriter.GrowAndFillMeshList(inMeshInfoList.Count);
			RenderingVertex24 tRenderingVertex = default(RenderingVertex24);
			for (int iMesh = 0; iMesh < inMeshInfoList.Count; iMesh++)
			{
				RangeF3D tBox = new RangeF3D(RangeF3D.Empty);
				MeshInfo tMeshInfo = inMeshInfoList[iMesh];
				inWriter.GrowAndFillVertexList(iMesh, tMeshInfo.PositionsCount, RenderingVertexSize.Bytes24);
				int tCount = 0;
				for (int tNormalsi = 0; tNormalsi < tForStart; tNormalsi++)
				{
					for (int iFace = tMeshInfo.StartingFaceIdInclusive; iFace < tMeshInfo.EndingFaceIdExclusive; iFace++)
					{
						var tPositions = this.positionsByFace[iFace];
						// Faces with no positions are skipped before GetFace, so face and surface
						// lookups happen only for faces that were meshed.
						if (tPositions.Count == 0)
						{
							continue;
						}
						IFace tFace = inFaceList.GetFace(iFace);
						Surface tSurface = tFace.GetSurface();
						Vector tNormal = Vector.VZ;

						if (tSurface == null)
						{
							// The flat normal comes from the face's whole position list, even when
							// this mesh holds only a slice of a split face, so all slices share
							// the same normal.
							for (int i = 2; i < tPositions.Count; i++)
							{
								if (Vector.TryGetNormal(tPositions[0].Po3D, tPositions[1].Po3D, tPositions[i].Po3D, out tNormal))
								{
									break;
								}
							}
						}
						bool tIsRev = tFace.GetIsReversed();
						// The same slice walk as WriteVertexes12 is used, so the vertex order
						// still matches WriteTriangleIndices.
						var tPositionIds = this.GetWrittenPositionIds(tMeshInfo, iFace);
						for (int k = 0; k < tPositionIds.Count; k++)
						{
							var tMeshMakerPoint = tPositions[tPositionIds[k]];
							var tPoint = tMeshMakerPoint.Po3D;
							tRenderingVertex.X = (float)tPoint.X;
							tRenderingVertex.Y = (float)tPoint.Y;
							tRenderingVertex.Z = (float)tPoint.Z;
							tBox.Extend(tRenderingVertex.X, tRenderingVertex.Y, tRenderingVertex.Z);
							if (tSurface != null) 
							{
								// With a surface, each vertex gets the normal at its own U,V, so
								// curved faces are shaded smoothly.
								tNormal = tSurface.GetNormal(tMeshMakerPoint.U, tMeshMakerPoint.V);
							}
							// A reversed face flips the normal, and the back-side pass flips it
							// again, so a reversed face's back copy ends up with the surface
							// normal.
							Vector tVertexNormal = tNormal;
							if (tIsRev)
							{
								tVertexNormal *= -1;
							}
							if (tNormalsi == 1)
							{
								tVertexNormal *= -1;
							}
							tRenderingVertex.P = (float)tVertexNormal.X;
							tRenderingVertex.Q = (float)tVertexNormal.Y;
							tRenderingVertex.R = (float)tVertexNormal.Z;
							inWriter.SetVertex(iMesh, tCount, ref tRenderingVertex);
							tCount++;
						}
					}
				}
				WriteTriangleIndices(inWriter, iMesh, tMeshInfo);
				if (this.Parameters.GenerateEdges)
				{
					this.WriteEdges(inWriter, iMesh, tMeshInfo, inFaceList);
				}
				inWriter.SetMeshBox(iMesh, tBox);
			}
		}

		/// <summary>
		/// Writes positions, normals and one main UV channel. Split faces are walked inline instead
		/// of through GetWrittenPositionIds, in the same first-use order.
		/// </summary>
		protected void WriteVertexes32(List<MeshInfo> inMeshInfoList, IMeshFWriter inWriter, IFacesContainer inFaceList)
		{
			// Faces without their own colour fall back to the container colour, then to white.
			// That colour drives the FaceID texture coordinates.
			Color tAlternateColor = (inFaceList.Color != null ? inFaceList.Color : Color.White);
			int tForStart = this.TwoSides ? 2 : 1;
			inWriter.GrowAndFillMeshList(inMeshInfoList.Count);
			RenderingVertex32 tRenderingVertex = default(RenderingVertex32);
			for (int iMesh = 0; iMesh < inMeshInfoList.Count; iMesh++)
			{
				RangeF3D tBox = new RangeF3D(RangeF3D.Empty);
				MeshInfo tMeshInfo = inMeshInfoList[iMesh];
				inWriter.GrowAndFillVertexList(iMesh, tMeshInfo.PositionsCount, RenderingVertexSize.Bytes32);
				int tCount = 0;
				for (int tNormalsi = 0; tNormalsi < tForStart; tNormalsi++)
				{
					for (int iFace = tMeshInfo.StartingFaceIdInclusive; iFace < tMeshInfo.EndingFaceIdExclusive; iFace++)
					{
						var tPositions = this.positionsByFace[iFace];
						if (tPositions.Count == 0)
						{
							continue;
						}
						IFace tFace = inFaceList.GetFace(iFace);
						Surface tSurface = tFace.GetSurface();
						Vector tNormal = Vector.VZ;
						double tUSpan = 0;
						double tVSpan = 0;
						double tUMin = 0;
						double tVMin = 0;
						double tUMax = 0;
						double tVMax = 0;
						float tTextureUCoefficient = 1;
						float tTextureVCoefficient = 1;
						// The UV range and real size are computed only when a channel uses FaceUV.
						// Otherwise the spans stay 0 and the coefficients stay 1.
						if (tSurface != null && this.uv0MapType == MainTextureCoordinatesMapType.FaceUV)
						{
							// The range covers every position of the face, including those outside
							// a split slice, so all slices of a split face share one mapping.
							var tUVRange = GetUVRange(tPositions);
							tUSpan = tUVRange.Span.X;
							tVSpan = tUVRange.Span.Y;
							tUMin = tUVRange.Min.X;
							tVMin = tUVRange.Min.Y;
							tUMax = tUVRange.Max.X;
							tVMax = tUVRange.Max.Y;
							// GetSize gives the real lengths that the UV range covers on the
							// surface. They become the multipliers that turn the 0..1 range into
							// world-scaled texture coordinates.
							tSurface.GetSize(tUVRange, out var tULength, out var tVLength);
							tTextureUCoefficient = (float)(tULength / UnitarySpanRealLength);
							tTextureVCoefficient = (float)(tVLength / UnitarySpanRealLength);
						}
						// Without a surface, one flat normal is used for the whole face. It comes
						// from the first non-degenerate triangle of positions 0, 1 and i, and
						// stays +Z if every such triple fails.
						if (tSurface == null)
						{
							for (int i = 2; i < tPositions.Count; i++)
							{
								if (Vector.TryGetNormal(tPositions[0].Po3D, tPositions[1].Po3D, tPositions[i].Po3D, out tNormal))
								{
									break;
								}
							}
						}
						var tColor = tFace.Color;
						// Every vertex of a face gets the same FaceID coordinates, looked up from
						// the face colour.
						var tTextureCoordinates = WithFacesShape.GetTextureCoordinates(tColor != null ? tColor : tAlternateColor);
						bool tIsRev = tFace.GetIsReversed();

						// For a face split across meshes, only the vertices its triangle slice
						// uses are written. They are written in first-use order, which must stay
						// the same as the renumbering in WriteTriangleIndices.
						if (tMeshInfo.StartingFaceSplited && iFace == tMeshInfo.StartingFaceIdInclusive || tMeshInfo.EndingFaceSplited && iFace + 1 == tMeshInfo.EndingFaceIdExclusive)
						{
							List<int> tTrianglesIndices = this.triangleIndicesByFace[iFace];
							// When the face is both the starting and the ending split face of this
							// mesh, the starting-slice bounds are used.
							int startTriIdInclusive = (tMeshInfo.StartingFaceSplited && iFace == tMeshInfo.StartingFaceIdInclusive) ? tMeshInfo.StartingSplitedFaceStartingTriangleIdInclusive : tMeshInfo.EndingSplitedFaceStartingTriangleIdInclusive;
							int endTriIdExclusive = (tMeshInfo.StartingFaceSplited && iFace == tMeshInfo.StartingFaceIdInclusive) ? tMeshInfo.StartingSplitedFaceEndingTriangleIdExclusive : tMeshInfo.EndingSplitedFaceEndingTriangleIdExclusive;
							// Each face-local index is written only on its first use, however many
							// triangles share it.
							HashSet<int> tList = new HashSet<int>();
							for (int iTri = startTriIdInclusive; iTri < endTriIdExclusive; iTri++)
							{
								// Slice bounds are offsets into the face's flat index list, so
								// iTri steps one index at a time here and every corner of each
								// triangle is visited.
								int tIndice = tTrianglesIndices[iTri];

								if (!tList.Contains(tIndice))
								{
									tList.Add(tIndice);
									var tMeshMakerPoint = tPositions[tIndice];
									var tPoint = tMeshMakerPoint.Po3D;
									tRenderingVertex.X = (float)tPoint.X;
									tRenderingVertex.Y = (float)tPoint.Y;
									tRenderingVertex.Z = (float)tPoint.Z;
									tBox.Extend(tRenderingVertex.X, tRenderingVertex.Y, tRenderingVertex.Z);
									if (tSurface != null)
									{
										tNormal = tSurface.GetNormal(tMeshMakerPoint.U, tMeshMakerPoint.V);
									}
									Vector tVertexNormal = tNormal;
									if (tIsRev)
									{
										tVertexNormal *= -1;
									}
									if (tNormalsi == 1)
									{
										tVertexNormal *= -1;
									}
									tRenderingVertex.P = (float)tVertexNormal.X;
									tRenderingVertex.Q = (float)tVertexNormal.Y;
									tRenderingVertex.R = (float)tVertexNormal.Z;
									// If uv0MapType matches none of these cases, U and V keep the
									// values of the previous vertex, because the same struct is
									// reused.
									switch (this.uv0MapType)
									{
										case MainTextureCoordinatesMapType.FaceID:
											tRenderingVertex.U = tTextureCoordinates.X;
											tRenderingVertex.V = tTextureCoordinates.Y;
											break;
										// FaceUV scales each face's UV box to 0..1 and then
										// multiplies by the surface's real size, so the texture
										// keeps one world scale. For example, with U from 2 to 6,
										// a real length of 10 and U = 3, the result is (3-2)/4*10
										// = 2.5. On a reversed face U is mirrored: (6-3)/4*10 =
										// 7.5.
										case MainTextureCoordinatesMapType.FaceUV:
											if (tIsRev)
											{
												tRenderingVertex.U = (float)(((tUMax - tMeshMakerPoint.U) / tUSpan) * tTextureUCoefficient);
												// Only U is mirrored on a reversed face; V always
												// runs up from VMin.
												tRenderingVertex.V = (float)(((tMeshMakerPoint.V - tVMin) / tVSpan) * tTextureVCoefficient);
											}
											else
											{
												tRenderingVertex.U = (float)(((tMeshMakerPoint.U - tUMin) / tUSpan) * tTextureUCoefficient);
												tRenderingVertex.V = (float)(((tMeshMakerPoint.V - tVMin) / tVSpan) * tTextureVCoefficient);
											}
											break;
										// Raw surface parameters are written, with no
										// normalisation and no real-size scaling.
										case MainTextureCoordinatesMapType.SurfaceUV:
											tRenderingVertex.U = (float)tMeshMakerPoint.U;
											tRenderingVertex.V = (float)tMeshMakerPoint.V;
											break;
									}
									inWriter.SetVertex(iMesh, tCount, ref tRenderingVertex);
									tCount++;
								}
							}
						}
						else
						{
							// A face that is not split writes every position in list order. This
							// matches WriteTriangleIndices, which offsets its indices by the
							// face's full position count.
							for (int i = 0; i < tPositions.Count; i++)
							{
								var tMeshMakerPoint = tPositions[i];
								var tPoint = tMeshMakerPoint.Po3D;
								tRenderingVertex.X = (float)tPoint.X;
								tRenderingVertex.Y = (float)tPoint.Y;
								tRenderingVertex.Z = (float)tPoint.Z;
								tBox.Extend(tRenderingVertex.X, tRenderingVertex.Y, tRenderingVertex.Z);
								if (tSurface != null)
								{
									tNormal = tSurface.GetNormal(tMeshMakerPoint.U, tMeshMakerPoint.V);
								}
								Vector tVertexNormal = tNormal;
								if (tIsRev)
								{
									tVertexNormal *= -1;
								}
								if (tNormalsi == 1)
								{
									tVertexNormal *= -1;
								}
								tRenderingVertex.P = (float)tVertexNormal.X;
								tRenderingVertex.Q = (float)tVertexNormal.Y;
								tRenderingVertex.R = (float)tVertexNormal.Z;
								switch (this.uv0MapType)
								{
									case MainTextureCoordinatesMapType.FaceID:
										tRenderingVertex.U = tTextureCoordinates.X;
										tRenderingVertex.V = tTextureCoordinates.Y;
										break;
									case MainTextureCoordinatesMapType.FaceUV:
										if (tIsRev)
										{
											tRenderingVertex.U = (float)(((tUMax - tMeshMakerPoint.U) / tUSpan) * tTextureUCoefficient);
											tRenderingVertex.V = (float)(((tMeshMakerPoint.V - tVMin) / tVSpan) * tTextureVCoefficient);
										}
										else
										{
											tRenderingVertex.U = (float)(((tMeshMakerPoint.U - tUMin) / tUSpan) * tTextureUCoefficient);
											tRenderingVertex.V = (float)(((tMeshMakerPoint.V - tVMin) / tVSpan) * tTextureVCoefficient);
										}
										break;
									case MainTextureCoordinatesMapType.SurfaceUV:
										tRenderingVertex.U = (float)tMeshMakerPoint.U;
										tRenderingVertex.V = (float)tMeshMakerPoint.V;
										break;
								}
								inWriter.SetVertex(iMesh, tCount, ref tRenderingVertex);
								tCount++;
							}
						}
					}
				}
				WriteTriangleIndices(inWriter, iMesh, tMeshInfo);
				if (this.Parameters.GenerateEdges)
				{
					this.WriteEdges(inWriter, iMesh, tMeshInfo, inFaceList);
				}
				inWriter.SetMeshBox(iMesh, tBox);
			}
		}

		/// <summary>
		/// Same as WriteVertexes32, with a second, normal-map UV channel filled from uv2MapType by
		/// the same three formulas.
		/// </summary>
		protected void WriteVertexes40(List<MeshInfo> inMeshInfoList, IMeshFWriter inWriter, IFacesContainer inFaceList)
		{
			Color tAlternateColor = (inFaceList.Color != null ? inFaceList.Color : Color.White);
			int tForStart = this.TwoSides ? 2 : 1;
			inWriter.GrowAndFillMeshList(inMeshInfoList.Count);
			RenderingVertex40 tRenderingVertex = default(RenderingVertex40);
			for (int iMesh = 0; iMesh < inMeshInfoList.Count; iMesh++)
			{
				RangeF3D tBox = new RangeF3D(RangeF3D.Empty);
				MeshInfo tMeshInfo = inMeshInfoList[iMesh];
				inWriter.GrowAndFillVertexList(iMesh, tMeshInfo.PositionsCount, RenderingVertexSize.Bytes40);
				int tCount = 0;
				for (int tNormalsi = 0; tNormalsi < tForStart; tNormalsi++)
				{
					for (int iFace = tMeshInfo.StartingFaceIdInclusive; iFace < tMeshInfo.EndingFaceIdExclusive; iFace++)
					{
						var tPositions = this.positionsByFace[iFace];
						if (tPositions.Count == 0)
						{
							continue;
						}
						IFace tFace = inFaceList.GetFace(iFace);
						Surface tSurface = tFace.GetSurface();
						Vector tNormal = Vector.VZ;
						double tUSpan = 0;
						double tVSpan = 0;
						double tUMin = 0;
						double tVMin = 0;
						double tUMax = 0;
						double tVMax = 0;
						float tTextureUCoefficient = 1;
						float tTextureVCoefficient = 1;
						// The range is computed when either channel uses FaceUV, and both channels
						// share the same range and coefficients.
						if (tSurface != null && (this.uv0MapType == MainTextureCoordinatesMapType.FaceUV || this.uv2MapType == NormalMapTextureCoordinatesMapType.FaceUV))
						{
							var tUVRange = GetUVRange(tPositions);
							tUSpan = tUVRange.Span.X;
							tVSpan = tUVRange.Span.Y;
							tUMin = tUVRange.Min.X;
							tVMin = tUVRange.Min.Y;
							tUMax = tUVRange.Max.X;
							tVMax = tUVRange.Max.Y;
							tSurface.GetSize(tUVRange, out var tULength, out var tVLength);
							tTextureUCoefficient = (float)(tULength / UnitarySpanRealLength);
							tTextureVCoefficient = (float)(tVLength / UnitarySpanRealLength);

						}
						if (tSurface == null)
						{
							for (int i = 2; i < tPositions.Count; i++)
							{
								if (Vector.TryGetNormal(tPositions[0].Po3D, tPositions[1].Po3D, tPositions[i].Po3D, out tNormal))
								{
									break;
								}
							}
						}
						var tColor = tFace.Color;
						var tTextureCoordinates = WithFacesShape.GetTextureCoordinates(tColor != null ? tColor : tAlternateColor);
						bool tIsRev = tFace.GetIsReversed();

						// The split-slice test and its bounds must stay the same as in
						// WriteTriangleIndices so the vertex counts match the renumbering.
						if (tMeshInfo.StartingFaceSplited && iFace == tMeshInfo.StartingFaceIdInclusive || tMeshInfo.EndingFaceSplited && iFace + 1 == tMeshInfo.EndingFaceIdExclusive)
						{
							List<int> tTrianglesIndices = this.triangleIndicesByFace[iFace];
							int startTriIdInclusive = (tMeshInfo.StartingFaceSplited && iFace == tMeshInfo.StartingFaceIdInclusive) ? tMeshInfo.StartingSplitedFaceStartingTriangleIdInclusive : tMeshInfo.EndingSplitedFaceStartingTriangleIdInclusive;
							int endTriIdExclusive = (tMeshInfo.StartingFaceSplited && iFace == tMeshInfo.StartingFaceIdInclusive) ? tMeshInfo.StartingSplitedFaceEndingTriangleIdExclusive : tMeshInfo.EndingSplitedFaceEndingTriangleIdExclusive;
							HashSet<int> tList = new HashSet<int>();
							for (int iTri = startTriIdInclusive; iTri < endTriIdExclusive; iTri++)
							{
								int tIndice = tTrianglesIndices[iTri];

								if (!tList.Contains(tIndice))
								{
									tList.Add(tIndice);
									var tMeshMakerPoint = tPositions[tIndice];
									var tPoint = tMeshMakerPoint.Po3D;
									tRenderingVertex.X = (float)tPoint.X;
									tRenderingVertex.Y = (float)tPoint.Y;
									tRenderingVertex.Z = (float)tPoint.Z;
									tBox.Extend(tRenderingVertex.X, tRenderingVertex.Y, tRenderingVertex.Z);
									if (tSurface != null)
									{
										tNormal = tSurface.GetNormal(tMeshMakerPoint.U, tMeshMakerPoint.V);
									}
									Vector tVertexNormal = tNormal;
									if (tIsRev)
									{
										tVertexNormal *= -1;
									}
									if (tNormalsi == 1)
									{
										tVertexNormal *= -1;
									}
									tRenderingVertex.P = (float)tVertexNormal.X;
									tRenderingVertex.Q = (float)tVertexNormal.Y;
									tRenderingVertex.R = (float)tVertexNormal.Z;
									switch (this.uv0MapType)
									{
										case MainTextureCoordinatesMapType.FaceID:
											tRenderingVertex.U = tTextureCoordinates.X;
											tRenderingVertex.V = tTextureCoordinates.Y;
											break;
										case MainTextureCoordinatesMapType.FaceUV:
											if (tIsRev)
											{
												tRenderingVertex.U = (float)(((tUMax - tMeshMakerPoint.U) / tUSpan) * tTextureUCoefficient);
												tRenderingVertex.V = (float)(((tMeshMakerPoint.V - tVMin) / tVSpan) * tTextureVCoefficient);
											}
											else
											{
												tRenderingVertex.U = (float)(((tMeshMakerPoint.U - tUMin) / tUSpan) * tTextureUCoefficient);
												tRenderingVertex.V = (float)(((tMeshMakerPoint.V - tVMin) / tVSpan) * tTextureVCoefficient);
											}
											break;
										case MainTextureCoordinatesMapType.SurfaceUV:
											tRenderingVertex.U = (float)tMeshMakerPoint.U;
											tRenderingVertex.V = (float)tMeshMakerPoint.V;
											break;
									}
									// The formulas are the same as for the main channel, so when
									// both channels use the same map type they hold identical
									// values.
									switch (this.uv2MapType)
									{
										case NormalMapTextureCoordinatesMapType.FaceID:
											tRenderingVertex.U2 = tTextureCoordinates.X;
											tRenderingVertex.V2 = tTextureCoordinates.Y;
											break;
										case NormalMapTextureCoordinatesMapType.FaceUV:
											if (tIsRev)
											{
												tRenderingVertex.U2 = (float)(((tUMax - tMeshMakerPoint.U) / tUSpan) * tTextureUCoefficient);
												tRenderingVertex.V2 = (float)(((tMeshMakerPoint.V - tVMin) / tVSpan) * tTextureVCoefficient);
											}
											else
											{
												tRenderingVertex.U2 = (float)(((tMeshMakerPoint.U - tUMin) / tUSpan) * tTextureUCoefficient);
												tRenderingVertex.V2 = (float)(((tMeshMakerPoint.V - tVMin) / tVSpan) * tTextureVCoefficient);
											}
											break;
										case NormalMapTextureCoordinatesMapType.SurfaceUV:
											tRenderingVertex.U2 = (float)tMeshMakerPoint.U;
											tRenderingVertex.V2 = (float)tMeshMakerPoint.V;
											break;
									}
									inWriter.SetVertex(iMesh, tCount, ref tRenderingVertex);
									tCount++;
								}
							}
						}
						else
						{
							for (int i = 0; i < tPositions.Count; i++)
							{
								var tMeshMakerPoint = tPositions[i];
								var tPoint = tMeshMakerPoint.Po3D;
								tRenderingVertex.X = (float)tPoint.X;
								tRenderingVertex.Y = (float)tPoint.Y;
								tRenderingVertex.Z = (float)tPoint.Z;
								tBox.Extend(tRenderingVertex.X, tRenderingVertex.Y, tRenderingVertex.Z);
								if (tSurface != null)
								{
									tNormal = tSurface.GetNormal(tMeshMakerPoint.U, tMeshMakerPoint.V);
								}
								Vector tVertexNormal = tNormal;
								if (tIsRev)
								{
									tVertexNormal *= -1;
								}
								if (tNormalsi == 1)
								{
									tVertexNormal *= -1;
								}
								tRenderingVertex.P = (float)tVertexNormal.X;
								tRenderingVertex.Q = (float)tVertexNormal.Y;
								tRenderingVertex.R = (float)tVertexNormal.Z;
								switch (this.uv0MapType)
								{
									case MainTextureCoordinatesMapType.FaceID:
										tRenderingVertex.U = tTextureCoordinates.X;
										tRenderingVertex.V = tTextureCoordinates.Y;
										break;
									case MainTextureCoordinatesMapType.FaceUV:
										if (tIsRev)
										{
											tRenderingVertex.U = (float)(((tUMax - tMeshMakerPoint.U) / tUSpan) * tTextureUCoefficient);
											tRenderingVertex.V = (float)(((tMeshMakerPoint.V - tVMin) / tVSpan) * tTextureVCoefficient);
										}
										else
										{
											tRenderingVertex.U = (float)(((tMeshMakerPoint.U - tUMin) / tUSpan) * tTextureUCoefficient);
											tRenderingVertex.V = (float)(((tMeshMakerPoint.V - tVMin) / tVSpan) * tTextureVCoefficient);
										}
										break;
									case MainTextureCoordinatesMapType.SurfaceUV:
										tRenderingVertex.U = (float)tMeshMakerPoint.U;
										tRenderingVertex.V = (float)tMeshMakerPoint.V;
										break;
								}
								switch (this.uv2MapType)
								{
									case NormalMapTextureCoordinatesMapType.FaceID:
										tRenderingVertex.U2 = tTextureCoordinates.X;
										tRenderingVertex.V2 = tTextureCoordinates.Y;
										break;
									case NormalMapTextureCoordinatesMapType.FaceUV:
										if (tIsRev)
										{
											tRenderingVertex.U2 = (float)(((tUMax - tMeshMakerPoint.U) / tUSpan) * tTextureUCoefficient);
											tRenderingVertex.V2 = (float)(((tMeshMakerPoint.V - tVMin) / tVSpan) * tTextureVCoefficient);
										}
										else
										{
											tRenderingVertex.U2 = (float)(((tMeshMakerPoint.U - tUMin) / tUSpan) * tTextureUCoefficient);
											tRenderingVertex.V2 = (float)(((tMeshMakerPoint.V - tVMin) / tVSpan) * tTextureVCoefficient);
										}
										break;
									case NormalMapTextureCoordinatesMapType.SurfaceUV:
										tRenderingVertex.U2 = (float)tMeshMakerPoint.U;
										tRenderingVertex.V2 = (float)tMeshMakerPoint.V;
										break;
								}
								inWriter.SetVertex(iMesh, tCount, ref tRenderingVertex);
								tCount++;
							}
						}
					}
				}
				WriteTriangleIndices(inWriter, iMesh, tMeshInfo);
				if (this.Parameters.GenerateEdges)
				{
					this.WriteEdges(inWriter, iMesh, tMeshInfo, inFaceList);
				}
				inWriter.SetMeshBox(iMesh, tBox);
			}
		}

		/// <summary>
		/// Same as WriteVertexes40, with a third, additional UV channel filled from uv3MapType.
		/// </summary>
		protected void WriteVertexes48(List<MeshInfo> inMeshInfoList, IMeshFWriter inWriter, IFacesContainer inFaceList)
		{
			Color tAlternateColor = (inFaceList.Color != null ? inFaceList.Color : Color.White);
			inWriter.GrowAndFillMeshList(inMeshInfoList.Count);
			RenderingVertex48 tRenderingVertex = default(RenderingVertex48);
			for (int iMesh = 0; iMesh < inMeshInfoList.Count; iMesh++)
			{
				RangeF3D tBox = new RangeF3D(RangeF3D.Empty);
				MeshInfo tMeshInfo = inMeshInfoList[iMesh];
				inWriter.GrowAndFillVertexList(iMesh, tMeshInfo.PositionsCount, RenderingVertexSize.Bytes48);
				int tCount = 0;
				// Computed per mesh here rather than once before the loop; the value is the same
				// for every mesh.
				int tForStart = this.TwoSides ? 2 : 1;
				for (int tNormalsi = 0; tNormalsi < tForStart; tNormalsi++)
				{
				for (int iFace = tMeshInfo.StartingFaceIdInclusive; iFace < tMeshInfo.EndingFaceIdExclusive; iFace++)
				{
					var tPositions = this.positionsByFace[iFace];
					if (tPositions.Count == 0)
					{
						continue;
					}
					IFace tFace = inFaceList.GetFace(iFace);
					Surface tSurface = tFace.GetSurface();
					Vector tNormal = Vector.VZ;
					double tUSpan = 0;
					double tVSpan = 0;
					double tUMin = 0;
					double tVMin = 0;
					double tUMax = 0;
					double tVMax = 0;
					float tTextureUCoefficient = 1;
					float tTextureVCoefficient = 1;
					// A single shared range and set of coefficients serve whichever of the three
					// channels use FaceUV.
					if (tSurface != null && (this.uv0MapType == MainTextureCoordinatesMapType.FaceUV || this.uv2MapType == NormalMapTextureCoordinatesMapType.FaceUV || this.uv3MapType == AdditionalTextureCoordinatesMapType.FaceUV))
					{
						var tUVRange = GetUVRange(tPositions);
						tUSpan = tUVRange.Span.X;
						tVSpan = tUVRange.Span.Y;
						tUMin = tUVRange.Min.X;
						tVMin = tUVRange.Min.Y;
						tUMax = tUVRange.Max.X;
						tVMax = tUVRange.Max.Y;
						tSurface.GetSize(tUVRange, out var tULength, out var tVLength);
						tTextureUCoefficient = (float)(tULength / UnitarySpanRealLength);
						tTextureVCoefficient = (float)(tVLength / UnitarySpanRealLength);
					}
					if (tSurface == null)
					{
						for (int i = 2; i < tPositions.Count; i++)
						{
							if (Vector.TryGetNormal(tPositions[0].Po3D, tPositions[1].Po3D, tPositions[i].Po3D, out tNormal))
							{
								break;
							}
						}
					}
					var tColor = tFace.Color;
					var tTextureCoordinates = WithFacesShape.GetTextureCoordinates(tColor != null ? tColor : tAlternateColor);
					bool tIsRev = tFace.GetIsReversed();

					// The same slice selection as in the other writers, which keeps the vertex
					// order matched to the index renumbering.
					if (tMeshInfo.StartingFaceSplited && iFace == tMeshInfo.StartingFaceIdInclusive || tMeshInfo.EndingFaceSplited && iFace + 1 == tMeshInfo.EndingFaceIdExclusive)
					{
						List<int> tTrianglesIndices = this.triangleIndicesByFace[iFace];
						int startTriIdInclusive = (tMeshInfo.StartingFaceSplited && iFace == tMeshInfo.StartingFaceIdInclusive) ? tMeshInfo.StartingSplitedFaceStartingTriangleIdInclusive : tMeshInfo.EndingSplitedFaceStartingTriangleIdInclusive;
						int endTriIdExclusive = (tMeshInfo.StartingFaceSplited && iFace == tMeshInfo.StartingFaceIdInclusive) ? tMeshInfo.StartingSplitedFaceEndingTriangleIdExclusive : tMeshInfo.EndingSplitedFaceEndingTriangleIdExclusive;
						HashSet<int> tList = new HashSet<int>();
						for (int iTri = startTriIdInclusive; iTri < endTriIdExclusive; iTri++)
						{
							int tIndice = tTrianglesIndices[iTri];
							if (!tList.Contains(tIndice))
							{
								tList.Add(tIndice);
								var tMeshMakerPoint = tPositions[tIndice];
								var tPoint = tMeshMakerPoint.Po3D;
								tRenderingVertex.X = (float)tPoint.X;
								tRenderingVertex.Y = (float)tPoint.Y;
								tRenderingVertex.Z = (float)tPoint.Z;
								tBox.Extend(tRenderingVertex.X, tRenderingVertex.Y, tRenderingVertex.Z);
								if (tSurface != null)
								{
									tNormal = tSurface.GetNormal(tMeshMakerPoint.U, tMeshMakerPoint.V);
								}
								// The back-side pass flips the normal again.
								Vector tVertexNormal = tNormal;
								if (tIsRev)
								{
									tVertexNormal *= -1;
								}
								if (tNormalsi == 1)
								{
									tVertexNormal *= -1;
								}
								tRenderingVertex.P = (float)tVertexNormal.X;
								tRenderingVertex.Q = (float)tVertexNormal.Y;
								tRenderingVertex.R = (float)tVertexNormal.Z;
								switch (this.uv0MapType)
								{
									case MainTextureCoordinatesMapType.FaceID:
										tRenderingVertex.U = tTextureCoordinates.X;
										tRenderingVertex.V = tTextureCoordinates.Y;
										break;
									case MainTextureCoordinatesMapType.FaceUV:
										if (tIsRev)
										{
											tRenderingVertex.U = (float)(((tUMax - tMeshMakerPoint.U) / tUSpan) * tTextureUCoefficient);
											tRenderingVertex.V = (float)(((tMeshMakerPoint.V - tVMin) / tVSpan) * tTextureVCoefficient);
										}
										else
										{
											tRenderingVertex.U = (float)(((tMeshMakerPoint.U - tUMin) / tUSpan) * tTextureUCoefficient);
											tRenderingVertex.V = (float)(((tMeshMakerPoint.V - tVMin) / tVSpan) * tTextureVCoefficient);
										}
										break;
									case MainTextureCoordinatesMapType.SurfaceUV:
										tRenderingVertex.U = (float)tMeshMakerPoint.U;
										tRenderingVertex.V = (float)tMeshMakerPoint.V;
										break;
								}
								switch (this.uv2MapType)
								{
									case NormalMapTextureCoordinatesMapType.FaceID:
										tRenderingVertex.U2 = tTextureCoordinates.X;
										tRenderingVertex.V2 = tTextureCoordinates.Y;
										break;
									case NormalMapTextureCoordinatesMapType.FaceUV:
										if (tIsRev)
										{
											tRenderingVertex.U2 = (float)(((tUMax - tMeshMakerPoint.U) / tUSpan) * tTextureUCoefficient);
											tRenderingVertex.V2 = (float)(((tMeshMakerPoint.V - tVMin) / tVSpan) * tTextureVCoefficient);
										}
										else
										{
											tRenderingVertex.U2 = (float)(((tMeshMakerPoint.U - tUMin) / tUSpan) * tTextureUCoefficient);
											tRenderingVertex.V2 = (float)(((tMeshMakerPoint.V - tVMin) / tVSpan) * tTextureVCoefficient);
										}
										break;
									case NormalMapTextureCoordinatesMapType.SurfaceUV:
										tRenderingVertex.U2 = (float)tMeshMakerPoint.U;
										tRenderingVertex.V2 = (float)tMeshMakerPoint.V;
										break;
								}
								// The third channel repeats the same three mapping modes, keyed by
								// uv3MapType.
								switch (this.uv3MapType)
								{
									case AdditionalTextureCoordinatesMapType.FaceID:
										tRenderingVertex.U3 = tTextureCoordinates.X;
										tRenderingVertex.V3 = tTextureCoordinates.Y;
										break;
									case AdditionalTextureCoordinatesMapType.FaceUV:
										if (tIsRev)
										{
											tRenderingVertex.U3 = (float)(((tUMax - tMeshMakerPoint.U) / tUSpan) * tTextureUCoefficient);
											tRenderingVertex.V3 = (float)(((tMeshMakerPoint.V - tVMin) / tVSpan) * tTextureVCoefficient);
										}
										else
										{
											tRenderingVertex.U3 = (float)(((tMeshMakerPoint.U - tUMin) / tUSpan) * tTextureUCoefficient);
											tRenderingVertex.V3 = (float)(((tMeshMakerPoint.V - tVMin) / tVSpan) * tTextureVCoefficient);
										}
										break;
									case AdditionalTextureCoordinatesMapType.SurfaceUV:
										tRenderingVertex.U3 = (float)tMeshMakerPoint.U;
										tRenderingVertex.V3 = (float)tMeshMakerPoint.V;
										break;
								}
								inWriter.SetVertex(iMesh, tCount, ref tRenderingVertex);
								tCount++;
							}
						}
					}
					else
					{
						for (int i = 0; i < tPositions.Count; i++)
						{
							var tMeshMakerPoint = tPositions[i];
							var tPoint = tMeshMakerPoint.Po3D;
							tRenderingVertex.X = (float)tPoint.X;
							tRenderingVertex.Y = (float)tPoint.Y;
							tRenderingVertex.Z = (float)tPoint.Z;
							tBox.Extend(tRenderingVertex.X, tRenderingVertex.Y, tRenderingVertex.Z);
							if (tSurface != null)
							{
								tNormal = tSurface.GetNormal(tMeshMakerPoint.U, tMeshMakerPoint.V);
							}
							Vector tVertexNormal = tNormal;
							if (tIsRev)
							{
								tVertexNormal *= -1;
							}
							if (tNormalsi == 1)
							{
								tVertexNormal *= -1;
							}
							tRenderingVertex.P = (float)tVertexNormal.X;
							tRenderingVertex.Q = (float)tVertexNormal.Y;
							tRenderingVertex.R = (float)tVertexNormal.Z;
							switch (this.uv0MapType)
							{
								case MainTextureCoordinatesMapType.FaceID:
									tRenderingVertex.U = tTextureCoordinates.X;
									tRenderingVertex.V = tTextureCoordinates.Y;
									break;
								case MainTextureCoordinatesMapType.FaceUV:
									if (tIsRev)
									{
										tRenderingVertex.U = (float)(((tUMax - tMeshMakerPoint.U) / tUSpan) * tTextureUCoefficient);
										tRenderingVertex.V = (float)(((tMeshMakerPoint.V - tVMin) / tVSpan) * tTextureVCoefficient);
									}
									else
									{
										tRenderingVertex.U = (float)(((tMeshMakerPoint.U - tUMin) / tUSpan) * tTextureUCoefficient);
										tRenderingVertex.V = (float)(((tMeshMakerPoint.V - tVMin) / tVSpan) * tTextureVCoefficient);
									}
									break;
								case MainTextureCoordinatesMapType.SurfaceUV:
									tRenderingVertex.U = (float)tMeshMakerPoint.U;
									tRenderingVertex.V = (float)tMeshMakerPoint.V;
									break;
							}
							switch (this.uv2MapType)
							{
								case NormalMapTextureCoordinatesMapType.FaceID:
									tRenderingVertex.U2 = tTextureCoordinates.X;
									tRenderingVertex.V2 = tTextureCoordinates.Y;
									break;
								case NormalMapTextureCoordinatesMapType.FaceUV:
									if (tIsRev)
									{
										tRenderingVertex.U2 = (float)(((tUMax - tMeshMakerPoint.U) / tUSpan) * tTextureUCoefficient);
										tRenderingVertex.V2 = (float)(((tMeshMakerPoint.V - tVMin) / tVSpan) * tTextureVCoefficient);
									}
									else
									{
										tRenderingVertex.U2 = (float)(((tMeshMakerPoint.U - tUMin) / tUSpan) * tTextureUCoefficient);
										tRenderingVertex.V2 = (float)(((tMeshMakerPoint.V - tVMin) / tVSpan) * tTextureVCoefficient);
									}
									break;
								case NormalMapTextureCoordinatesMapType.SurfaceUV:
									tRenderingVertex.U2 = (float)tMeshMakerPoint.U;
									tRenderingVertex.V2 = (float)tMeshMakerPoint.V;
									break;
							}
							switch (this.uv3MapType)
							{
								case AdditionalTextureCoordinatesMapType.FaceID:
									tRenderingVertex.U3 = tTextureCoordinates.X;
									tRenderingVertex.V3 = tTextureCoordinates.Y;
									break;
								case AdditionalTextureCoordinatesMapType.FaceUV:
									if (tIsRev)
									{
										tRenderingVertex.U3 = (float)(((tUMax - tMeshMakerPoint.U) / tUSpan) * tTextureUCoefficient);
										tRenderingVertex.V3 = (float)(((tMeshMakerPoint.V - tVMin) / tVSpan) * tTextureVCoefficient);
									}
									else
									{
										tRenderingVertex.U3 = (float)(((tMeshMakerPoint.U - tUMin) / tUSpan) * tTextureUCoefficient);
										tRenderingVertex.V3 = (float)(((tMeshMakerPoint.V - tVMin) / tVSpan) * tTextureVCoefficient);
									}
									break;
								case AdditionalTextureCoordinatesMapType.SurfaceUV:
									tRenderingVertex.U3 = (float)tMeshMakerPoint.U;
									tRenderingVertex.V3 = (float)tMeshMakerPoint.V;
									break;
							}
							inWriter.SetVertex(iMesh, tCount, ref tRenderingVertex);
							tCount++;
						}
					}
				}
				}
				WriteTriangleIndices(inWriter, iMesh, tMeshInfo);
				if (this.Parameters.GenerateEdges)
				{
					this.WriteEdges(inWriter, iMesh, tMeshInfo, inFaceList);
				}
				inWriter.SetMeshBox(iMesh, tBox);
			}
		}

		/// <summary>
		/// Returns the bounding box of the face's vertex U,V values. An empty list gives
		/// Range2D.Empty.
		/// </summary>
		private static Range2D GetUVRange(List<MeshMakerPoint> inMeshMakerPointList)
		{
			Range2D result = Range2D.Empty;
			for (int i = 0; i < inMeshMakerPointList.Count; i++)
			{
				MeshMakerPoint tMeshMakerPoint = inMeshMakerPointList[i];
				// The range uses the stored U,V values, not Po2D, because those are the surface
				// parameters that GetNormal and GetSize expect.
				result.Extend(tMeshMakerPoint.U, tMeshMakerPoint.V);
			}
			return result;
		}

		/// <summary>
		/// Returns the face's position indices written in this mesh: for a split face, those used
		/// by its triangle slice in first-use order; otherwise all of them.
		/// </summary>
		private List<int> GetWrittenPositionIds(MeshInfo inMeshInfo, int iFace)
		{
			// Used by WriteVertexes12 and WriteVertexes24; the richer writers run the same walk
			// inline.
			List<int> tIds = new List<int>();
			bool tIsStarting = inMeshInfo.StartingFaceSplited && iFace == inMeshInfo.StartingFaceIdInclusive;
			if (tIsStarting || inMeshInfo.EndingFaceSplited && iFace + 1 == inMeshInfo.EndingFaceIdExclusive)
			{
				List<int> tTrianglesIndices = this.triangleIndicesByFace[iFace];
				int tStart = tIsStarting ? inMeshInfo.StartingSplitedFaceStartingTriangleIdInclusive : inMeshInfo.EndingSplitedFaceStartingTriangleIdInclusive;
				int tEnd = tIsStarting ? inMeshInfo.StartingSplitedFaceEndingTriangleIdExclusive : inMeshInfo.EndingSplitedFaceEndingTriangleIdExclusive;
				HashSet<int> tSet = new HashSet<int>();
				for (int iTri = tStart; iTri < tEnd; iTri++)
				{
					// HashSet.Add returns false for an id already seen, so each id appears once,
					// in first-use order.
					if (tSet.Add(tTrianglesIndices[iTri]))
					{
						tIds.Add(tTrianglesIndices[iTri]);
					}
				}
			}
			else
			{
				// Face-local indices 0 to Count-1, the same order in which the index writer
				// expects them.
				for (int i = 0; i < this.positionsByFace[iFace].Count; i++)
				{
					tIds.Add(i);
				}
			}
			return tIds;
		}

		/// <summary>
		/// Writes the index buffer for one mesh. Face-local indices are shifted by tCount2, the
		/// number of positions already written for this mesh. For example, after a face with 4
		/// positions, the next face's triangle (0,1,2) is written as (4,5,6).
		/// </summary>
		protected void WriteTriangleIndices(IMeshFWriter inWriter, int iMesh, MeshInfo inMeshInfo)
		{
			int tForStart = this.TwoSides ? 2 : 1;
			// TrianglesCount is in index units, three per triangle, as counted when GenerateMesh
			// packs the faces.
			inWriter.GrowAndFillTriangleIndicesList(iMesh, inMeshInfo.TrianglesCount);
			int tCount = 0;
			int tCount2 = 0;
			// The second pass (i == 1) is the back side. It swaps the last two indices to reverse
			// the winding, and its vertices follow the front copies, because tCount2 keeps
			// growing.
			for (int i = 0; i < tForStart; i++)
			{
				for (int iFace = inMeshInfo.StartingFaceIdInclusive; iFace < inMeshInfo.EndingFaceIdExclusive; iFace++)
				{
					var tTrianglesIndices = this.triangleIndicesByFace[iFace];
					if (tTrianglesIndices.Count == 0)
					{
						continue;
					}
					// Whole-face triangle count. For a split face it is replaced below by the size
					// of the written slice.
					int tFaceTriangleCount = tTrianglesIndices.Count / 3;
					// The first triangle number for this face inside the mesh. Browsers use it to
					// map mesh triangles back to faces.
					int tFaceTriangleCount0 = tCount / 3;

					if (inMeshInfo.StartingFaceSplited && iFace == inMeshInfo.StartingFaceIdInclusive || inMeshInfo.EndingFaceSplited && iFace + 1 == inMeshInfo.EndingFaceIdExclusive)
					{
						int startTriIdInclusive = (inMeshInfo.StartingFaceSplited && iFace == inMeshInfo.StartingFaceIdInclusive) ? inMeshInfo.StartingSplitedFaceStartingTriangleIdInclusive : inMeshInfo.EndingSplitedFaceStartingTriangleIdInclusive;
						int endTriIdExclusive = (inMeshInfo.StartingFaceSplited && iFace == inMeshInfo.StartingFaceIdInclusive) ? inMeshInfo.StartingSplitedFaceEndingTriangleIdExclusive : inMeshInfo.EndingSplitedFaceEndingTriangleIdExclusive;
						// Only part of a split face is written. Its vertices are renumbered
						// densely, in the order they are first met, so they match the order in
						// which WriteVertexes32/40/48 emit them through their HashSet walk.
						Dictionary<int, int> tDico = new Dictionary<int, int>(inMeshInfo.StartingFaceSplited && iFace == inMeshInfo.StartingFaceIdInclusive ? inMeshInfo.StartingSplitedFacePositionsCount : inMeshInfo.EndingSplitedFacePositionsCount);
						// iTri is an index offset, so it steps by 3 and reads one triangle's three
						// corners each time.
						for (int iTri = startTriIdInclusive; iTri < endTriIdExclusive; iTri += 3)
						{
							var i1 = tTrianglesIndices[iTri];
							var i2 = tTrianglesIndices[iTri + 1];
							var i3 = tTrianglesIndices[iTri + 2];
							if (!tDico.TryGetValue(i1, out var tNewI1))
							{
								// A corner seen for the first time takes the next free vertex slot
								// of the mesh. This equals the position at which the writers put
								// that vertex during their first-use walk.
								tNewI1 = tCount2;
								tCount2++;
								tDico.Add(i1, tNewI1);
							}
							if (!tDico.TryGetValue(i2, out var tNewI2))
							{
								tNewI2 = tCount2;
								tCount2++;
								tDico.Add(i2, tNewI2);
							}
							if (!tDico.TryGetValue(i3, out var tNewI3))
							{
								tNewI3 = tCount2;
								tCount2++;
								tDico.Add(i3, tNewI3);
							}
							if (i == 1)
							{
								inWriter.SetTriangleIndices(iMesh, tCount, tNewI1, tNewI3, tNewI2);
							}
							else
							{
								inWriter.SetTriangleIndices(iMesh, tCount, tNewI1, tNewI2, tNewI3);
							}
							tCount += 3;
						}
						// The triangle count for Browsers must cover only the slice that was
						// written, not the whole face.
						tFaceTriangleCount = (endTriIdExclusive - startTriIdInclusive) / 3;
					}
					else
					{
						if (i == 1)
						{
							for (int iTri = 0; iTri < tTrianglesIndices.Count; iTri += 3)
							{
								// Each face-local index is shifted by the vertices already
								// written. The last two corners are swapped to reverse the winding
								// of the back copy.
								inWriter.SetTriangleIndices(iMesh, tCount, tTrianglesIndices[iTri] + tCount2, tTrianglesIndices[iTri + 2] + tCount2, tTrianglesIndices[iTri + 1] + tCount2);
								tCount += 3;
							}
						}
						else
						{
							for (int iTri = 0; iTri < tTrianglesIndices.Count; iTri += 3)
							{
								inWriter.SetTriangleIndices(iMesh, tCount, tTrianglesIndices[iTri] + tCount2, tTrianglesIndices[iTri + 1] + tCount2, tTrianglesIndices[iTri + 2] + tCount2);
								tCount += 3;
							}
						}
						// tCount2 grows by the face's full position count, which is the number of
						// vertices the writers emit for a face that is not split.
						tCount2 += this.positionsByFace[iFace].Count;
					}
					if (this.Browsers != null)
					{
						// Triangle numbers within the mesh for this face. For example, if 12
						// indices (4 triangles) came before, a face with 2 triangles registers 4
						// and 5.
						int[] tIndicesList = new int[tFaceTriangleCount];
						for (int tTriIndice = 0; tTriIndice < tIndicesList.Length; tTriIndice++)
						{
							tIndicesList[tTriIndice] = tTriIndice + tFaceTriangleCount0;
						}
						// Back-side triangles are registered under -iFace-1, so face 0 maps to -1
						// and never collides with the front id 0.
						this.Browsers[iMesh].AddTriangles(i == 1 ? -iFace-1 : iFace, tIndicesList);
					}
				}
			}
		}

		/// <summary>
		/// Collects every edge curve of the faces in this mesh once, by reference, so an edge
		/// shared by two faces becomes a single polyline. Faces with no positions add no edges.
		/// </summary>
		protected void WriteEdges(IMeshFWriter inWriter, int iMesh, MeshInfo inMeshInfo, IFacesContainer inFaceList)
		{
			// Reference comparison means one shared provider object is kept once, while separate
			// objects with equal values stay separate.
			HashSet<IEdgeCurveProvider> tEdgesSet = new HashSet<IEdgeCurveProvider>(new ReferenceEqualityComparer<IEdgeCurveProvider>());
			for (int iFace = inMeshInfo.StartingFaceIdInclusive; iFace < inMeshInfo.EndingFaceIdExclusive; iFace++)
			{
				var tPositions = this.positionsByFace[iFace];
				if (tPositions.Count == 0)
				{
					continue;
				}
				IFace tFace = inFaceList.GetFace(iFace);
				int tFaceBoundCount = tFace.FaceBoundCount;
				for (int iFaceBound = 0; iFaceBound < tFaceBoundCount; iFaceBound++)
				{
					IFaceBound tFaceBound = tFace.GetFaceBound(iFaceBound);
					// The out value from GetLoop is not needed here and is discarded.
					ILoop tLoop = tFaceBound.GetLoop(out _);
					int tLoopEdgeCurveProviderCount = tLoop.EdgeCurveProviderCount;
					for (int iEdge = 0; iEdge < tLoopEdgeCurveProviderCount; iEdge++)
					{
						IEdgeCurveProvider tCurveProvider = tLoop.GetEdgeCurveProvider(iEdge);
						if (tCurveProvider != null)
						{
							tEdgesSet.Add(tCurveProvider);
						}
					}
				}
			}
			int tPointCount = 0;
			int tIndicesCount = 0;
			List<PolylineCurve> tCurveList = new List<PolylineCurve>(tEdgesSet.Count);
			foreach (var tCurveProvider in tEdgesSet)
			{
				// The edge is re-sampled with the mesher's tolerances rather than taken from the
				// face triangulation, so edge points need not match mesh vertices.
				PolylineCurve tCurve = tCurveProvider.GetPolyline(this.Parameters.LinearTolerance, this.Parameters.AngularTolerance, null);
				// Curves with fewer than 2 points cannot make a segment and are dropped before the
				// buffers are sized.
				if (tCurve != null && tCurve.Count >= 2)
				{
					tCurveList.Add(tCurve);
					tPointCount += tCurve.Count;
					// A polyline of n points gives n-1 segments of 2 indices each. For example, 5
					// points give 8 indices.
					tIndicesCount += (tCurve.Count - 1) * 2;
				}
			}
			// Buffers are sized from the totals gathered above, before any vertex is written, so
			// the write loop never grows them.
			inWriter.GrowAndFillEdgeVertexList(iMesh, tPointCount);
			inWriter.GrowAndFillEdgeIndicesList(iMesh, tIndicesCount);
			int tPointIdx = 0;
			int tIndicesIdx = 0;
			// Edge vertices carry positions only. Edges are written once per mesh, not once per
			// side, and a face split across meshes gives its edges to every mesh that contains it.
			RenderingVertex12 tRenderingVertex = new RenderingVertex12();
			for (int i = 0; i < tCurveList.Count; i++)
			{
				PolylineCurve tCurve = tCurveList[i];
				for (int j = 0; j < tCurve.Count; j++)
				{
					var tPoint = tCurve[j];
					tRenderingVertex.X = (float)tPoint.X;
					tRenderingVertex.Y = (float)tPoint.Y;
					tRenderingVertex.Z = (float)tPoint.Z;
					inWriter.SetEdgeVertex(iMesh, tPointIdx, ref tRenderingVertex);
					if (j > 0)
					{
						// Each segment joins the previous point to this one. Indices are global
						// across curves, and curves are never joined to each other.
						inWriter.SetEdgeIndices(iMesh, tIndicesIdx, tPointIdx - 1, tPointIdx);
						tIndicesIdx += 2;
					}
					tPointIdx++;
				}
			}
		}

		/// <summary>
		/// Setting the same value again does nothing. False limits the output to positions only
		/// (the 12-byte layout).
		/// </summary>
		public bool FillNormals
		{
			get
			{
				return this.fillNormals;
			}
			set
			{
				// The setter only records the flag; it takes effect the next time GenerateMesh
				// chooses the vertex layout.
				if (value == this.fillNormals)
				{
					return;
				}
				this.fillNormals = value;
			}
		}

		protected BaseBrepMeshMaker(MeshMakerParameter inParameters, ISceneObject inOwner, TFacesContainer inFacesContainer)
			: base(inParameters, inOwner, inFacesContainer)
		{
			// The map types are read once here, so later changes to the parameter object do not
			// affect this maker.
			uv0MapType = inParameters.UV0MapType;
			uv2MapType = inParameters.UV2MapType;
			uv3MapType = inParameters.UV3MapType;
		}

		/// <summary>
		/// Any exception while generating is logged, and the method returns false instead of
		/// throwing.
		/// </summary>
		protected override bool TesselateShape(TFacesContainer inFacesContainer, IMeshFWriter inWriter, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			try
			{
				// Exceptions that GenerateMesh itself lets out, such as cancellation or the
				// AggregateException from ForRange, are caught below, logged and turned into
				// false.
				return this.GenerateMesh(inFacesContainer, inWriter, inCancellationToken, inProgress);
			}
			catch (Exception tEx)
			{
				this.Exception("MeshMakerTessellationException.TesselateShape", tEx);
				return false;
			}
		}

		/// <summary>
		/// Returns null when hole removal is off, and every caller checks for null before using the
		/// simplifier.
		/// </summary>
		protected virtual IBrepSimplifier CreateBrepSimplifier()
		{
			if (this.Parameters.RemoveHoles)
			{
				// Subclasses may override this to return another simplifier, or null to turn the
				// simplifier off.
				return new BrepSimplifier(true, this.Parameters.RemoveHolesRadius);
			}
			return null;
		}

		/// <summary>
		/// Faces are split by range partitions. Exceptions from every partition are collected and
		/// thrown together as one AggregateException after the loop ends.
		/// </summary>
		private static ParallelLoopResult ForRange(int inFromInclusive, int inToExclusive, Action<int, int> inAction, ParallelOptions inParallelOptions)
		{
			// The framework chooses the size of each contiguous range; every range runs on one
			// worker, in face order.
			var partitioner = Partitioner.Create(inFromInclusive, inToExclusive);
			var exceptions = new ConcurrentQueue<Exception>();
			var result = Parallel.ForEach(partitioner, inParallelOptions, (range) =>
			{
				try
				{
					// The action receives a half-open range: Item1 inclusive, Item2 exclusive.
					inAction(range.Item1, range.Item2);
				}
				catch (Exception tEx)
				{
					// An OperationCanceledException thrown inside the action is caught here as
					// well, so cancellation inside a range reaches the caller wrapped in the
					// AggregateException.
					exceptions.Enqueue(tEx);
				}
			});
			if (exceptions.Count > 0)
			{
				throw new AggregateException("BaseBrepMeshMaker.GenerateMesh : Exception(s) in ForRange", exceptions);
			}
			return result;
		}

		/// <summary>
		/// For example, the range 0 to 10 with size 4 gives (0,4), (4,8) and (8,10).
		/// </summary>
		private static IEnumerable<Tuple<int, int>> CreateRanges(int fromInclusive, int toExclusive, int rangeSize)
		{
			// rangeSize must be positive; with 0 the loop never advances.
			for (int i = fromInclusive; i < toExclusive; i += rangeSize)
			{
				var from = i;
				var to = i + rangeSize;
				if (to > toExclusive) to = toExclusive;
				yield return Tuple.Create(from, to);
			}
		}

		/// <summary>
		/// Per-face buffers are allocated up front, one per face, so parallel workers write only to
		/// their own face slot and need no locking.
		/// </summary>
		private bool GenerateMesh(TFacesContainer inFacesContainer, IMeshFWriter inWriter, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			GalriVo.Base.Geometry.Color.Reset();
			var tNumberOfFaces = inFacesContainer.FacesCount;
			// Earlier buffers are dropped, so each call starts with empty lists and the writers
			// see only this call's faces.
			this.positionsByFace = new List<List<MeshMakerPoint>>(tNumberOfFaces);
			this.triangleIndicesByFace = new List<List<int>>(tNumberOfFaces);
			for (int i = 0; i < tNumberOfFaces; i++)
			{
				this.positionsByFace.Add(new List<MeshMakerPoint>());
				this.triangleIndicesByFace.Add(new List<int>());
			}
			// Created once per call and shared by all faces and threads.
			IBrepSimplifier tBrepSimplifier = this.CreateBrepSimplifier();
			if (tBrepSimplifier != null)
			{
				// The simplifier is prepared once, before any face is meshed, so SkipFace gives
				// the same answers on every thread.
				tBrepSimplifier.Prepare(inFacesContainer);
			}

			// Progress is scaled against the face count times 100.
			double tProgressEnd = tNumberOfFaces * 100.0;
			if (this.Parameters.ParallelProcessing)
			{
				var tProgress = 0;
				var tPO = new ParallelOptions
				{
					CancellationToken = inCancellationToken,
					MaxDegreeOfParallelism = Environment.ProcessorCount * 2
				};
				ForRange(0, tNumberOfFaces, (start, end) => 
				{
					// There are three branches: a face filter, a simplifier without a filter, and
					// neither. With a filter, faces not listed stay empty, and the simplifier is
					// asked only about listed faces.
					if (this.Parameters.FacesToTesselate != null)
					{
						for (int i = start; i < end; i++)
						{
							// The progress counter is shared across partitions and is updated
							// atomically.
							Interlocked.Increment(ref tProgress);
							if (inProgress != null)
							{
								inProgress.Report(new ProgressValue((int)(tProgress / tProgressEnd)));
							}

							// The filter is checked per face, so its lookup cost is paid once for
							// every face index.
							if (this.Parameters.FacesToTesselate.Contains(i))
							{
								if (tBrepSimplifier != null && tBrepSimplifier.SkipFace(i))
								{
									continue;
								}
								try
								{
									// A failing face is logged and left empty, and meshing
									// continues with the other faces. Cancellation is checked only
									// after a face that was attempted succeeds.
									this.CreateMeshOnFace(inFacesContainer.GetFace(i), i, tBrepSimplifier);
								}
								catch (MeshMakerTessellationException inTEx)
								{
									this.Exception("BaseBrepMeshMaker.GenerateMesh", inTEx);
									continue;
								}
								catch (global::System.Exception inEx)
								{
									this.Exception("BaseBrepMeshMaker.GenerateMesh", inEx);
									continue;
								}
								// tPO.CancellationToken is inCancellationToken, set in the options
								// above.
								tPO.CancellationToken.ThrowIfCancellationRequested();
							}
						}
					}
					else if (tBrepSimplifier != null)
					{
						for (int i = start; i < end; i++)
						{
							Interlocked.Increment(ref tProgress);
							if (inProgress != null)
							{
								inProgress.Report(new ProgressValue((int)(tProgress / tProgressEnd)));
							}

							// Faces the simplifier skips keep empty buffers and are written as
							// nothing.
							if (tBrepSimplifier.SkipFace(i))
							{
								continue;
							}
							try
							{
								this.CreateMeshOnFace(inFacesContainer.GetFace(i), i, tBrepSimplifier);
							}
							catch (MeshMakerTessellationException inTEx)
							{
								this.Exception("BaseBrepMeshMaker.GenerateMesh", inTEx);
								continue;
							}
							catch (global::System.Exception inEx)
							{
								this.Exception("BaseBrepMeshMaker.GenerateMesh", inEx);
								continue;
							}
							tPO.CancellationToken.ThrowIfCancellationRequested();
						}
					}
					else
					{
						// With no filter and no simplifier, every face is meshed.
						for (int i = start; i < end; i++)
						{
							Interlocked.Increment(ref tProgress);
							if (inProgress != null)
							{
								inProgress.Report(new ProgressValue((int)(tProgress / tProgressEnd)));
							}

							try
							{
								this.CreateMeshOnFace(inFacesContainer.GetFace(i), i, tBrepSimplifier);
							}
							catch (MeshMakerTessellationException inTEx)
							{
								this.Exception("BaseBrepMeshMaker.GenerateMesh", inTEx);
								continue;
							}
							catch (global::System.Exception inEx)
							{
								this.Exception("BaseBrepMeshMaker.GenerateMesh", inEx);
								continue;
							}
							tPO.CancellationToken.ThrowIfCancellationRequested();
						}
					}
				}, tPO);
				// The token is checked again after the parallel loop, so a cancellation that
				// Parallel.ForEach did not surface still stops the work before the writing step.
				inCancellationToken.ThrowIfCancellationRequested();
			}
			else
			{
				// The sequential path has the same three branches as the parallel one, working in
				// face order on the calling thread.
				if (this.Parameters.FacesToTesselate != null)
				{
					for (int i = 0; i < tNumberOfFaces; i++)
					{
						if (inProgress != null)
						{
							inProgress.Report(new ProgressValue((int)(i / tProgressEnd)));
						}

						if (this.Parameters.FacesToTesselate.Contains(i))
						{
							if (tBrepSimplifier != null && tBrepSimplifier.SkipFace(i))
							{
								continue;
							}
							try
							{
								this.CreateMeshOnFace(inFacesContainer.GetFace(i), i, tBrepSimplifier);
							}
							catch (MeshMakerTessellationException inTEx)
							{
								this.Exception("BaseBrepMeshMaker.GenerateMesh", inTEx);
								continue;
							}
							catch (global::System.Exception inEx)
							{
								this.Exception("BaseBrepMeshMaker.GenerateMesh", inEx);
								continue;
							}
							inCancellationToken.ThrowIfCancellationRequested();
						}
					}
				}
				else if (tBrepSimplifier != null)
				{
					for (int i = 0; i < tNumberOfFaces; i++)
					{
						if (inProgress != null)
						{
							inProgress.Report(new ProgressValue((int)(i / tProgressEnd)));
						}

						if (tBrepSimplifier.SkipFace(i))
						{
							continue;
						}
						try
						{
							this.CreateMeshOnFace(inFacesContainer.GetFace(i), i, tBrepSimplifier);
						}
						catch (MeshMakerTessellationException inTEx)
						{
							this.Exception("BaseBrepMeshMaker.GenerateMesh", inTEx);
							continue;
						}
						catch (global::System.Exception inEx)
						{
							// This branch and the last one log under the title "Exception" instead
							// of the method name.
							this.Exception("Exception", inEx);
							continue;
						}
						inCancellationToken.ThrowIfCancellationRequested();
					}
				}
				else
				{
					for (int i = 0; i < tNumberOfFaces; i++)
					{
						if (inProgress != null)
						{
							inProgress.Report(new ProgressValue((int)(i / tProgressEnd)));
						}

						try
						{
							this.CreateMeshOnFace(inFacesContainer.GetFace(i), i, tBrepSimplifier);
						}
						catch (MeshMakerTessellationException inTEx)
						{
							this.Exception("BaseBrepMeshMaker.GenerateMesh", inTEx);
							continue;
						}
						catch (global::System.Exception inEx)
						{
							this.Exception("Exception", inEx);
							continue;
						}
						inCancellationToken.ThrowIfCancellationRequested();
					}
				}
			}

			// Faces are packed, in order, into meshes of fewer than inWriter.PositionsMax
			// positions each. Every MeshInfo records a face range [Starting, Ending) and its
			// position and index counts. With TwoSides the faces are walked twice, because the
			// back copy repeats every position.
			var tMeshInfoList = new List<MeshInfo>(5);
			// The writer's per-mesh vertex limit, used as the packing bound below.
			var tMax = inWriter.PositionsMax;
			var tPositionsCount = 0;
			var tTrianglesCount = 0;
			var tForStart = this.TwoSides ? 2 : 1;
			// The first MeshInfo always exists, even with no faces; its end and counts are set
			// after the loop.
			tMeshInfoList.Add(new MeshInfo { StartingFaceIdInclusive = 0 });
			// In the second pass the running totals carry on from the first, so back copies are
			// packed after all front copies and can open new meshes of their own.
			for (int i = 0; i < tForStart; i++)
			{
				for (int tFaceIndex = 0; tFaceIndex < this.positionsByFace.Count; tFaceIndex++)
				{
					var tPoints = this.positionsByFace[tFaceIndex];
					var tIndices = this.triangleIndicesByFace[tFaceIndex];

					int tPositionsCountFromFace = tPoints.Count;
					// This is an index count, three per triangle, not a triangle count.
					int tTrianglesCountFromFace = tIndices.Count;

					// A face with more positions than the limit is cut by triangles into several
					// meshes. That face then ends one MeshInfo (EndingFaceSplited) and starts the
					// next (StartingFaceSplited).
					if (tPositionsCountFromFace > tMax)
					{
						var tPositionsList = this.positionsByFace[tFaceIndex];
						var tTrianglesIndices = this.triangleIndicesByFace[tFaceIndex];
						HashSet<int> tUsedPointsSet = new HashSet<int>();
						int tUsedTriangleCount = 0;
						for (int iTri = 0; iTri < tTrianglesIndices.Count; iTri += 3)
						{
							// A new mesh is opened while 3 slots are still free, so the next
							// triangle's vertices never push the count past tMax. For example,
							// with tMax 100 and 97 positions already in use, the mesh is closed
							// before the triangle is added.
							if (tPositionsCount + tUsedPointsSet.Count + 3 >= tMax)
							{
								MeshInfo tMeshInfo = tMeshInfoList[tMeshInfoList.Count - 1];
								// The split face belongs to the mesh being closed, so the
								// exclusive end is one past it.
								tMeshInfo.EndingFaceIdExclusive = tFaceIndex + 1;
								tMeshInfo.PositionsCount = tPositionsCount + tUsedPointsSet.Count;
								tMeshInfo.TrianglesCount = tTrianglesCount + tUsedTriangleCount;
								tMeshInfo.EndingFaceSplited = true;
								// iTri is an offset into the face's index list, not a triangle
								// number. Triangle ranges stored in MeshInfo are therefore in
								// index units, and they step by 3.
								tMeshInfo.EndingSplitedFaceEndingTriangleIdExclusive = iTri;
								tMeshInfo.EndingSplitedFacePositionsCount = tUsedPointsSet.Count;
								tMeshInfo.EndingSplitedFaceTrianglesCount = tUsedTriangleCount;

								tMeshInfoList.Add(new MeshInfo
								{
									StartingFaceIdInclusive = tFaceIndex,
									StartingFaceSplited = true,
									StartingSplitedFaceStartingTriangleIdInclusive = iTri
								});
								tPositionsCount = 0;
								tTrianglesCount = 0;
								tUsedPointsSet.Clear();
								tUsedTriangleCount = 0;
							}
							// A position that earlier triangles in this slice already used is not
							// counted again.
							tUsedPointsSet.Add(tTrianglesIndices[iTri]);
							tUsedPointsSet.Add(tTrianglesIndices[iTri + 1]);
							tUsedPointsSet.Add(tTrianglesIndices[iTri + 2]);
							// This counts indices, not triangles, so TrianglesCount holds the
							// index count that GrowAndFillTriangleIndicesList receives.
							tUsedTriangleCount += 3;
						}
						// When the face has no triangles the set stays empty, and the face falls
						// through to the whole-face check.
						if (tUsedPointsSet.Count > 0)
						{
							// The leftover part of the split face starts the running totals for
							// the next mesh. continue skips the whole-face check below, so the
							// face is not counted twice.
							tPositionsCount = tUsedPointsSet.Count;
							tTrianglesCount = tUsedTriangleCount;

							MeshInfo tMeshInfo = tMeshInfoList[tMeshInfoList.Count - 1];
							tMeshInfo.StartingSplitedFaceEndingTriangleIdExclusive = tTrianglesIndices.Count;
							tMeshInfo.StartingSplitedFacePositionsCount = tUsedPointsSet.Count;
							tMeshInfo.StartingSplitedFaceTrianglesCount = tUsedTriangleCount;
							continue;
						}
					}
					// A whole face that would reach the limit moves, in full, to a new mesh. A
					// face with more positions than tMax but no triangles falls through to here.
					if (tPositionsCount + tPositionsCountFromFace >= tMax)
					{
						MeshInfo tMeshInfo = tMeshInfoList[tMeshInfoList.Count - 1];
						// The face that does not fit is excluded from the mesh being closed.
						tMeshInfo.EndingFaceIdExclusive = tFaceIndex;
						tMeshInfo.PositionsCount = tPositionsCount;
						tMeshInfo.TrianglesCount = tTrianglesCount;

						tMeshInfoList.Add(new MeshInfo { StartingFaceIdInclusive = tFaceIndex });
						// The new mesh starts with this face's counts. For example, with tMax
						// 1000, 900 positions in use and a face of 150, the mesh closes at 900 and
						// the next one starts at 150.
						tPositionsCount = tPositionsCountFromFace;
						tTrianglesCount = tTrianglesCountFromFace;
					}
					else
					{
						tPositionsCount += tPositionsCountFromFace;
						tTrianglesCount += tTrianglesCountFromFace;
					}
				}
			}
			// The last open MeshInfo takes everything up to the final face.
			MeshInfo tMeshInfo2 = tMeshInfoList[tMeshInfoList.Count - 1];
			// The last mesh always ends at the face count, including faces reached only in the
			// second pass.
			tMeshInfo2.EndingFaceIdExclusive = this.positionsByFace.Count;
			tMeshInfo2.PositionsCount = tPositionsCount;
			tMeshInfo2.TrianglesCount = tTrianglesCount;
			// Browsers must match the final MeshInfo list before writing, because
			// WriteTriangleIndices adds triangles to Browsers[iMesh].
			this.Browsers = GenerateBrowsers(inFacesContainer, tMeshInfoList);
			// The vertex layout grows step by step: positions (12), then normals (24), then main
			// UV (32), then normal-map UV (40), then additional UV (48). Each larger size needs
			// all the smaller flags, so a set uv3MapType has no effect without the uv2
			// coordinates.
			var tSize = RenderingVertexSize.Bytes12;
			if (this.fillNormals)
			{
				tSize = RenderingVertexSize.Bytes24;
				if (this.fillTextureCoordinates)
				{
					tSize = RenderingVertexSize.Bytes32;
					if (this.uv2MapType != NormalMapTextureCoordinatesMapType.None)
					{
						tSize = RenderingVertexSize.Bytes40;
						if (this.uv3MapType != AdditionalTextureCoordinatesMapType.None)
						{
							tSize = RenderingVertexSize.Bytes48;
						}
					}
				}
			}
			// Exactly one writer runs, and it writes every mesh in tMeshInfoList.
			switch (tSize)
			{
				case RenderingVertexSize.Bytes12:
					this.WriteVertexes12(tMeshInfoList, inWriter, inFacesContainer);
					break;
				case RenderingVertexSize.Bytes24:
					this.WriteVertexes24(tMeshInfoList, inWriter, inFacesContainer);
					break;
				case RenderingVertexSize.Bytes32:
					this.WriteVertexes32(tMeshInfoList, inWriter, inFacesContainer);
					break;
				case RenderingVertexSize.Bytes40:
					this.WriteVertexes40(tMeshInfoList, inWriter, inFacesContainer);
					break;
				case RenderingVertexSize.Bytes48:
					this.WriteVertexes48(tMeshInfoList, inWriter, inFacesContainer);
					break;
			}
			// True is returned even when some faces failed and were left empty; those failures
			// were only logged.
			return true;
		}

		/// <summary>
		/// Same as the MeshMakerTriangulation overload, for a PartitionModel.
		/// </summary>
		protected void AddFacetsToMesh(int inFaceId, PartitionModel inTriangles)
		{
			var tPointList = this.positionsByFace[inFaceId];
			tPointList.Capacity += inTriangles.VertexList.Count;
			var tIndicesList = this.triangleIndicesByFace[inFaceId];
			tIndicesList.Capacity += inTriangles.FacetList.Count * 3;
			Dictionary<int, int> tDictionary = new Dictionary<int, int>(inTriangles.VertexList.Count);
			foreach (var tPartitionVertex in inTriangles.VertexList)
			{
				// The point's own Id is the key that facets refer to, so ids must be unique within
				// this model.
				tDictionary.Add(tPartitionVertex.Point.Id, tPointList.Count);
				tPointList.Add(tPartitionVertex.Point);
			}
			foreach (var tFacet in inTriangles.FacetList)
			{
				tIndicesList.Add(tDictionary[tFacet.Vertex1Id]);
				tIndicesList.Add(tDictionary[tFacet.Vertex2Id]);
				tIndicesList.Add(tDictionary[tFacet.Vertex3Id]);
			}


		}

		private static List<Vertex> FromPartition(MeshMakerPointList inMeshMakerPointList)
		{
			List<Vertex> tPointList = new List<Vertex>(inMeshMakerPointList.Count);
			for (int i = 0; i < inMeshMakerPointList.Count; i++)
			{
				MeshMakerPoint tMeshMakerPoint = inMeshMakerPointList[i];
				// Po2D is used, not U,V, because this feeds the 2D triangulation.
				tPointList.Add(new Vertex(tMeshMakerPoint.Po2D.X, tMeshMakerPoint.Po2D.Y));
			}
			return tPointList;
		}

		/// <summary>
		/// The loops are cleaned in place at 1e-7 before triangulation, so the callers' lists
		/// change. Each contour gets its own marker, starting at 1, and empty inner loops are
		/// skipped.
		/// </summary>
		internal static bool Triangulate(int inFaceId, IUVSpaceTransformer inSurface, MeshMakerPointList outerVertexes, List<MeshMakerPointList> inInnerLoops, MeshMakerPointList inSteinerPoints, FacetOrientation inOrientation, QualityMesher inQualityMesher, ref int shift, out MeshMakerTriangulation outTriangulation)
		{
			outerVertexes.Clean(1.0E-07);
			if (outerVertexes.Count < 3)
			{
				outTriangulation = null;
				return false;
			}
			if (inInnerLoops != null)
			{
				for (int i = 0; i < inInnerLoops.Count; i++)
				{
					inInnerLoops[i].Clean(1.0E-07);
				}
			}
			int tMarker = 1;
			outTriangulation = null;
			// The total is only a capacity hint for the Polygon; empty inner loops add 0.
			int tPointsCount = outerVertexes.Count;
			if (inInnerLoops != null)
			{
				for (int i = 0; i < inInnerLoops.Count; i++)
				{
					tPointsCount += inInnerLoops[i].Count;
				}
			}
			if (inSteinerPoints != null)
			{
				tPointsCount += inSteinerPoints.Count;
			}
			Polygon polygon = new Polygon(tPointsCount);
			// The outer contour gets marker 1; inner contours take 2 and up, in list order.
			Algos.TriangleNet.Geometry.Contour tOuterContour = new Algos.TriangleNet.Geometry.Contour(FromPartition(outerVertexes), tMarker++);
			polygon.Add(tOuterContour);
			if (inInnerLoops != null)
			{
				for (int i = 0; i < inInnerLoops.Count; i++)
				{
					MeshMakerPointList tInnerLoop = inInnerLoops[i];
					if (tInnerLoop.Count != 0)
					{
						Algos.TriangleNet.Geometry.Contour tInnerContour = new Algos.TriangleNet.Geometry.Contour(FromPartition(tInnerLoop), tMarker++);
						polygon.AddHole(tInnerContour);
					}
				}
			}
			if (inSteinerPoints != null)
			{
				for (int i = 0; i < inSteinerPoints.Count; i++)
				{
					Point2D tPoint = inSteinerPoints[i].Po2D;
					// Steiner points are added as free vertices, not as part of any contour.
					polygon.Add(new Vertex(tPoint.X, tPoint.Y));
				}
			}
			IMesh tMesh = Triangulate(polygon, inQualityMesher);
			if (tMesh == null || tMesh.Triangles.Count == 0)
			{
				return false;
			}
			// shift is the shared id counter, so vertex ids continue across triangulations on the
			// same face.
			if (!ToTriangulation(tMesh, inOrientation, inSurface, ref shift, out outTriangulation))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Holes and Steiner points are attached to inOuter itself, so the caller's polygon object
		/// is changed by this call.
		/// </summary>
		internal bool Triangulate(Poly2Tri.Polygon inOuter, List<Poly2Tri.Polygon> inInners, List<TriangulationPoint> inSteinerPoints, FacetOrientation inOrientation, double inLinearTolerance, Surface.Topology inTopology, IUVSpaceTransformer inTransform, ref int ioUniqueId, out MeshMakerTriangulation outTriangulation)
		{
			outTriangulation = null;
			// The point check runs before any hole is attached, so a degenerate outer loop leaves
			// inOuter unchanged.
			if (inOuter.Points.Count < 3)
			{
				return false;
			}
			if (inInners != null)
			{
				for (int i = 0; i < inInners.Count; i++)
				{
					inOuter.AddHole(inInners[i]);
				}
			}
			if (inSteinerPoints != null)
			{
				inOuter.AddSteinerPoints(inSteinerPoints);
			}
			return Triangulate(inOuter, inOrientation, inLinearTolerance, inTopology, inTransform, ref ioUniqueId, out outTriangulation);
		}

		/// <summary>
		/// The no-hole cases with 3 points, or 4 points whose diagonals cross, are triangulated
		/// directly, without Poly2Tri. Points with ids 0 to 3 are used here and ioUniqueId is not
		/// advanced.
		/// </summary>
		internal static bool Triangulate(Poly2Tri.Polygon inOuter, FacetOrientation inOrientation, double inLinearTolerance, Surface.Topology inTopology, IUVSpaceTransformer inTransform, ref int ioUniqueId, out MeshMakerTriangulation outTriangulation)
		{
			outTriangulation = null;
			if (inOuter.Points.Count < 3)
			{
				return false;
			}
			if (inOuter.Holes == null || inOuter.Holes.Count == 0)
			{
				// A 4-point polygon whose diagonals do not cross falls through to Poly2Tri below.
				if (inOuter.Points.Count == 4)
				{
					var tPoint0 = inOuter.Points[0];
					var tPoint1 = inOuter.Points[1];
					var tPoint2 = inOuter.Points[2];
					var tPoint3 = inOuter.Points[3];
					Point2D tP0 = new Point2D(tPoint0.X, tPoint0.Y);
					Point2D tP1 = new Point2D(tPoint1.X, tPoint1.Y);
					Point2D tP2 = new Point2D(tPoint2.X, tPoint2.Y);
					Point2D tP3 = new Point2D(tPoint3.X, tPoint3.Y);

					// These points get no U,V values, unlike those built by ToTriangulation.
					MeshMakerPoint tMP0 = new MeshMakerPoint(0, tP0, inTransform.GetPoint(tP0.X, tP0.Y));
					MeshMakerPoint tMP1 = new MeshMakerPoint(1, tP1, inTransform.GetPoint(tP1.X, tP1.Y));
					MeshMakerPoint tMP2 = new MeshMakerPoint(2, tP2, inTransform.GetPoint(tP2.X, tP2.Y));
					MeshMakerPoint tMP3 = new MeshMakerPoint(3, tP3, inTransform.GetPoint(tP3.X, tP3.Y));

					outTriangulation = new MeshMakerTriangulation();
					// The quad is split here only when its diagonals cross; otherwise Poly2Tri
					// meshes it below. If the 0-2 diagonal also touches a side, the quad is split
					// along 1-3 instead.
					if (Point2D.Intersects(ref tP0, ref tP2, ref tP1, ref tP3))
					{
						if (Point2D.Intersects(ref tP0, ref tP2, ref tP0, ref tP1) ||
							Point2D.Intersects(ref tP0, ref tP2, ref tP1, ref tP2) ||
							Point2D.Intersects(ref tP0, ref tP2, ref tP2, ref tP3) ||
							Point2D.Intersects(ref tP0, ref tP2, ref tP3, ref tP0))
						{
							// Split along diagonal 1-3, giving triangles (0,1,3) and (3,2,1).
							outTriangulation.AddFacet(tMP0, tMP1, tMP3, inOrientation);
							outTriangulation.AddFacet(tMP3, tMP2, tMP1, inOrientation);
						}
						else
						{
							// Split along diagonal 0-2, giving triangles (0,1,2) and (0,2,3).
							outTriangulation.AddFacet(tMP0, tMP1, tMP2, inOrientation);
							outTriangulation.AddFacet(tMP0, tMP2, tMP3, inOrientation);
						}
						return true;
					}
				}
				else if (inOuter.Points.Count == 3)
				{
					var tPoint0 = inOuter.Points[0];
					var tPoint1 = inOuter.Points[1];
					var tPoint2 = inOuter.Points[2];
					Point2D tP0 = new Point2D(tPoint0.X, tPoint0.Y);
					Point2D tP1 = new Point2D(tPoint1.X, tPoint1.Y);
					Point2D tP2 = new Point2D(tPoint2.X, tPoint2.Y);
					// Three collinear points cannot form a triangle, so failure is reported.
					if (new Vector2D(tP0, tP1).IsParallelTo(new Vector2D(tP0, tP2), false))
					{
						// The error is logged and no triangulation is returned.
						LogHelper.Log("Poly2Tri.P2T.Triangulate", "Points are aligned!", LogType.Error);
						return false;
					}
					MeshMakerPoint tMP0 = new MeshMakerPoint(0, tP0, inTransform.GetPoint(tP0.X, tP0.Y));
					MeshMakerPoint tMP1 = new MeshMakerPoint(1, tP1, inTransform.GetPoint(tP1.X, tP1.Y));
					MeshMakerPoint tMP2 = new MeshMakerPoint(2, tP2, inTransform.GetPoint(tP2.X, tP2.Y));

					outTriangulation = new MeshMakerTriangulation();
					outTriangulation.AddFacet(tMP0, tMP1, tMP2, inOrientation);
					return true;
				}
			}
			try
			{
				// P2T.Triangulate fills inOuter.Triangles, which are read right after. Any
				// exception is logged and reported as failure rather than thrown.
				P2T.Triangulate(inOuter);
			}
			catch (global::System.Exception tEx)
			{
				LogHelper.Exception("Poly2Tri.P2T.Triangulate", tEx);
				return false;
			}
			if (!ToTriangulation(inOuter.Triangles, inOrientation, inTransform, ref ioUniqueId, out outTriangulation))
			{
				return false;
			}
			return true;
		}

		internal static bool Triangulate(Algos.TriangleNet.Geometry.Contour inOuter, List<Algos.TriangleNet.Geometry.Contour> inInners, QualityMesher inQualityMesher, FacetOrientation inOrientation, IUVSpaceTransformer inTransform, ref int ioUniqueId, out MeshMakerTriangulation outTriangulation)
		{
			outTriangulation = null;
			Polygon tPolygon = new Polygon();
			// The Polygon is built from the caller's contour objects, which are also reused for
			// the fallback.
			tPolygon.Add(inOuter);
			if (inInners != null)
			{
				for (int i = 0; i < inInners.Count; i++)
				{
					tPolygon.AddHole(inInners[i]);
				}
			}
			// The point count is taken after the holes are added, so it covers all contours.
			if (tPolygon.Points.Count < 3)
			{
				return false;
			}
			var tMesh = Triangulate(tPolygon, inQualityMesher);
			// The TriangleNet result is thrown away for the Delaunay2D fallback when it has fewer
			// triangles than a quarter of the input points. For example, with 40 points and fewer
			// than 10 triangles, the fallback is used.
			if (tMesh == null || tMesh.Triangles.Count == 0 ||  tPolygon.Points.Count / 4 > tMesh.Triangles.Count)
			{
				// The fallback receives the original contours, not the failed TriangleNet mesh.
				if (!Delaunay2D.Triangulate(inTransform, inOuter, inInners, inOrientation, ref ioUniqueId, out outTriangulation))
				{
					return false;
				}
				return true;
			}
			if (!ToTriangulation(tMesh, inOrientation, inTransform, ref ioUniqueId, out outTriangulation))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Unlike the contour overload, only a null or empty TriangleNet result sends this one to
		/// the Delaunay2D fallback.
		/// </summary>
		internal static bool Triangulate(Polygon inPolygon, QualityMesher inQualityMesher, FacetOrientation inOrientation, I2DSpaceTransformer inTransform, ref int ioUniqueId, out MeshMakerTriangulation outTriangulation)
		{
			var tMesh = Triangulate(inPolygon, inQualityMesher);
			if (tMesh != null && tMesh.Triangles.Count > 0)
			{
				if (!ToTriangulation(tMesh, inOrientation, inTransform, ref ioUniqueId, out outTriangulation))
				{
					return false;
				}
				return true;
			}
			if (!Delaunay2D.Triangulate(inTransform, inPolygon, inOrientation, ref ioUniqueId, out outTriangulation))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Any exception from the triangulator is turned into null, and callers treat null as
		/// failure.
		/// </summary>
		internal static IMesh Triangulate(Polygon inPolygon, QualityMesher inQualityMesher)
		{
			try
			{
				// The shared static options are used, so every caller gets the same constraint
				// settings.
				return inPolygon.Triangulate(options, inQualityMesher);
			}
			catch
			{
				// The bare catch also swallows non-CLS exceptions; the failure is reported only as
				// null.
				return null;
			}
		}

		/// <summary>
		/// Triangulates with Delaunay2D and writes the result to a JSON file for inspection.
		/// Steiner points get loop id -1.
		/// </summary>
		internal static void TestDelaunayTriangulator(MeshMakerPointList inMeshMakerPointList, List<MeshMakerPointList> inMeshMakerPointListList, MeshMakerPointList inMeshMakerPointList2)
		{
			// The outer loop takes loop id 0 and inner loops take 1 and up.
			int marker = 0;
			List<Algos.Triangulation.Point> tPointList = new List<Algos.Triangulation.Point>();
			List<Contour> tContourList = new List<Contour>();
			{
				Contour tContour = BaseBrepMeshMaker<TFacesContainer>.ToPoints(inMeshMakerPointList, false, marker++);
				tPointList.AddRange(tContour.Points);
				tContourList.Add(tContour);
			}
			if (inMeshMakerPointListList != null)
			{
				for (int i = 0; i < inMeshMakerPointListList.Count; i++)
				{
					Contour tContour = BaseBrepMeshMaker<TFacesContainer>.ToPoints(inMeshMakerPointListList[i], true, marker++);
					tPointList.AddRange(tContour.Points);
					tContourList.Add(tContour);
				}
			}
			if (inMeshMakerPointList2 != null)
			{
				for (int i = 0; i < inMeshMakerPointList2.Count; i++)
				{
					var tPoint = inMeshMakerPointList2[i];
					// These are free points appended after every contour point, so the triangle
					// indices of contour points are not affected.
					tPointList.Add(new Algos.Triangulation.Point(tPoint.Po2D.X, tPoint.Po2D.Y, -1));
				}
			}
			List<IntegerTriangle> tres = Delaunay2D.Triangulate(tPointList, tContourList);
			// The triangles index into tPointList, which is why that same list is passed to Dump.
			Dump(tres, tPointList, string.Empty);
		}

		private static Contour ToPoints(MeshMakerPointList inMeshMakerPointList, bool inInnerLoop, int inLoopId)
		{
			// Po2D coordinates are used, matching the point space of the other Delaunay2D input.
			List<Algos.Triangulation.Point> tPolyline = new List<Algos.Triangulation.Point>(inMeshMakerPointList.Count);
			for (int i = 0; i < inMeshMakerPointList.Count; i++)
			{
				var tPoint = inMeshMakerPointList[i];
				tPolyline.Add(new Algos.Triangulation.Point(tPoint.Po2D.X, tPoint.Po2D.Y, inLoopId));
			}
			return new Contour(tPolyline, inInnerLoop);
		}

		internal static void TestDelaunayTriangulator(List<PolylineCurve> outerLoops, List<PolylineCurve> innerLoops, IUVSpaceTransformer inTransform)
		{
			int marker = 0;
			List<Algos.Triangulation.Point> tPointList = new List<Algos.Triangulation.Point>();
			// innerLoops must not be null here, unlike the first overload, which checks its inner
			// list.
			List<Contour> tContourList = new List<Contour>(outerLoops.Count + innerLoops.Count);
			for (int i = 0; i < outerLoops.Count; i++)
			{
				// Loop ids run through outer and then inner loops, so each loop gets a distinct
				// id.
				Contour tContour = BaseBrepMeshMaker<TFacesContainer>.ToUVSpace(outerLoops[i], inTransform, false, marker++);
				tPointList.AddRange(tContour.Points);
				tContourList.Add(tContour);
			}
			for (int i = 0; i < innerLoops.Count; i++)
			{
				Contour tContour = BaseBrepMeshMaker<TFacesContainer>.ToUVSpace(innerLoops[i], inTransform, true, marker++);
				tPointList.AddRange(tContour.Points);
				tContourList.Add(tContour);
			}
			// The result is only dumped, not converted into a mesh.
			List<IntegerTriangle> tres = Delaunay2D.Triangulate(tPointList, tContourList);
			Dump(tres, tPointList, string.Empty);
		}

		/// <summary>
		/// Writes the points as one closed 2D polyline to a JSON file. A null list writes nothing.
		/// </summary>
		internal static void Dump(IList<Algos.Triangulation.Point> points, string inText)
		{
			if (points == null)
			{
				return;
			}
			List<PolylineCurve2D> tCurveList = new List<PolylineCurve2D>();
			PolylineCurve2D tCurve = new PolylineCurve2D(points.Count);
			// IsPeriodic is false while points are added and set to true afterwards.
			tCurve.IsPeriodic = false;
			for (int i = 0; i < points.Count; i++)
			{
				Algos.Triangulation.Point tPoint = points[i];
				tCurve.Add(new Point2D(tPoint.X, tPoint.Y));
			}
			tCurve.IsPeriodic = true;
			tCurveList.Add(tCurve);
			// Calls with the same inText write to the same file name, so a later dump replaces an
			// earlier one.
			tCurveList.WriteToJsonFile(@"C://tmp//DelaunayTriangulator_" + inText + ".json");
		}

		/// <summary>
		/// Writes each triangle as a closed 3-point polyline. A null list writes nothing.
		/// </summary>
		internal static void Dump(IList<IntegerTriangle> tris, List<Algos.Triangulation.Point> points, string inText)
		{
			if (tris == null)
			{
				return;
			}
			List<PolylineCurve2D> tCurveList = new List<PolylineCurve2D>();
			for (int i = 0; i < tris.Count; i++)
			{
				IntegerTriangle tTri = tris[i];
				PolylineCurve2D tCurve = new PolylineCurve2D(3);
				tCurve.IsPeriodic = false;
				// A, B and C index into points, which must be the list the triangles were built
				// from.
				Algos.Triangulation.Point tPoint = points[tTri.A];
				Algos.Triangulation.Point tPoint2 = points[tTri.B];
				Algos.Triangulation.Point tPoint3 = points[tTri.C];
				tCurve.Add(new Point2D(tPoint.X, tPoint.Y));
				tCurve.Add(new Point2D(tPoint2.X, tPoint2.Y));
				tCurve.Add(new Point2D(tPoint3.X, tPoint3.Y));
				tCurve.IsPeriodic = true;
				tCurveList.Add(tCurve);
			}
			tCurveList.WriteToJsonFile(@"C://tmp//" + inText + "_DelaunayTriangulator.json");
		}
	}
}
