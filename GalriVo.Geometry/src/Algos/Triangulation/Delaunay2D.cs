/*
 * Triangulates a planar region bounded by an outer loop, optional inner loops and optional free
 * points, and turns the result into a MeshMakerTriangulation whose vertices carry 2D, UV and
 * surface 3D positions. The boundary-based Triangulate overloads flatten their loops into one
 * point list tagged with loop ids: outer points come first, inner loops next, and free points last
 * under id -1. They then run DelaunayTriangulator2, which sweeps the points in ascending Y, then
 * X; each point removes the triangles whose circumcircle contains it and refills the hole from the
 * edges seen only once. Triangles touching the three added bounding corners are dropped, and
 * triangles outside the outer loop or inside an inner loop are removed by testing their corners
 * nudged toward the centroid. ToTriangulation then emits one vertex per input point, numbered from
 * the shared ref counter, and one facet per non-degenerate triangle wound to the requested
 * orientation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Algos.TriangleNet.Geometry;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Base.Extensions;
using GalriVo.Core.Logs;

namespace GalriVo.Geometry.Algos.Triangulation {

	internal static class Delaunay2D
	{
		/// <summary>
		/// Triangulates only the outer polygon, with no holes or free points, and maps each point
		/// back through From2DSpace. Every point is tagged loop 0, matching the single Contour at
		/// index 0 of loops, which RemoveBadTriangles looks up by that id. Returns false and leaves
		/// outTriangulation null when the polygon has fewer than three points or no triangle
		/// survives; on success shift has advanced by the polygon's point count.
		/// </summary>
		internal static bool Triangulate(I2DSpaceTransformer inSurface, Polygon inOuter, FacetOrientation inOrientation, ref int shift, out MeshMakerTriangulation outTriangulation) {
			int loopId = 0;

			outTriangulation = null;

			List<Contour> loops = new List<Contour>();

			List<Point> pointsCollection = new List<Point>();
			{
				List<Point> pts = new List<Point>(inOuter.Points.Count);
				for (int i = 0; i < inOuter.Points.Count; i++) {
					var p = inOuter.Points[i];
					pts.Add(new Point(p.X, p.Y, loopId));
				}
				// The false flag marks the outer boundary, outside which RemoveBadTriangles drops
				// triangles; a true flag marks a hole.
				var loop = new Contour(pts, false);
				loops.Add(loop);
				pointsCollection.AddRange(pts);
			}

			// Checked here so that the DelaunayTriangulator2 constructor, which throws below three
			// points, is not reached with too few.
			if (pointsCollection.Count < 3) {
				LogHelper.Log(nameof(Delaunay2D), "Too less points to run triangulation", LogType.Error);
				return false;
			}

			var triangles = Delaunay2D.Triangulate(pointsCollection, loops);
			if (triangles == null) {
				return false;
			}
			return Delaunay2D.ToTriangulation(triangles, pointsCollection, inOrientation, inSurface, ref shift, out outTriangulation);
		}

		/// <summary>
		/// Same flow for a UV-space outer contour plus optional holes. Loop ids are handed out 0,
		/// 1, 2… in the order the contours are added, so each point's LoopId equals the index of
		/// its Contour in loops. For example, an outer contour of 4 points and one hole of 3 give
		/// points 0-3 with id 0 and points 4-6 with id 1. The planar coordinates are later read
		/// back as u,v and evaluated by GetPoint.
		/// </summary>
		internal static bool Triangulate(IUVSpaceTransformer inSurface, TriangleNet.Geometry.Contour inOuter, List<TriangleNet.Geometry.Contour> inInners, FacetOrientation inOrientation, ref int shift, out MeshMakerTriangulation outTriangulation) {
			int loopId = 0;

			outTriangulation = null;

			List<Contour> loops = new List<Contour>();
			List<Point> pointsCollection = new List<Point>();
			{
				List<Point> pts = Delaunay2D.ToPoints(inOuter, loopId++);
				var loop = new Contour(pts, false);
				loops.Add(loop);
				pointsCollection.AddRange(pts);
			}

			// A null inner list is treated as having no holes.
			if (inInners != null) {
				for (int i = 0; i < inInners.Count; i++) {
					List<Point> pts = Delaunay2D.ToPoints(inInners[i], loopId++);
					// True marks a hole, whose interior RemoveBadTriangles clears.
					var loop = new Contour(pts, true);
					loops.Add(loop);
					pointsCollection.AddRange(pts);
				}
			}

			if (pointsCollection.Count < 3) {
				LogHelper.Log(nameof(Delaunay2D), "Too less points to run triangulation", LogType.Error);
				return false;
			}

			var triangles = Delaunay2D.Triangulate(pointsCollection, loops);
			if (triangles == null) {
				return false;
			}
			return Delaunay2D.ToTriangulation(triangles, pointsCollection, inOrientation, inSurface, ref shift, out outTriangulation);
		}

		/// <summary>
		/// Variant for mesh-maker point lists that also accepts free interior points. Returns false
		/// at once on a null or empty outer list; null inner or free-point lists are simply
		/// skipped.
		/// </summary>
		internal static bool Triangulate(int inFaceId, IUVSpaceTransformer inSurface, MeshMakerPointList outerVertexes, List<MeshMakerPointList> inInnerLoops,  MeshMakerPointList inSteinerPoints, FacetOrientation inOrientation, ref int shift, out MeshMakerTriangulation outTriangulation) {
			outTriangulation = null;
			if (outerVertexes == null || outerVertexes.Count == 0) {
				return false;
			}

			int loopId = 0;

			List<Contour> loops = new List<Contour>(10);
			List<Point> pointsCollection = new List<Point>();
			{
				List<Point> pts = Delaunay2D.ToPoints(outerVertexes, loopId++);
				var loop = new Contour(pts, false);
				loops.Add(loop);
				pointsCollection.AddRange(pts);
			}

			if (inInnerLoops != null) {
				for (int i = 0; i < inInnerLoops.Count; i++) {
					List<Point> pts = Delaunay2D.ToPoints(inInnerLoops[i], loopId++);
					var loop = new Contour(pts, true);
					loops.Add(loop);
					pointsCollection.AddRange(pts);
				}
			}

			// Free points get LoopId -1 and belong to no Contour. They are appended after all loop
			// points, so the loop points keep contiguous leading index ranges in loop order.
			// Triangles made only of such points are tested against every loop in
			// RemoveBadTriangles.
			if (inSteinerPoints != null) {
				for (int i = 0; i < inSteinerPoints.Count; i++) {
					var pt = inSteinerPoints[i].Po2D;
					pointsCollection.Add(new Point(pt.X, pt.Y, -1));
				}
			}

			if (pointsCollection.Count < 3) {
				LogHelper.Log(nameof(Delaunay2D), "Too less points to run triangulation", LogType.Error);
				return false;
			}

			var triangles = Delaunay2D.Triangulate(pointsCollection, loops);
			if (triangles == null) {
				return false;
			}
			return Delaunay2D.ToTriangulation(triangles, pointsCollection, inOrientation, inSurface, ref shift, out outTriangulation);
		}


		/// <summary>
		/// Emits one MeshMakerPoint per entry of inVertices, including points no triangle uses,
		/// numbering them from ioUniqueId so ids stay unique across calls that share the counter;
		/// dicIndices maps each local index to that id. For example, with ioUniqueId 100 and 5
		/// points, ids 100-104 are used and the counter ends at 105. Returns false with a null
		/// result when there is no triangle, before the counter moves.
		/// </summary>
		internal static bool ToTriangulation(IList<IntegerTriangle> inTriangles, List<Point> inVertices, FacetOrientation inOrientation, I2DSpaceTransformer inTransform, ref int ioUniqueId, out MeshMakerTriangulation outTriangulation) {
			outTriangulation = null;
			if (inTriangles == null || inTriangles.Count == 0) {
				return false;
			}

			outTriangulation = new MeshMakerTriangulation();

			var dicIndices = new Dictionary<int, int>(inVertices.Count);
			for (int i = 0; i < inVertices.Count; i++) {
				var triPt = inVertices[i];
				double u, v;
				// From2DSpace yields the surface point and also the u,v parameters stored on the
				// vertex.
				var pt = inTransform.From2DSpace(new Point2D(triPt.X, triPt.Y), out u, out v);
				dicIndices.Add(i, ioUniqueId);
				outTriangulation.VertexList.Add(new MeshMakerPoint(ioUniqueId++, new Point2D(triPt.X, triPt.Y), pt, u, v));
			}

			for (int i = 0; i < inTriangles.Count; i++) {
				var tri = inTriangles[i];

				int a = tri.A;
				int b = tri.B;
				int c = tri.C;

				var ptA = inVertices[a];
				var ptB = inVertices[b];
				var ptC = inVertices[c];

				// GetOrientation judges the winding from the planar coordinates. Aligned
				// (collinear) triangles produce no facet; the others are kept as they are, or with
				// b and c swapped when their winding differs from inOrientation.
				FacetOrientation orientation = MeshMakerTriangulation.GetOrientation(ptA.X, ptA.Y, ptB.X, ptB.Y, ptC.X, ptC.Y);
				if (orientation != FacetOrientation.Aligned) {
					if (orientation == inOrientation) {
						outTriangulation.FacetList.Add(new MeshMakerFacet(dicIndices[a], dicIndices[b], dicIndices[c]));
					}
					else {
						// Swapping b and c reverses the winding while keeping the same three
						// vertices.
						outTriangulation.FacetList.Add(new MeshMakerFacet(dicIndices[a], dicIndices[c], dicIndices[b]));
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Same as the overload above, except that the planar coordinates are taken directly as u
		/// and v and the 3D point comes from GetPoint(u, v), so Po2D and u,v on each vertex hold
		/// identical values.
		/// </summary>
		internal static bool ToTriangulation(IList<IntegerTriangle> inTriangles, List<Point> inVertices, FacetOrientation inOrientation, IUVSpaceTransformer inTransform, ref int ioUniqueId, out MeshMakerTriangulation outTriangulation) {
			outTriangulation = null;
			if (inTriangles == null || inTriangles.Count == 0) {
				return false;
			}

			outTriangulation = new MeshMakerTriangulation();

			var dicIndices = new Dictionary<int, int>(inVertices.Count);
			for (int i = 0; i < inVertices.Count; i++) {
				var triPt = inVertices[i];
				double u = triPt.X;
				double v = triPt.Y;
				var pt = inTransform.GetPoint(u, v);
				dicIndices.Add(i, ioUniqueId);
				outTriangulation.VertexList.Add(new MeshMakerPoint(ioUniqueId++, new Point2D(u, v), pt, u, v));
			}

			for (int i = 0; i < inTriangles.Count; i++) {
				var tri = inTriangles[i];

				int a = tri.A;
				int b = tri.B;
				int c = tri.C;

				var ptA = inVertices[a];
				var ptB = inVertices[b];
				var ptC = inVertices[c];

				var orientation = MeshMakerTriangulation.GetOrientation(ptA.X, ptA.Y, ptB.X, ptB.Y, ptC.X, ptC.Y);
				if (orientation != FacetOrientation.Aligned) {
					if (orientation == inOrientation) {
						outTriangulation.FacetList.Add(new MeshMakerFacet(dicIndices[a], dicIndices[b], dicIndices[c]));
					}
					else {
						outTriangulation.FacetList.Add(new MeshMakerFacet(dicIndices[a], dicIndices[c], dicIndices[b]));
					}
				}
			}

			return true;
		}


		/// <summary>
		/// Copies a contour's coordinates into triangulator points stamped with inLoopId. Point
		/// order is kept, which matters because consecutive indices are later read as boundary
		/// edges.
		/// </summary>
		public static List<Point> ToPoints(TriangleNet.Geometry.Contour inLoop, int inLoopId) {
			List<Point> pts = new List<Point>(inLoop.Points.Count);
			for (int i = 0; i < inLoop.Points.Count; i++) {
				var p = inLoop.Points[i];
				pts.Add(new Point(p.X, p.Y, inLoopId));
			}
			return pts;
		}

		/// <summary>
		/// Same conversion for a mesh-maker list, reading each entry's Po2D.
		/// </summary>
		public static List<Point> ToPoints(MeshMakerPointList inLoop, int inLoopId) {
			List<Point> pts = new List<Point>(inLoop.Count);
			for (int i = 0; i < inLoop.Count; i++) {
				var p = inLoop[i].Po2D;
				pts.Add(new Point(p.X, p.Y, inLoopId));
			}
			return pts;
		}

		/// <summary>
		/// Uses a fixed tolerance of 1E-07 for merging, sorting and the in-circle tests.
		/// </summary>
		public static List<IntegerTriangle> Triangulate(ICollection<Point> pointsCollection, List<Contour> loops) {
			return Triangulate(pointsCollection, loops, 1E-07);
		}

		/// <summary>
		/// The returned IntegerTriangle indices refer to positions in pointsCollection, in the
		/// order CopyTo copies them.
		/// </summary>
		public static List<IntegerTriangle> Triangulate(ICollection<Point> pointsCollection, List<Contour> loops, double tolerance) {
			var triangulator = new DelaunayTriangulator2(pointsCollection, loops, tolerance);
			return triangulator.Triangulate();
		}

		/// <summary>
		/// Incremental sweep triangulator backed by a List of triangles. The constructor sorts the
		/// points and seeds the list with one large triangle enclosing them. Triangulate then runs
		/// Process, copies out the triangles, and removes those outside the region.
		/// </summary>
		public struct DelaunayTriangulator2 {

			/// <summary>
			/// Number of caller points; indices at or above it are the three bounding corners.
			/// </summary>
			private int pointsCount;
			private double tolerance;
			private List<Contour> loops;
			/// <summary>
			/// Caller points, followed by the three bounding corners in slots pointsCount to
			/// pointsCount+2.
			/// </summary>
			private Point[] points;
			/// <summary>
			/// Indices of the caller points sorted by Y then X, giving the sweep order.
			/// </summary>
			private int[] pointsIndices;
			public List<Triangle> Triangles;
			/// <summary>
			/// Hash buckets for the edges recorded for the current point; a bucket is valid only
			/// while its generation equals edgesGeneration.
			/// </summary>
			private EdgeBucketEntry[] edgesBuckets;
			/// <summary>
			/// Edge records for the current point, filled densely from index 0 to edgesCount-1 and
			/// chained per bucket through next.
			/// </summary>
			private EdgeEntry[] edgesEntries;
			/// <summary>
			/// Bumped after each processed point, so every bucket goes stale at once without
			/// clearing the array.
			/// </summary>
			private int edgesGeneration;
			private int edgesCount;
			/// <summary>
			/// Distance by which RemoveBadTriangles moves each corner toward the centroid before
			/// testing it against a loop.
			/// </summary>
			private const double shift=0.000001;

			public DelaunayTriangulator2(ICollection<Point> pointsCollection, List<Contour> loops, double tolerance) {

				points = null;
				this.loops = loops;
				pointsIndices = null;
				edgesBuckets = null;
				edgesEntries = null;
				Triangles = null;
				edgesGeneration = 1;
				edgesCount = 0;

				// A non-positive tolerance is replaced by a tiny positive one, so the tolerance
				// comparisons still use a positive threshold.
				this.tolerance = tolerance > 0 ? tolerance : 5e-323;

				pointsCount = pointsCollection == null ? 0 : pointsCollection.Count;
				if (pointsCollection.Count < 3) {
					throw new InvalidOperationException();
				}
				// The three extra slots receive the bounding triangle's corners.
				points = new Point[pointsCount + 3];
				pointsCollection.CopyTo(points, 0);

				pointsIndices = DelaunayTriangulator2.GetSortedPointIndices(points, pointsCount, this.tolerance);

				double minX;
				double minY;
				double maxX;
				double maxY;
				DelaunayTriangulator2.GetMinMaxPointCoordinates(points, pointsCount, out minX, out minY, out maxX, out maxY);

				// The bounding triangle is built around the box centre, sized from the larger box
				// side. For points spanning x 0..10 and y 0..4, deltaMax is 10 and the centre is
				// (5,2), giving corners (-15,-8), (5,22) and (25,-8), which enclose the whole box.
				Point delta = new Point(maxX - minX, maxY-minY, -1);
				double deltaMax = delta.X > delta.Y ? delta.X : delta.Y;
				Point midPoint = new Point((maxX+minX)*0.5, (maxY+minY)*0.5, -1);
				points[pointsCount] = new Point(midPoint.X - 2d*deltaMax, midPoint.Y - deltaMax, -1);
				points[pointsCount+1] = new Point(midPoint.X, midPoint.Y + 2d*deltaMax, -1);
				points[pointsCount+2] = new Point(midPoint.X + 2d*deltaMax, midPoint.Y -deltaMax, -1);

				// 4n+1 is only the initial List capacity; the list still grows if more triangles
				// are added.
				Triangles = new List<Triangle>(pointsCount*4+1);

				// Bucket and entry arrays share one length, derived through SPMath.GetPrime from
				// three edges per expected triangle. edgesEntries must hold every edge recorded
				// for one point, since entries are only reset between points.
				int bucketsCount = SPMath.GetPrime((pointsCount*4+1) * 3 + 1);
				edgesBuckets = new EdgeBucketEntry[bucketsCount];
				edgesEntries = new EdgeEntry[bucketsCount];

				// Seed triangle: every real point lies inside it, so the first point falls inside
				// its circumcircle.
				this.AddTriangle(pointsCount, pointsCount + 1, pointsCount + 2);
			}

			/// <summary>
			/// Runs the sweep, copies the surviving triangles as index triples, and removes those
			/// outside the outer loop or inside a hole. Indices refer to the caller's points only,
			/// since triangles touching the bounding corners are already gone.
			/// </summary>
			public List<IntegerTriangle> Triangulate()
			{
				var thisOne = new List<IntegerTriangle>();

				this.Process();
				this.AddTo(thisOne);

				RemoveBadTriangles(thisOne);
				return thisOne;
			}

			/// <summary>
			/// Sweeps the sorted points. For each kept point, every triangle not yet flagged good
			/// whose circumcircle strictly contains the point is removed and its edges are counted.
			/// Edges counted once outline the resulting hole, and each is joined to the point by a
			/// new triangle. Triangles whose circle lies wholly below the sweep are flagged good
			/// and never tested again.
			/// </summary>
			public void Process() {
				// circumCircleRadius holds the squared radius, so the margin is subtracted as
				// tolerance squared.
				double tolSquared = tolerance * tolerance;

				double circumCirclecenterX;
				double circumCirclecenterY;
				double circumCircleRadius;
				double deltaX;
				double deltaY;

				double lastX = 0;
				double lastY = 0;
				int uniqueIndex = -1;
				for (int UVindex = 0; UVindex < pointsIndices.Length; UVindex++) {
					int vertexId = pointsIndices[UVindex];
					var curVert = points[vertexId];

					/// In case the point was very very close to another, skip it
					if (UVindex == 0 || !(Math.Abs(curVert.X - lastX) < tolerance) || !(Math.Abs(curVert.Y - lastY) < tolerance)) {
						lastX = curVert.X;
						lastY = curVert.Y;

						// uniqueIndex is recomputed only once the sweep has passed it. It ends one
						// past the last following point whose Y is below lastY + tolerance, so
						// indices UVindex+1 to uniqueIndex-1 are the rest of the current row. For
						// sorted Y values 0, 0, 0, 1 at UVindex 0 it becomes 3, covering indices 1
						// and 2.
						if (uniqueIndex == -1 || uniqueIndex <= UVindex) {
							uniqueIndex = -1;
							for (int i = UVindex + 1; i < pointsIndices.Length; i++) {
								var nextPt = points[pointsIndices[i]];
								if (nextPt.Y - lastY < tolerance) {
									uniqueIndex = i + 1;
								}
								// The scan stops at the first point strictly above the row, after
								// recording it if it is within the tolerance.
								if (lastY < nextPt.Y) {
									break;
								}
							}
						}
						/// The idea is, from now with this "curVert" as a pivot, not process again points that are "same" (within tolerance) as this point.
						/// Indeed, points will be processed again, but, the goal is to speed up the process, by removing as many triangles as possible (in the for loop below),
						/// and avoid doing the same every time, for every same point (which would be doing the same job many many times)

						for (int t = Triangles.Count - 1; t >= 0; t--) {
							Triangle tri = Triangles[t];
							if (!tri.good) {
								circumCirclecenterX = tri.circumCirclecenterX;
								circumCirclecenterY = tri.circumCirclecenterY;
								circumCircleRadius = tri.circumCircleRadius;

								deltaX = curVert.X - circumCirclecenterX;
								deltaY = curVert.Y - circumCirclecenterY;


								// For centre (0,0), squared radius 4 and point (1,1), the squared
								// distance is 2, so the point is inside; the triangle is removed
								// and its three edges are counted.
								if (deltaX * deltaX + deltaY * deltaY < circumCircleRadius - tolSquared) {
									this.AddEdge(tri.A, tri.B);
									this.AddEdge(tri.B, tri.C);
									this.AddEdge(tri.C, tri.A);
									Triangles.RemoveAt(t);
								}
								else {
									// Complete when the centre is not above the sweep row and the
									// point lies above the circle by more than its radius plus
									// tolerance. Sorted points after this one have Y no lower than
									// the row, within the tolerance, so only the rest of the row,
									// checked next, could still fall inside the circle.
									bool markAsComplete = (circumCirclecenterY < lastY + tolerance) && ((deltaY > Math.Sqrt(circumCircleRadius) + tolerance));

									// Don't "mark a as complete" in the case where there was already some points along the axis, that were not completed (mostly the "vent" configuration)
									if (markAsComplete && uniqueIndex != -1 && UVindex < uniqueIndex - 1) {
										// Tests the remaining points of the same row; any one
										// inside the circle keeps the triangle open.
										for (int i = uniqueIndex - 1; i >= UVindex + 1; i--) {
											Point otherPt = points[pointsIndices[i]];

											deltaX = otherPt.X - circumCirclecenterX;
											deltaY = otherPt.Y - circumCirclecenterY;
											if (deltaX * deltaX + deltaY * deltaY < circumCircleRadius - tolSquared) {
												markAsComplete = false;
												break;
											}
										}
									}
									if (markAsComplete) {
										// Triangle is a struct copied out of the list, so the flag
										// must be written back to take effect.
										tri.good = true;
										Triangles[t] = tri;
									}
								}
							}
						}// for triangles

						// Edges counted twice were shared by two removed triangles and lie inside
						// the hole; edges counted once outline it. Edges with equal ends or
						// touching the current point are skipped, so no degenerate triangle is
						// made.
						for (int i = 0; i < edgesCount; i++) {
							EdgeEntry singleEdge = edgesEntries[i];
							if (singleEdge.count == 1 && Math.Abs(singleEdge.A - singleEdge.B)>0) {

								if (singleEdge.A != vertexId && singleEdge.B != vertexId) {
									this.AddTriangle(singleEdge.A, singleEdge.B, vertexId);
								}
							}
						}// for edges

						// Starting a new generation empties the edge table for the next point in
						// constant time.
						this.edgesGeneration++;
						this.edgesCount = 0;
					}
				}// for points


				// only use outer triangles (ie. with index<pointCount)
				for (int i = Triangles.Count-1; i >=0 ; i--) {
					
					// Indices at or above pointsCount are the bounding corners, so any triangle
					// using one is discarded.
					Triangle t = Triangles[i];
					if (t.A >= pointsCount || t.B >= pointsCount || t.C >= pointsCount) {
						Triangles.RemoveAt(i);
					}
				}
			}// Process

			private void DumpProfile(List<MyEdge> inProfile) {
				List<PolylineCurve2D> curves = new List<PolylineCurve2D>();

				for (int i = 0; i < inProfile.Count; i++) {
					MyEdge edge = inProfile[i];

					var polyline = new PolylineCurve2D(2);
					polyline.IsPeriodic = false;

					Point A = points[edge.A];
					Point B = points[edge.B];

					polyline.Add(new Point2D(A.X, A.Y));
					polyline.Add(new Point2D(B.X, B.Y));

					curves.Add(polyline);

				}
				curves.WriteToJsonFile("C://tmp//DelaunayTriangulator_Profile.json");
			}
			/// <summary>
			/// Writes the point at pointIndex, and the once-counted edges not touching it, to a
			/// JSON file named after the current edgesGeneration.
			/// </summary>
			private void DumpEdges(int pointIndex) {
				List<PolylineCurve2D> curves = new List<PolylineCurve2D>();

				var polyline = new PolylineCurve2D(1);
				polyline.IsPeriodic = false;

				Point pt = points[pointIndex];
				polyline.Add(new Point2D(pt.X, pt.Y));
				curves.Add(polyline);

				for (int i = 0; i < edgesCount; i++) {
					EdgeEntry edge = edgesEntries[i];
					if (edge.count == 1) {

						if (edge.A != edge.B && edge.A != pointIndex && edge.B != pointIndex) {

							polyline = new PolylineCurve2D(2);
							polyline.IsPeriodic = false;

							Point A = points[edge.A];
							Point B = points[edge.B];

							polyline.Add(new Point2D(A.X, A.Y));
							polyline.Add(new Point2D(B.X, B.Y));

							curves.Add(polyline);
						}
					}
				}
				curves.WriteToJsonFile(string.Format("C://tmp//DelaunayTriangulator_Edges_{0}.json", edgesGeneration));
			}
			private void Dump(IList<IntegerTriangle> inTriangles, string inTxt=null, bool inDumPoints=false) {
				List<PolylineCurve2D> curves = new List<PolylineCurve2D>();

				string path;

				if (inDumPoints) {
					for (int i = 0; i < points.Length; i++) {
						var polyline = new PolylineCurve2D(3);
						polyline.IsPeriodic = false;

						Point pt = points[i];
						polyline.Add(new Point2D(pt.X, pt.Y));

						curves.Add(polyline);
					}
					curves.WriteToJsonFile("C://tmp//"+inTxt+"_Points.json");

					curves.Clear();
				}


				for (int i = 0; i < inTriangles.Count; i++) {
					IntegerTriangle t = inTriangles[i];

					var polyline = new PolylineCurve2D(3);
					polyline.IsPeriodic = false;

					Point A = points[t.A];
					Point B = points[t.B];
					Point C = points[t.C];

					polyline.Add(new Point2D(A.X, A.Y));
					polyline.Add(new Point2D(B.X, B.Y));
					polyline.Add(new Point2D(C.X, C.Y));
					polyline.IsPeriodic = true;
					curves.Add(polyline);
				}

				path = String.IsNullOrEmpty(inTxt) ? string.Format("DelaunayTriangulator_Triangles_{0}", edgesGeneration) : inTxt;
				curves.WriteToJsonFile("C://tmp//"+path+".json");
			}
			/// <summary>
			/// Keeps triangles whose three indices are all non-negative and writes them through the
			/// overload above.
			/// </summary>
			private void Dump(List<Triangle> inTriangles, string inTxt=null) {
				List<IntegerTriangle> its = new List<IntegerTriangle>();

				for (int i = 0; i < inTriangles.Count; i++) {
					if (inTriangles[i].A >= 0 && inTriangles[i].B >= 0 && inTriangles[i].C >= 0) {
						IntegerTriangle it = new IntegerTriangle();
						inTriangles[i].ToIntegerTriangle(ref it);
						its.Add(it);
					}
				}
				Dump(its, inTxt);
			}

			/// <summary>
			/// Looks for outer-loop boundary edges that are missing from the triangulation and, for
			/// each one, tries to walk a chain of existing edges linking its ends. It first indexes
			/// every triangle edge in two ways: in an undirected set, and in per-vertex chains of
			/// edges starting and ending at each vertex, sized by points.Length so any vertex index
			/// fits.
			/// </summary>
			public void ManageOuter(IList<IntegerTriangle> inTriangles) {

				HashSet<MyEdge> triEdges = new HashSet<MyEdge>(new MyEdgeEqualityComparer());

				List<MyEdge> startingEdges = new List<MyEdge>(points.Length);
				List<MyEdge> endingEdges = new List<MyEdge>(points.Length);
				int end;

				for (int i = 0; i < points.Length; i++) {
					startingEdges.Add(null);
				}
				for (int i = 0; i < points.Length; i++) {
					endingEdges.Add(null);
				}

				for (int i = 0; i < inTriangles.Count; i++) {
					IntegerTriangle t = inTriangles[i];
					var edgeAB = new MyEdge(t.A, t.B);
					var edgeBC = new MyEdge(t.B, t.C);
					var edgeCA = new MyEdge(t.C, t.A);

					edgeAB.Add(startingEdges, endingEdges);
					edgeBC.Add(startingEdges, endingEdges);
					edgeCA.Add(startingEdges, endingEdges);

					triEdges.Add(edgeAB);
					triEdges.Add(edgeBC);
					triEdges.Add(edgeCA);
				}

				// end is the index of the current outer loop's first point; this works because
				// loop points occupy contiguous ranges in loop order. For a 4-point loop at offset
				// 0, the boundary edges checked are (0,1), (1,2), (2,3) and (3,0).
				end = 0;
				for (int l = 0; l < loops.Count; l++) {
					Contour loop = loops[l];

					// we only need to remove inner triangles, so, no need to check for inner contours in here
					if (!loop.InnerLoop) {
						for (int iPt = 0; iPt < loop.Points.Count; iPt++) {
							int index = iPt+end;
							int nextIndex = index + 1;
							// The last point wraps around to the loop's first point, closing the
							// loop.
							int lastIndex = nextIndex > end + loop.Points.Count - 1 ? end : nextIndex;
							var edge = new MyEdge(index, lastIndex);

							// yield edges of the convex border (if not, that would mean that this part of the border should not be triangulated at all)
							if (!triEdges.Contains(edge)) {
								List<MyEdge> profile = new List<MyEdge>(10);
								// The walk is tried from B back to A and, if it gets stuck, in the
								// reverse direction.
								if (!Toto(edge, profile, loop, end, startingEdges, endingEdges)) {
									Toto(new MyEdge(edge.B, edge.A), profile, loop, end, startingEdges, endingEdges);
								}
							}
						}
						end += loop.Points.Count;
					}
				}
			}

			/// <summary>
			/// Builds in profile a closed chain that starts with outerEdge, then follows
			/// triangulation edges from its end point until it reaches its start, flipping each
			/// edge as needed so it points forward. The loop's index range, shift to shift+Count-1,
			/// tells GetGoodEdge which edges lie on the boundary, and the first step forbids those.
			/// Returns false when no usable edge is found, leaving the partial chain in profile.
			/// </summary>
			private bool Toto(MyEdge outerEdge, List<MyEdge> profile, Contour contour, int shift, List<MyEdge> edgesStartingByPointId, List<MyEdge> edgesEndingByPointId) {
				profile.Clear();
				profile.Add(outerEdge);
				int firstPoint = outerEdge.A;
				int lastPoint = outerEdge.B;
				int curPoint = lastPoint;
				while (curPoint != firstPoint) {
					MyEdge next = MyEdge.GetGoodEdge(curPoint, shift, contour.Points.Count-1+shift, edgesStartingByPointId, edgesEndingByPointId, profile, profile.Count == 1);
					if (next == null) {
						return false;
					}
					if (next.B == curPoint) {
						profile.Add(new MyEdge(next.B, next.A));
						curPoint = next.A;
					}
					else {
						profile.Add(next);
						curPoint = next.B;
					}
				}
				return true;
			}

			/// <summary>
			/// Removes triangles outside the region. Each corner is moved shift units toward the
			/// centroid, so a corner lying on a boundary is tested just inside the triangle. If a
			/// corner lies on a loop, only the loop of the first such corner is tested: the
			/// triangle is removed when all three moved points are inside a hole, or when not all
			/// of them are inside the outer loop. A triangle made only of free points is tested
			/// against every loop and removed at the first loop that rules it out. A corner at the
			/// centroid leaves the triangle untested.
			/// </summary>
			public void RemoveBadTriangles(IList<IntegerTriangle> inTriangles) {

				// Walking backward lets RemoveAt happen without skipping entries.
				for (int i = inTriangles.Count - 1; i >= 0; i--) {
					var tri = inTriangles[i];

					int loopId;

					Point A = points[tri.A];
					Point B = points[tri.B];
					Point C = points[tri.C];

					// For A(0,0), B(3,0), C(0,3), the centroid is (1,1) and A moves to about
					// (0.0000007, 0.0000007).
					Point CG = new Point((A.X + B.X + C.X) / 3d, (A.Y + B.Y + C.Y) / 3d, -1);

					{
						double ocX, ocY, obX, obY, oaX, oaY;

						bool isOK;
						isOK = TryCreateUnitVector(CG.X - A.X, CG.Y - A.Y, out ocX, out ocY);
						if (isOK) {
							Point Ao = new Point(A.X + ocX * shift, A.Y + ocY * shift, -1);
							isOK = TryCreateUnitVector(CG.X - B.X, CG.Y - B.Y, out obX, out obY);
							if (isOK) {
								Point Bo = new Point(B.X + obX * shift, B.Y + obY * shift, -1);
								isOK = TryCreateUnitVector(CG.X - C.X, CG.Y - C.Y, out oaX, out oaY);
								if (isOK) {
									Point Co = new Point(C.X + oaX * shift, C.Y + oaY * shift, -1);

									if (IsOnLoop(tri, points, out loopId)) {
										Contour loop = loops[loopId];

										bool isInside = loop.IsInside(Ao) && loop.IsInside(Bo) && loop.IsInside(Co);

										if (isInside && loop.InnerLoop) {
											inTriangles.RemoveAt(i);
										}
										else if (!isInside && !loop.InnerLoop) {
											inTriangles.RemoveAt(i);
										}

									}
									else {
										for (int l = 0; l < loops.Count; l++) {
											var loop = loops[l];

											bool isInside = loop.IsInside(Ao) && loop.IsInside(Bo) && loop.IsInside(Co);

											if (isInside && loop.InnerLoop) {
												inTriangles.RemoveAt(i);
												break;
											}
											else if (!isInside && !loop.InnerLoop) {
												inTriangles.RemoveAt(i);
												break;
											}
										}
									}
								}
							}
						}
					}
				}

			}

			/// <summary>
			/// Normalises (inX, inY). Within 2e-10 of unit squared length the vector is returned as
			/// is. Within 1e-5, 1/sqrt(sum) is approximated by 1 - e/2 + 3e²/8 with e = sum - 1;
			/// for example, e = 4e-6 gives about 0.999998. A squared length under 1e-18 returns the
			/// input unchanged and false; otherwise the vector is divided by its length.
			/// </summary>
			private static bool TryCreateUnitVector(double inX, double inY, out double outX, out double outY) {
				double sum = inX * inX + inY * inY;
				double toto = Math.Abs(sum - 1);
				if (toto < 2.0000000000000003e-10) {
					outX = inX;
					outY = inY;
					return true;
				}
				else if (toto < 0.00001) { // Approximate computation
					double sum2 = sum - 1;
					double coef = 1 + sum2 * (-0.5 + 0.375 * sum2);
					outX = inX * coef;
					outY = inY * coef;
					return true;
				}
				else {
					if (Math.Abs(sum) < 0.000000000000000001) {
						outX = inX;
						outY = inY;
						return false;
					}
					else {
						double inv = 1d / Math.Sqrt(sum);
						outX = inX * inv;
						outY = inY * inv;
						return true;
					}
				}
			}

			/// <summary>
			/// Appends the triangles as index triples, skipping any whose A is negative, after
			/// growing a List's capacity once to avoid repeated reallocation.
			/// </summary>
			public void AddTo(IList<IntegerTriangle> list)
			{
				List<IntegerTriangle> theList = list as List<IntegerTriangle>;
				if (theList != null && theList.Capacity < theList.Count + Triangles.Count) {
					theList.Capacity = theList.Count + Triangles.Count + 4;
				}

				for (int i = 0; i < Triangles.Count; i++) {
					if (Triangles[i].A >= 0) {
						list.Add(Triangles[i].ToIntegerTriangle());
					}
				}
			}

			/// <summary>
			/// Writes the triangles whose A is non-negative into array from arrayIndex onward; the
			/// array needs room for them.
			/// </summary>
			public void CopyTo(IntegerTriangle[] array, int arrayIndex)
			{
				for (int i = 0; i < Triangles.Count; i++) {
					if (Triangles[i].A >= 0) {
						Triangle src = Triangles[i];
						src.ToIntegerTriangle(ref array[arrayIndex++]);
					}
				}
			}

			/// <summary>
			/// Sized to the full triangle count; slots for skipped triangles keep default values.
			/// </summary>
			public IntegerTriangle[] ToArray()
			{
				IntegerTriangle[] result = new IntegerTriangle[Triangles.Count];
				this.CopyTo(result, 0);
				return result;
			}

			/// <summary>
			/// Counts one occurrence of the undirected edge (edgeA, edgeB) for the current point.
			/// The hash shifts the smaller index, so both orders land in the same bucket: (3,10)
			/// and (10,3) both give 3&lt;&lt;8 ^ 10 = 778 before the modulo. A repeated edge only
			/// has its count incremented; a new one is stored at the next dense slot and pushed at
			/// the head of its bucket chain.
			/// </summary>
			void AddEdge(int edgeA, int edgeB)
			{
				EdgeEntry entry;

				// The ^ operation here will equally distributes the entry in the buckets array (in other term, good hashing function)
				int bucketIndex = ((edgeA < edgeB ? edgeA << 8 ^ edgeB : edgeB << 8 ^ edgeA) & 0x7fffffff) % edgesBuckets.Length;

				// A bucket from an older generation is treated as empty and its chain is
				// restarted.
				if (edgesBuckets[bucketIndex].generation != edgesGeneration) {
					entry.next = -1;
					edgesBuckets[bucketIndex].generation = edgesGeneration;
				}
				else {
					int entryIndex = edgesBuckets[bucketIndex].entryIndex;

					// a single linked list will do
					int curEdgeIndex = entryIndex;
					int e;
					for (; curEdgeIndex >= 0; curEdgeIndex = e) {

						entry = edgesEntries[curEdgeIndex];

						if ((entry.A == edgeA && entry.B == edgeB) || (entry.A == edgeB && entry.B == edgeA)) {
							edgesEntries[curEdgeIndex].count++;
							return;
						}

						e = entry.next;
					}

					// The new entry links to the old head of the chain; its other fields are
					// overwritten below.
					entry.next = entryIndex;
				}



				entry.A = edgeA;
				entry.B = edgeB;
				entry.count = 1;

				// edgesEntries is indexed by edgesCount, so all edges of one point must fit in its
				// length.
				edgesEntries[edgesCount] = entry;

				edgesBuckets[bucketIndex].entryIndex = edgesCount;

				edgesCount++;
			}

			/// <summary>
			/// Appends triangle (a, b, c) with its circumcircle, found by intersecting the
			/// perpendicular bisectors of AB and BC. A horizontal side, within tolerance, has a
			/// vertical bisector, so the centre's X is that side's midpoint and Y comes from the
			/// other bisector. For A(0,0), B(2,0), C(0,2), AB is horizontal, so X = 1; the BC
			/// bisector has slope 1 through (1,1), giving centre (1,1).
			/// </summary>
			private void AddTriangle(int a, int b, int c) {
				Triangle t = default(Triangle);

				t.A = a;
				t.B = b;
				t.C = c;

				Point A = points[a];
				Point B = points[b];
				Point C = points[c];


				double CASlope;
				double CAx;
				double CAy;
				double centerX;
				double nextSlope;
				double nextX;
				double nextY;
				double centerY;
				if (Math.Abs(B.Y - A.Y) < tolerance) {
					nextSlope = -(C.X - B.X)/(C.Y - B.Y);
					nextX = (B.X + C.X)*0.5;
					nextY = (B.Y + C.Y)*0.5;
					centerX = (B.X + A.X)*0.5;
					centerY = (nextSlope*(centerX - nextX)) + nextY;
				}
				else {
					CASlope = -(B.X - A.X)/(B.Y - A.Y);
					CAx = (A.X + B.X)*0.5;
					CAy = (A.Y + B.Y)*0.5;

					if (Math.Abs(C.Y - B.Y) < tolerance) {
						centerX = (C.X + B.X)*0.5;
						centerY = (CASlope*(centerX - CAx)) + CAy;
					}
					else {
						nextSlope = -(C.X - B.X)/(C.Y - B.Y);
						nextX = (B.X + C.X)*0.5;
						nextY = (B.Y + C.Y)*0.5;
						centerX = ((CASlope*CAx) - (nextSlope*nextX) + nextY - CAy)/(CASlope - nextSlope);
						centerY = (CASlope*(centerX - CAx)) + CAy;
					}
				}

				t.circumCirclecenterX = centerX;
				t.circumCirclecenterY = centerY;

				var deltaX = B.X - centerX;
				var deltaY = B.Y - centerY;
				// Stored as the squared distance from B, which is what the in-circle tests compare
				// against; the example above gives 2.
				t.circumCircleRadius = deltaX*deltaX + deltaY*deltaY;

				Triangles.Add(t);
			}

			/// <summary>
			/// Working triangle: corner indices into points, the circumcircle centre and squared
			/// radius, and good once the sweep has flagged it complete.
			/// </summary>
			public struct Triangle {
				public int A;
				public int B;
				public int C;
				public double circumCirclecenterX;
				public double circumCirclecenterY;
				public double circumCircleRadius;
				public bool good;

				public IntegerTriangle ToIntegerTriangle() {
					var tri = new IntegerTriangle();

					tri.A = A;
					tri.B = B;
					tri.C = C;

					return tri;
				}

				/// <summary>
				/// Sets all three indices to -1, a negative A that AddTo and CopyTo skip.
				/// </summary>
				public void IntegerTriangle() {
					A = -1;
					B = -1;
					C = -1;
				}

				public void ToIntegerTriangle(ref IntegerTriangle destination)
				{
					destination.A = A;
					destination.B = B;
					destination.C = C;
				}
			}

			/// <summary>
			/// Bounding box of the first count points, excluding the bounding-corner slots; throws
			/// when count is not positive. The else-if suffices because a value above the current
			/// max cannot also be below the current min.
			/// </summary>
			public static void GetMinMaxPointCoordinates(Point[] points, int count, out double outMinX, out double outMinY, out double outMaxX, out double outMaxY) {
				if (count <= 0) {
					throw new InvalidOperationException("Array cannot be empty");
				}

				outMinX = points[0].X;
				outMinY = points[0].Y;
				outMaxX = outMinX;
				outMaxY = outMinY;

				for (int i = 1; i < count; i++) {
					var p = points[i];
					if (p.X > outMaxX) {
						outMaxX = p.X;
					}
					else if (p.X < outMinX) {
						outMinX = p.X;
					}
					if (p.Y > outMaxY) {
						outMaxY = p.Y;
					}
					else if (p.Y < outMinY) {
						outMinY = p.Y;
					}
				}
			}

			/// <summary>
			/// Sorts indices by Y, then X, treating coordinate differences within tolerance as
			/// equal; full ties keep the original index order. This ascending order is the
			/// bottom-up sweep order Process relies on.
			/// </summary>
			private static int[] GetSortedPointIndices(Point[] points, int count, double tolerance)
			{
				int[] idxs = new int[count];
				for (int i = 0; i < idxs.Length; i++) {
					idxs[i] = i;
				}

				Array.Sort(idxs, (a, b) =>
				{
					var p1 = points[a];
					var p2 = points[b];

					double delta2 = p1.Y - p2.Y; 
					if (delta2 > tolerance) {
						return 1;
					}
					else if (delta2 < -tolerance) {
						return -1;
					}
					else {

						double delta1 = p1.X - p2.X;
						if (delta1 > tolerance) {
							return 1;
						}
						else if (delta1 < -tolerance) {
							return -1;
						}
						else {
							return a - b;
						}
					}
				});

				return idxs;
			}

			/// <summary>
			/// Reports the loop of the first corner, in A, B, C order, whose LoopId is 0 or more;
			/// returns false when all three corners are free points.
			/// </summary>
			private static bool IsOnLoop(IntegerTriangle inTriangle, IList<Point> points, out int outLoopId) {
				outLoopId = -1;

				var pt = points[inTriangle.A];
				if (pt.LoopId > -1) {
					outLoopId = pt.LoopId;
					return true;
				}

				pt = points[inTriangle.B];
				if (pt.LoopId > -1) {
					outLoopId = pt.LoopId;
					return true;
				}

				pt = points[inTriangle.C];
				if (pt.LoopId > -1) {
					outLoopId = pt.LoopId;
					return true;
				}

				return false;
			}

			/// <summary>
			/// Directed edge that is also a node of two singly linked chains: NextStarting links
			/// edges leaving the same vertex, and NextEnding links edges arriving at the same
			/// vertex. Equals is direction-sensitive.
			/// </summary>
			[DebuggerDisplay("{A} ; {B}")]
			private class MyEdge : IEquatable<MyEdge> {

				public readonly int A;
				public readonly int B;

				public MyEdge NextStarting;
				public MyEdge NextEnding;

				public MyEdge(int inA, int inB) {
					A = inA;
					B = inB;
					NextStarting = null;
					NextEnding = null;
				}

				public bool Equals(MyEdge other) {
					return A == other.A && B == other.B;
				}

				public override int GetHashCode() {
					return A ^ B;
				}

				/// <summary>
				/// Appends inEdge at the tail of this starting chain unless an edge with the same
				/// direction is already in it.
				/// </summary>
				public void AddStarting(MyEdge inEdge) {

					MyEdge next = this;

					while (next.NextStarting != null) {
						if (next.Equals(inEdge)) {
							return;
						}
						next = next.NextStarting;
					}
					if (next.Equals(inEdge)) {
						return;
					}
					next.NextStarting = inEdge;
				}

				public void AddEnding(MyEdge inEdge) {

					MyEdge next = this;

					while (next.NextEnding != null) {
						if (next.Equals(inEdge)) {
							return;
						}
						next = next.NextEnding;
					}
					if (next.Equals(inEdge)) {
						return;
					}
					next.NextEnding = inEdge;
				}

				/// <summary>
				/// Registers this edge in the chain of its start vertex and in the chain of its end
				/// vertex, making it the chain head when that slot is still null.
				/// </summary>
				public void Add(List<MyEdge> inStartingList, List<MyEdge> inEndingList) {
					AddStarting(inStartingList, A);
					AddEnding(inEndingList, B);
				}

				private void AddStarting(List<MyEdge> inList, int inId) {
					MyEdge elt = inList[inId];
					if (elt != null) {
						elt.AddStarting(this);
					}
					else {
						inList[inId] = this;
					}
				}

				private void AddEnding(List<MyEdge> inList, int inId) {
					MyEdge elt = inList[inId];
					if (elt != null) {
						elt.AddEnding(this);
					}
					else {
						inList[inId] = this;
					}
				}


				public bool IsEquivalent(MyEdge other) {
					return (A == other.A && B == other.B) || (A == other.B && B == other.A);
				}

				/// <summary>
				/// Walks the chosen chain from this edge, looking for the reversed edge that runs
				/// from inEdge.B to inEdge.A.
				/// </summary>
				public bool FoundSameButReverse(MyEdge inEdge, bool inStarting) {
					MyEdge next = this;

					if (inStarting) {
						while (next != null) {
							if (next.B == inEdge.A && next.A == inEdge.B) {
								return true;
							}
							next = next.NextStarting;
						}
					}
					else {
						while (next != null) {
							if (next.B == inEdge.A && next.A == inEdge.B) {
								return true;
							}
							next = next.NextEnding;
						}
					}
					return false;
				}

				/// <summary>
				/// True for the edge joining the loop's first and last indices, or for any two
				/// consecutive indices; for a loop at 4..7, (7,4) and (5,6) count, but (4,6) does
				/// not.
				/// </summary>
				public bool IsOnOuter(int inFirstPointId, int inLastPointId) {
					if ((A == inFirstPointId && B == inLastPointId) || (B == inFirstPointId && A == inLastPointId)) {
						return true;
					}
					var delta = A > B ? A - B : B - A;
					return delta == 1;
				}

				/// <summary>
				/// Picks the next edge of a walk from inStartPoint. Outgoing edges are scanned
				/// first, then incoming ones. An edge is skipped when its reverse is also recorded,
				/// when it is already in the profile, or, with inNoOuter, when it lies on the loop
				/// boundary. The first acceptable non-boundary edge is returned at once; otherwise
				/// the last boundary candidate found is returned, outgoing before incoming, or null
				/// if there is none.
				/// </summary>
				public static MyEdge GetGoodEdge(int inStartPoint, int inFirstPointId, int inLastPointId, List<MyEdge> inStartingList, List<MyEdge> inEndingList, List<MyEdge> inProfile, bool inNoOuter) {
					MyEdge current1 = inStartingList[inStartPoint];
					MyEdge best1 = null;
					MyEdge best2 = null;

					while (current1 != null) {
						if (current1.A != inStartPoint) {
							current1 = current1.NextStarting;
						}
						else {
							bool isOnOuter = current1.IsOnOuter(inFirstPointId, inLastPointId);
							if (inNoOuter && isOnOuter) {
								current1 = current1.NextStarting;
							}
							else if (inStartingList[current1.B].FoundSameButReverse(current1, true)) {
								current1 = current1.NextStarting;
							}
							else {
								bool foundInProfile = false;
								for (int i = inProfile.Count - 1; i >= 0; i--) {
									if (inProfile[i].IsEquivalent(current1)) {
										foundInProfile = true;
										break;
									}
								}
								if (!foundInProfile) {
									if (isOnOuter) {
										best1 = current1;
									}
									else {
										return current1;
									}
								}
								current1 = current1.NextStarting;
							}
						}
					}

					MyEdge current2 = inEndingList[inStartPoint];
					while (current2 != null) {
						if (current2.B != inStartPoint) {
							current2 = current2.NextEnding;
						}
						else {
							bool isOnOuter = current2.IsOnOuter(inFirstPointId, inLastPointId);
							if (inNoOuter && isOnOuter) {
								current2 = current2.NextEnding;
							}
							else if (inEndingList[current2.A].FoundSameButReverse(current2, false)) {
								current2 = current2.NextEnding;
							}
							else {
								bool foundInProfile = false;
								for (int i = inProfile.Count - 1; i >= 0; i--) {
									if (inProfile[i].IsEquivalent(current2)) {
										foundInProfile = true;
										break;
									}
								}
								if (!foundInProfile) {
									if (isOnOuter) {
										best2 = current2;
									}
									else {
										return current2;
									}
								}
								current2 = current2.NextEnding;
							}
						}
					}


					if (best1 == null) {
						return best2;
					}
					return best1;
				}

			}

			/// <summary>
			/// Undirected comparison for the triangle edge set: (a,b) and (b,a) are equal and share
			/// the hash a+b.
			/// </summary>
			private class MyEdgeEqualityComparer : IEqualityComparer<MyEdge> {

				public bool Equals(MyEdge x, MyEdge y) {
					return (x.A == y.A && x.B == y.B) || (x.A == y.B && x.B == y.A);
				}

				public int GetHashCode(MyEdge obj) {
					return obj.A + obj.B;
				}
			}

			/// <summary>
			/// Head of one hash chain; entryIndex is meaningful only while generation matches the
			/// triangulator's current one.
			/// </summary>
			private struct EdgeBucketEntry {
				public int generation;

				public int entryIndex;
			}

			/// <summary>
			/// One recorded edge: next is the following entry in the same bucket, or -1, and count
			/// is how many removed triangles contained the edge.
			/// </summary>
			public struct EdgeEntry {
				public int next;
				public int A;
				public int B;

				public int count;
			}
		}


		/// <summary>
		/// Same sweep as DelaunayTriangulator2, but over a fixed array of 4n+1 triangle slots.
		/// Previous and Next thread each slot into either the live list, headed by TrianglesFirst,
		/// or the free list, headed by firstFreeTriangle. prevNonCompleted and nextNonCompleted
		/// thread the live triangles still open to change, from firstNonCompletedTriangle to
		/// lastNonCompletedTriangle. After Process, TrianglesLast is the tail of the live list and
		/// TrianglesCount the number of triangles kept.
		/// </summary>
		public struct DelaunayTriangulator {

			private int pointsCount;
			private double tolerance;
			private List<Contour> loops;
			private Point[] points;
			private int[] pointsIndices;
			/// <summary>
			/// Slots are recycled through the free list and the array is never reallocated.
			/// </summary>
			public Triangle[] Triangles;
			public int TrianglesLast;
			public int TrianglesCount;
			public int TrianglesFirst;
			/// <summary>
			/// Head and tail of the open list; MarkAsComplete unlinks a completed or removed
			/// triangle from it.
			/// </summary>
			private int firstNonCompletedTriangle;
			private int lastNonCompletedTriangle;
			/// <summary>
			/// Head of the free slot list, taken by AddTriangle and refilled by
			/// ReplaceTriangleWithEdges.
			/// </summary>
			private int firstFreeTriangle;
			private EdgeBucketEntry[] edgesBuckets;
			private EdgeEntry[] edgesEntries;
			private int edgesGeneration;
			private int edgesCount;
			private const double shift=0.000001;

			public DelaunayTriangulator(ICollection<Point> pointsCollection, List<Contour> loops, double tolerance) {

				points = null;
				this.loops = loops;
				pointsIndices = null;
				edgesBuckets = null;
				edgesEntries = null;
				Triangles = null;
				this.TrianglesFirst = -1;
				this.TrianglesLast = -1;
				this.TrianglesCount = 0;
				this.firstNonCompletedTriangle = -1;
				this.lastNonCompletedTriangle = -1;
				this.edgesGeneration = 1;
				this.edgesCount = 0;

				this.tolerance = tolerance > 0 ? tolerance : 5e-323;

				pointsCount = pointsCollection == null ? 0 : pointsCollection.Count;
				if (pointsCollection.Count < 3) {
					throw new InvalidOperationException();
				}
				points = new Point[pointsCount + 3];
				pointsCollection.CopyTo(points, 0);

				pointsIndices = DelaunayTriangulator.GetSortedPointIndices(points, pointsCount, this.tolerance);

				double minX;
				double minY;
				double maxX;
				double maxY;
				DelaunayTriangulator.GetMinMaxPointCoordinates(points, pointsCount, out minX, out minY, out maxX, out maxY);

				Point delta = new Point(maxX - minX, maxY-minY, -1);
				double deltaMax = delta.X > delta.Y ? delta.X : delta.Y;
				Point midPoint = new Point((maxX+minX)*0.5, (maxY+minY)*0.5, -1);
				points[pointsCount] = new Point(midPoint.X - 2d*deltaMax, midPoint.Y - deltaMax, -1);
				points[pointsCount+1] = new Point(midPoint.X, midPoint.Y + 2d*deltaMax, -1);
				points[pointsCount+2] = new Point(midPoint.X + 2d*deltaMax, midPoint.Y -deltaMax, -1);

				this.Triangles = new Triangle[pointsCount*4+1];
				Triangle triangle = default(Triangle);
				triangle.prevNonCompleted = -1;
				triangle.nextNonCompleted = -1;
				this.Triangles = new Triangle[this.Triangles.Length];
				firstFreeTriangle = 0;
				// Every slot starts on the free list, chained 0, 1, … up to the last slot, whose
				// Next is set to -1 below.
				for (int i = 0; i < this.Triangles.Length; i++) {
					triangle.Previous = i - 1;
					triangle.Next = i + 1;
					this.Triangles[i] = triangle;
				}
				this.Triangles[this.Triangles.Length - 1].Next = -1;

				int bucketsCount = SPMath.GetPrime(this.Triangles.Length * 3 + 1);
				edgesBuckets = new EdgeBucketEntry[bucketsCount];
				edgesEntries = new EdgeEntry[bucketsCount];

				this.AddTriangle(pointsCount, pointsCount + 1, pointsCount + 2);
			}

			/// <summary>
			/// Same steps as DelaunayTriangulator2.Triangulate, over the linked-slot storage.
			/// </summary>
			public List<IntegerTriangle> Triangulate()
			{
				var thisOne = new List<IntegerTriangle>();

				this.Process();
				this.AddTo(thisOne);

				RemoveBadTriangles(thisOne);
				return thisOne;
			}

			/// <summary>
			/// Variant of Process that tests every array slot in index order, live or free, instead
			/// of walking the open list. A never-used slot has a zero centre and radius, so no
			/// point falls inside it.
			/// </summary>
			public void Do() {
				double tolSquared = tolerance * tolerance;

				double circumCirclecenterX;
				double circumCirclecenterY;
				double circumCircleRadius;
				double deltaX;
				double deltaY;

				double lastX = 0;
				double lastY = 0;
				int uniqueIndex = -1;
				for (int UVindex = 0; UVindex < pointsIndices.Length; UVindex++) {
					int vertexId = pointsIndices[UVindex];
					var curVert = points[vertexId];

					if (UVindex == 0 || !(Math.Abs(curVert.X - lastX) < tolerance) || !(Math.Abs(curVert.Y - lastY) < tolerance)) {
						lastX = curVert.X;
						lastY = curVert.Y;

						if (uniqueIndex == -1 || uniqueIndex <= UVindex) {
							uniqueIndex = -1;
							for (int i = UVindex + 1; i < pointsIndices.Length; i++) {
								var nextPt = points[pointsIndices[i]];
								if (nextPt.Y - lastY < tolerance) {
									uniqueIndex = i + 1;
								}
								if (lastY < nextPt.Y) {
									break;
								}
							}
						}
						/// The idea is, from now with this "curVert" as a pivot, not process again points that are "same" (within tolerance) as this point.
						/// Indeed, points will be processed again, but, the goal is to speed up the process, by removing as many triangles as possible (in the for loop below),
						/// and avoid doing the same every time, for every same point (which would be doing the same job many many times)

						for (int t = 0, c=Triangles.Length; t<c; t++) {
							Triangle tri = Triangles[t];
							circumCirclecenterX = tri.circumCirclecenterX;
							circumCirclecenterY = tri.circumCirclecenterY;
							circumCircleRadius = tri.circumCircleRadius;

							deltaX = curVert.X - circumCirclecenterX;
							deltaY = curVert.Y - circumCirclecenterY;


							if (deltaX * deltaX + deltaY * deltaY < circumCircleRadius - tolSquared) {
								// ref passes the array slot itself, so the link changes made
								// inside are written to the array.
								this.ReplaceTriangleWithEdges(t, ref Triangles[t]);
							}
							else {
								bool markAsComplete = (circumCirclecenterY < lastY + tolerance) && ((deltaY > circumCircleRadius + tolerance));

								// Don't "mark a as complete" in the case where there was already some points along the axis, that were not completed (mostly the "vent" configuration)
								if (markAsComplete && uniqueIndex != -1 && UVindex < uniqueIndex - 1) {
									for (int i = uniqueIndex - 1; i >= UVindex + 1; i--) {
										Point otherPt = points[pointsIndices[i]];

										deltaX = otherPt.X - circumCirclecenterX;
										deltaY = otherPt.Y - circumCirclecenterY;
										if (deltaX * deltaX + deltaY * deltaY < circumCircleRadius - tolSquared) {
											markAsComplete = false;
											break;
										}
									}
								}
								if (markAsComplete) {
									this.MarkAsComplete(ref Triangles[t]);
								}
							}
						}// for triangles


						for (int i = 0; i < edgesCount; i++) {
							EdgeEntry singleEdge = edgesEntries[i];
							if (singleEdge.count == 1 && singleEdge.A != singleEdge.B) {

								if (singleEdge.A != vertexId && singleEdge.B != vertexId) {
									this.AddTriangle(singleEdge.A, singleEdge.B, vertexId);
								}
							}
						}// for edges

						this.edgesGeneration++;
						this.edgesCount = 0;
					}
				}// for points

				// Walks the live list from its head. Triangles touching a bounding corner get A =
				// -1 so AddTo and CopyTo skip them, the others are counted, and TrianglesLast ends
				// on the list's tail.
				this.firstNonCompletedTriangle = -1;
				TrianglesLast = TrianglesFirst;
				TrianglesCount = 0;
				if (TrianglesLast != -1) {
					while (true) {
						Triangle triangle = Triangles[TrianglesLast];
						if (triangle.A >= pointsCount || triangle.B >= pointsCount || triangle.C >= pointsCount) {
							Triangles[TrianglesLast].A = -1;
						}
						else {
							TrianglesCount++;
						}

						int next = Triangles[TrianglesLast].Next;
						if (next == -1) {
							break;
						}
						TrianglesLast = next;
					}
				}
			}

			/// <summary>
			/// Like DelaunayTriangulator2.Process, but walks only the open list, so completed
			/// triangles cost nothing once they are unlinked.
			/// </summary>
			public void Process() {
				double tolSquared = tolerance * tolerance;

				double circumCirclecenterX;
				double circumCirclecenterY;
				double circumCircleRadius;
				double deltaX;
				double deltaY;

				double lastX = 0;
				double lastY = 0;
				int uniqueIndex = -1;
				for (int UVindex = 0; UVindex < pointsIndices.Length; UVindex++) {
					int vertexId = pointsIndices[UVindex];
					var curVert = points[vertexId];

					/// In case the point be very very close to another, skip it
					if (UVindex == 0 || !(Math.Abs(curVert.X - lastX) < tolerance) || !(Math.Abs(curVert.Y - lastY) < tolerance)) {
						lastX = curVert.X;
						lastY = curVert.Y;

						if (uniqueIndex == -1 || uniqueIndex <= UVindex) {
							uniqueIndex = -1;
							for (int i = UVindex + 1; i < pointsIndices.Length; i++) {
								var nextPt = points[pointsIndices[i]];
								if (nextPt.Y - lastY < tolerance) {
									uniqueIndex = i + 1;
								}
								if (lastY < nextPt.Y) {
									break;
								}
							}
						}
						/// The idea is, from now with this "curVert" as a pivot, not process again points that are "same" (within tolerance) as this point.
						/// Indeed, points will be processed again, but, the goal is to speed up the process, by removing as many triangles as possible (in the for loop below),
						/// and avoid doing the same every time, for every same point (which would be doing the same job many many times)

						int triIndex = firstNonCompletedTriangle;
						
						
						while (triIndex > -1) {
							Triangle tri = Triangles[triIndex];
							circumCirclecenterX = tri.circumCirclecenterX;
							circumCirclecenterY = tri.circumCirclecenterY;
							circumCircleRadius = tri.circumCircleRadius;

							// next is read before the triangle may be unlinked from the open list
							// below.
							int next = tri.nextNonCompleted;

							deltaX = curVert.X - circumCirclecenterX;
							deltaY = curVert.Y - circumCirclecenterY;


							if (deltaX * deltaX + deltaY * deltaY < circumCircleRadius - tolSquared) {
								this.ReplaceTriangleWithEdges(triIndex, ref Triangles[triIndex]);
							}
							else {
								bool markAsComplete = (circumCirclecenterY < lastY + tolerance) && ((deltaY > circumCircleRadius + tolerance));

								// Don't "mark a as complete" in the case where there was already some points along the axis, that were not completed (mostly the "vent" configuration)
								if (markAsComplete && uniqueIndex != -1 && UVindex < uniqueIndex - 1) {
									for (int i = uniqueIndex - 1; i >= UVindex + 1; i--) {
										Point otherPt = points[pointsIndices[i]];

										deltaX = otherPt.X - circumCirclecenterX;
										deltaY = otherPt.Y - circumCirclecenterY;
										if (deltaX * deltaX + deltaY * deltaY < circumCircleRadius - tolSquared) {
											markAsComplete = false;
											break;
										}
									}
								}
								if (markAsComplete) {
									this.MarkAsComplete(ref Triangles[triIndex]);
								}
							}

							triIndex = next;
						}



						// New triangles go to the tail of the open list, after this point's walk
						// has finished.
						for (int i = 0; i < edgesCount; i++) {
							EdgeEntry singleEdge = edgesEntries[i];
							if (singleEdge.count == 1 && singleEdge.A != singleEdge.B) {

								if (singleEdge.A != vertexId && singleEdge.B != vertexId) {
									this.AddTriangle(singleEdge.A, singleEdge.B, vertexId);
								}
							}
						}// for edges

						this.edgesGeneration++;
						this.edgesCount = 0;
					}
				}// for points

				this.firstNonCompletedTriangle = -1;
				TrianglesLast = TrianglesFirst;
				TrianglesCount = 0;
				if (TrianglesLast != -1) {
					while (true) {
						Triangle triangle = Triangles[TrianglesLast];
						if (triangle.A >= pointsCount || triangle.B >= pointsCount || triangle.C >= pointsCount) {
							Triangles[TrianglesLast].A = -1;
						}
						else {
							TrianglesCount++;
						}

						int next = Triangles[TrianglesLast].Next;
						if (next == -1) {
							break;
						}
						TrianglesLast = next;
					}
				}
			}

			/// <summary>
			/// Writes the point, and the once-counted edges not touching it, to a JSON file named
			/// after edgesGeneration.
			/// </summary>
			private void DumpEdges(int pointIndex) {
				List<PolylineCurve2D> curves = new List<PolylineCurve2D>();

				var polyline = new PolylineCurve2D(1);
				polyline.IsPeriodic = false;

				Point pt = points[pointIndex];
				polyline.Add(new Point2D(pt.X, pt.Y));
				curves.Add(polyline);

				for (int i = 0; i < edgesCount; i++) {
					EdgeEntry edge = edgesEntries[i];
					if (edge.count == 1) {

						if (edge.A != edge.B && edge.A != pointIndex && edge.B != pointIndex) {

							polyline = new PolylineCurve2D(2);
							polyline.IsPeriodic = false;

							Point A = points[edge.A];
							Point B = points[edge.B];

							polyline.Add(new Point2D(A.X, A.Y));
							polyline.Add(new Point2D(B.X, B.Y));

							curves.Add(polyline);
						}
					}
				}
				curves.WriteToJsonFile(string.Format("C://tmp//DelaunayTriangulator_Edges_{0}.json", edgesGeneration));
			}
			/// <summary>
			/// Writes every slot whose three indices are non-negative, free slots included, as
			/// closed polylines to a JSON file named after edgesGeneration.
			/// </summary>
			private void Dump() {

				List<IntegerTriangle> its = new List<IntegerTriangle>();

				for (int i = 0; i < this.Triangles.Length; i++) {
					if (this.Triangles[i].A >= 0 && this.Triangles[i].B >= 0 && this.Triangles[i].C >= 0) {
						IntegerTriangle it = new IntegerTriangle();
						Triangles[i].ToIntegerTriangle(ref it);
						its.Add(it);
					}
				}


				List<PolylineCurve2D> curves = new List<PolylineCurve2D>();

				for (int i = 0; i < its.Count; i++) {
					IntegerTriangle t = its[i];

					var polyline = new PolylineCurve2D(3);
					polyline.IsPeriodic = false;

					Point A = points[t.A];
					Point B = points[t.B];
					Point C = points[t.C];

					polyline.Add(new Point2D(A.X, A.Y));
					polyline.Add(new Point2D(B.X, B.Y));
					polyline.Add(new Point2D(C.X, C.Y));
					polyline.IsPeriodic = true;
					curves.Add(polyline);
				}

				curves.WriteToJsonFile(string.Format("C://tmp//DelaunayTriangulator_Triangles_{0}.json", edgesGeneration));
			}

			/// <summary>
			/// Like DelaunayTriangulator2.RemoveBadTriangles, except that triangles made only of
			/// free points are always kept, and a corner at the centroid makes CreateUnitVector
			/// throw instead of leaving the triangle untested.
			/// </summary>
			public void RemoveBadTriangles(IList<IntegerTriangle> inTriangles) {

				for (int i = inTriangles.Count - 1; i >= 0; i--) {
					var t = inTriangles[i];

					int loopId;
					if (IsOnLoop(t, points, out loopId)) {
						Point A = points[t.A];
						Point B = points[t.B];
						Point C = points[t.C];

						Point CG = new Point((A.X + B.X + C.X)/3d, (A.Y + B.Y + C.Y)/3d, -1);

						double oaX;
						double oaY;
						CreateUnitVector(CG.X - A.X, CG.Y - A.Y, out oaX, out oaY);

						Point Ao = new Point(A.X + oaX*shift, A.Y + oaY*shift, -1);

						double obX;
						double obY;
						CreateUnitVector(CG.X - B.X, CG.Y - B.Y, out obX, out obY);

						Point Bo = new Point(B.X + obX*shift, B.Y + obY*shift, -1);

						double ocX;
						double ocY;
						CreateUnitVector(CG.X - C.X, CG.Y - C.Y, out ocX, out ocY);

						Point Co = new Point(C.X + ocX*shift, C.Y + ocY*shift, -1);

						Contour loop = loops[loopId];

						bool isInside = loop.IsInside(Ao) && loop.IsInside(Bo) && loop.IsInside(Co);

						if (isInside && loop.InnerLoop) {
							inTriangles.RemoveAt(i);
						}
						else if (!isInside && !loop.InnerLoop) {
							inTriangles.RemoveAt(i);
						}

					}
				}
			}

			/// <summary>
			/// Same normalisation as TryCreateUnitVector, but a near-zero vector throws
			/// DivideByZeroException.
			/// </summary>
			private static void CreateUnitVector(double inX, double inY, out double outX, out double outY) {
				double sum = inX*inX + inY*inY;
				var toto = Math.Abs(sum - 1);
				if (toto < 2.0000000000000003e-10) {
					outX = inX;
					outY = inY;
				}
				else if (toto < 0.00001) { // Approximate computation
					var sum2 = sum - 1;
					var coef = 1 + sum2*(-0.5 + 0.375*sum2);
					outX = inX*coef;
					outY = inY*coef;
				}
				else {
					if (Math.Abs(sum) < 0.000000000000000001) {
						throw new DivideByZeroException();
					}
					else {
						double inv = 1d/Math.Sqrt(sum);
						outX = inX*inv;
						outY = inY*inv;
					}
				}
			}

			/// <summary>
			/// Walks the live list backward from its tail through Previous. Because AddTriangle
			/// pushes at the head, triangles come out oldest first. Entries with A = -1 are
			/// skipped.
			/// </summary>
			public void AddTo(IList<IntegerTriangle> list)
			{
				List<IntegerTriangle> theList = list as List<IntegerTriangle>;
				if (theList != null && theList.Capacity < theList.Count + this.TrianglesCount) {
					theList.Capacity = theList.Count + this.TrianglesCount + 4;
				}
				
				int next = TrianglesLast;
				while (next >= 0) {
					if (Triangles[next].A >= 0) {
						list.Add(Triangles[next].ToIntegerTriangle());
					}
					next = Triangles[next].Previous;
				}
			}

			/// <summary>
			/// Same traversal as AddTo, writing into array; it needs room for TrianglesCount
			/// entries from arrayIndex.
			/// </summary>
			public void CopyTo(IntegerTriangle[] array, int arrayIndex)
			{
				int next = TrianglesLast;
				while (next >= 0) {
					if (Triangles[next].A >= 0) {
						ref Triangle src = ref Triangles[next];
						src.ToIntegerTriangle(ref array[arrayIndex++]);
					}
					next = Triangles[next].Previous;
				}
			}

			public IntegerTriangle[] ToArray()
			{
				IntegerTriangle[] result = new IntegerTriangle[TrianglesCount];
				this.CopyTo(result, 0);
				return result;
			}

			/// <summary>
			/// Removes a live triangle: unlinks it from the live list, moving TrianglesFirst when
			/// it was the head, and from the open list, then pushes its slot onto the free list and
			/// counts its three edges. The slot keeps its corner indices, which AddEdge reads after
			/// the relinking.
			/// </summary>
			private void ReplaceTriangleWithEdges(int triangleIndex, ref Triangle triangle) {
				if (triangle.Next > -1) {
					Triangles[triangle.Next].Previous = triangle.Previous;
				}
				if (triangle.Previous > -1) {
					Triangles[triangle.Previous].Next = triangle.Next;
				}
				else {
					TrianglesFirst = triangle.Next;
				}
				MarkAsComplete(ref triangle);
				triangle.Previous = -1;
				triangle.Next = firstFreeTriangle;
				Triangles[firstFreeTriangle].Previous = triangleIndex;
				firstFreeTriangle = triangleIndex;
				AddEdge(triangle.A, triangle.B);
				AddEdge(triangle.B, triangle.C);
				AddEdge(triangle.C, triangle.A);
			}

			/// <summary>
			/// Same edge counting as in DelaunayTriangulator2, storing the entries densely for each
			/// point.
			/// </summary>
			void AddEdge(int edgeA, int edgeB)
			{
				EdgeEntry entry;

				// The ^ operation here will equally distributes the entry in the buckets array (in other term, good hashing function)
				int bucketIndex = ((edgeA < edgeB ? edgeA << 8 ^ edgeB : edgeB << 8 ^ edgeA) & 0x7fffffff) % edgesBuckets.Length;

				if (edgesBuckets[bucketIndex].generation != edgesGeneration) {
					entry.next = -1;
					this.edgesBuckets[bucketIndex].generation = this.edgesGeneration;
				}
				else {
					int entryIndex = edgesBuckets[bucketIndex].entryIndex;

					// a single linked list will do
					int curEdgeIndex = entryIndex;
					int e;
					for (; curEdgeIndex >= 0; curEdgeIndex = e) {

						entry = edgesEntries[curEdgeIndex];

						if ((entry.A == edgeA && entry.B == edgeB) || (entry.A == edgeB && entry.B == edgeA)) {
							edgesEntries[curEdgeIndex].count++;
							return;
						}

						e = entry.next;
					}

					entry.next = entryIndex;
				}

				entry.A = edgeA;
				entry.B = edgeB;
				entry.count = 1;

				this.edgesEntries[edgesCount] = entry;

				this.edgesBuckets[bucketIndex].entryIndex = edgesCount;
				this.edgesCount++;
			}

			/// <summary>
			/// Takes the free-list head slot, pushes it at the head of the live list, and appends
			/// it to the tail of the open list. It then computes the circumcircle as in
			/// DelaunayTriangulator2. Every field of t is assigned before t is stored, as the
			/// language requires for an uninitialised struct local.
			/// </summary>
			private void AddTriangle(int a, int b, int c) {
				int triIndex = firstFreeTriangle;
				firstFreeTriangle = Triangles[triIndex].Next;
				if (firstFreeTriangle == -1) {
					Dump();
				}
				this.Triangles[firstFreeTriangle].Previous = -1;
				Triangle t;
				t.Previous = -1;
				t.Next = this.TrianglesFirst;
				if (TrianglesFirst != -1) {
					this.Triangles[TrianglesFirst].Previous = triIndex;
				}
				this.TrianglesFirst = triIndex;
				t.prevNonCompleted = lastNonCompletedTriangle;
				t.nextNonCompleted = -1;
				if (firstNonCompletedTriangle == -1) {
					firstNonCompletedTriangle = triIndex;
				}
				else if (lastNonCompletedTriangle > -1) {
					this.Triangles[lastNonCompletedTriangle].nextNonCompleted = triIndex;
				}
				lastNonCompletedTriangle = triIndex;
				t.A = a;
				t.B = b;
				t.C = c;

				Point A = this.points[a];
				Point B = this.points[b];
				Point C = this.points[c];


				double CASlope;
				double CAx;
				double CAy;
				double centerX;
				double nextSlope;
				double nextX;
				double nextY;
				double centerY;
				if (Math.Abs(B.Y - A.Y) < tolerance) {
					nextSlope = -(C.X - B.X)/(C.Y - B.Y);
					nextX = (B.X + C.X)*0.5;
					nextY = (B.Y + C.Y)*0.5;
					centerX = (B.X + A.X)*0.5;
					centerY = (nextSlope*(centerX - nextX)) + nextY;
				}
				else {
					CASlope = -(B.X - A.X)/(B.Y - A.Y);
					CAx = (A.X + B.X)*0.5;
					CAy = (A.Y + B.Y)*0.5;

					if (Math.Abs(C.Y - B.Y) < tolerance) {
						centerX = (C.X + B.X)*0.5;
						centerY = (CASlope*(centerX - CAx)) + CAy;
					}
					else {
						nextSlope = -(C.X - B.X)/(C.Y - B.Y);
						nextX = (B.X + C.X)*0.5;
						nextY = (B.Y + C.Y)*0.5;
						centerX = ((CASlope*CAx) - (nextSlope*nextX) + nextY - CAy)/(CASlope - nextSlope);
						centerY = (CASlope*(centerX - CAx)) + CAy;
					}
				}

				t.circumCirclecenterX = centerX;
				t.circumCirclecenterY = centerY;

				var deltaX = B.X - centerX;
				var deltaY = B.Y - centerY;
				t.circumCircleRadius = deltaX*deltaX + deltaY*deltaY;

				this.Triangles[triIndex] = t;
			}

			/// <summary>
			/// Unlinks the triangle from the open list, moving firstNonCompletedTriangle or
			/// lastNonCompletedTriangle when the triangle was an end; the triangle's own links are
			/// left as they are.
			/// </summary>
			private void MarkAsComplete(ref Triangle triangle)
			{
				if (triangle.nextNonCompleted > -1) {
					this.Triangles[triangle.nextNonCompleted].prevNonCompleted = triangle.prevNonCompleted;
				}
				else {
					lastNonCompletedTriangle = triangle.prevNonCompleted;
				}
				if (triangle.prevNonCompleted > -1) {
					this.Triangles[triangle.prevNonCompleted].nextNonCompleted = triangle.nextNonCompleted;
				}
				else {
					firstNonCompletedTriangle = triangle.nextNonCompleted;
				}
			}
			
			/// <summary>
			/// Slot record: corners, circumcircle centre and squared radius, live/free list links,
			/// and open-list links, where -1 means none.
			/// </summary>
			public struct Triangle {
				public int A;
				public int B;
				public int C;
				public double circumCirclecenterX;
				public double circumCirclecenterY;
				public double circumCircleRadius;
				public int Previous;
				public int Next;
				public int prevNonCompleted;
				public int nextNonCompleted;

				public IntegerTriangle ToIntegerTriangle() {
					var tri = new IntegerTriangle();

					tri.A = A;
					tri.B = B;
					tri.C = C;

					return tri;
				}

				public void IntegerTriangle() {
					A = -1;
					B = -1;
					C = -1;
				}

				public void ToIntegerTriangle(ref IntegerTriangle destination)
				{
					destination.A = A;
					destination.B = B;
					destination.C = C;
				}
			}
			public static void GetMinMaxPointCoordinates(Point[] points, int count, out double outMinX, out double outMinY, out double outMaxX, out double outMaxY) {
				if (count <= 0) {
					throw new InvalidOperationException("Array cannot be empty");
				}

				outMinX = points[0].X;
				outMinY = points[0].Y;
				outMaxX = outMinX;
				outMaxY = outMinY;

				for (int i = 1; i < count; i++) {
					var p = points[i];
					if (p.X > outMaxX) {
						outMaxX = p.X;
					}
					else if (p.X < outMinX) {
						outMinX = p.X;
					}
					if (p.Y > outMaxY) {
						outMaxY = p.Y;
					}
					else if (p.Y < outMinY) {
						outMinY = p.Y;
					}
				}
			}

			private static int[] GetSortedPointIndices(Point[] points, int count, double tolerance)
			{
				int[] idxs = new int[count];
				for (int i = 0; i < idxs.Length; i++) {
					idxs[i] = i;
				}

				Array.Sort(idxs, (a, b) =>
				{
					var p1 = points[a];
					var p2 = points[b];

					double delta2 = p1.Y - p2.Y; 
					if (delta2 > tolerance) {
						return 1;
					}
					else if (delta2 < -tolerance) {
						return -1;
					}
					else {

						double delta1 = p1.X - p2.X;
						if (delta1 > tolerance) {
							return 1;
						}
						else if (delta1 < -tolerance) {
							return -1;
						}
						else {
							return a - b;
						}
					}
				});

				return idxs;
			}

			private static bool IsOnLoop(IntegerTriangle inTriangle, IList<Point> points, out int outLoopId) {
				outLoopId = -1;

				var pt = points[inTriangle.A];
				if (pt.LoopId > -1) {
					outLoopId = pt.LoopId;
					return true;
				}

				pt = points[inTriangle.B];
				if (pt.LoopId > -1) {
					outLoopId = pt.LoopId;
					return true;
				}

				pt = points[inTriangle.C];
				if (pt.LoopId > -1) {
					outLoopId = pt.LoopId;
					return true;
				}

				return false;
			}

			/// <summary>
			/// Head of one hash chain, valid only while generation matches edgesGeneration.
			/// </summary>
			private struct EdgeBucketEntry {
				public int generation;
				public int entryIndex;
			}

			/// <summary>
			/// One recorded edge, with its bucket-chain link and the number of removed triangles
			/// that contained it.
			/// </summary>
			public struct EdgeEntry {
				public int next;
				public int A;
				public int B;

				public int count;
			}
		}
	}
}
