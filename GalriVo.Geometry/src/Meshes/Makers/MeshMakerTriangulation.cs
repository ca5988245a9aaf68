/*
 * Refines a triangle mesh in a surface's (U, V) parameter space and can export it as closed 2D
 * polylines. Facets go into FacetList as triples of vertex Ids, and VertexList holds the points.
 * AddFacet reorders vertices so the facets share a requested winding. ManageCurvature builds an
 * edge-to-facets map, then splits each edge whose 3D chord strays too far from the surface at its
 * parameter midpoint, replacing both adjacent facets with two each. The map, FacetList and
 * VertexList are all updated together during this process. ToPolyline resolves facet Ids back to
 * points by searching VertexList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalriVo.Base;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Comparers;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Surfaces;

namespace GalriVo.Geometry.Meshes.Makers {
    public sealed class MeshMakerTriangulation {
        /// <summary>
        /// Facets refer to vertices only by Id, so every Id used here must match a point in
        /// VertexList for ManageCurvature and ToPolyline to resolve it.
        /// </summary>
        public readonly HashSet<MeshMakerFacet> FacetList = new HashSet<MeshMakerFacet>();
        public readonly HashSet<MeshMakerPoint> VertexList = new HashSet<MeshMakerPoint>();

        private sealed class MyEdgeEqualityComparer : IEqualityComparer<MyEdge> {
            public bool Equals(MyEdge x, MyEdge y) { return (x.Edge.Equals(y.Edge)); }

            public int GetHashCode(MyEdge obj) { return (obj.Edge.Vertex1Id << 5) + obj.Edge.Vertex1Id ^ obj.Edge.Vertex2Id; }
        }

        /// <summary>
        /// Records the up to two facets that share one edge. Ok marks an edge that needs no further
        /// splitting, so later passes skip it.
        /// </summary>
        private class MyEdge {
            public bool Ok { get; set; }

            public MeshMakerEdge Edge { get; set; }

            public MeshMakerFacet FirstTriangle { get; set; }

            public MeshMakerFacet SecondTriangle { get; set; }

            public MyEdge(MeshMakerEdge inEdge, MeshMakerFacet inTriangle) {
                Ok = false;
                Edge = inEdge;
                FirstTriangle = inTriangle;
                SecondTriangle = MeshMakerFacet.Empty;
            }

            /// <summary>
            /// Fills the first empty slot and then the second. A third facet on the same edge
            /// throws, and ManageCurvature catches that, logs it and returns false.
            /// </summary>
            public void SetTriangle(MeshMakerFacet inTriangle) {
                if (FirstTriangle.IsEmpty) {
                    FirstTriangle = inTriangle;
                    return;
                }
                if (SecondTriangle.IsEmpty) {
                    SecondTriangle = inTriangle;
                    return;
                }
                throw new InvalidOperationException();
            }

            /// <summary>
            /// Keeps the adjacency current after a facet is split. It throws if the edge does not
            /// border the facet being replaced.
            /// </summary>
            public void ReplaceTriangle(MeshMakerFacet inTriangleToReplace, MeshMakerFacet inNewTriangle) {
                if (FirstTriangle == inTriangleToReplace) {
                    FirstTriangle = inNewTriangle;
                    return;
                }
                if (SecondTriangle == inTriangleToReplace) {
                    SecondTriangle = inNewTriangle;
                    return;
                }
                throw new InvalidOperationException();
            }
        }



        public MeshMakerTriangulation() { }

        public MeshMakerTriangulation(IEnumerable<MeshMakerTriangle> inTriangles, FacetOrientation inOrientation) {
            foreach (var item in inTriangles) {
                AddFacet(item, inOrientation);
            }
        }

        public void AddFacet(MeshMakerTriangle inTriangle, FacetOrientation inOrientation) { AddFacet(inTriangle.Po1, inTriangle.Po2, inTriangle.Po3, inOrientation); }

        /// <summary>
        /// The winding is measured in 2D parameter space. If it differs from the requested one,
        /// swapping vertices 2 and 3 reverses the facet. Degenerate facets (Unknown) keep the order
        /// given.
        /// </summary>
        public void AddFacet(MeshMakerPoint inVertex1, MeshMakerPoint inVertex2, MeshMakerPoint inVertex3, FacetOrientation inOrientation) {
            VertexList.Add(inVertex1);
            VertexList.Add(inVertex2);
            VertexList.Add(inVertex3);
            var meshFacetOrientation = GetOrientation(inVertex1, inVertex2, inVertex3);
            if (meshFacetOrientation == inOrientation || meshFacetOrientation == FacetOrientation.Unknown) { FacetList.Add(new MeshMakerFacet(inVertex1.Id, inVertex2.Id, inVertex3.Id)); } else {
                FacetList.Add(new MeshMakerFacet(inVertex1.Id, inVertex3.Id, inVertex2.Id));
            }
        }

        public void AddFacet(MeshMakerFacet inMeshMakerFacet) { FacetList.Add(inMeshMakerFacet); }

        public void UnionWith(MeshMakerTriangulation inTriangulation) {
            FacetList.UnionWith(inTriangulation.FacetList);
            VertexList.UnionWith(inTriangulation.VertexList);
        }


        /// <summary>
        /// Returns true when a whole pass splits nothing. It returns false after two passes that
        /// still split edges, or when an exception is caught and logged. ioUniqueId is advanced
        /// once for each vertex added.
        /// </summary>
        public bool ManageCurvature(Surface inSurface, bool inSplitOuter, double inLinearTolearance, double inAngularTolerance, ref int ioUniqueId) {
            try {
                var l = inLinearTolearance;
                // The limit is squared so it can be compared directly with the squared distance
                // below. For example, a tolerance of 0.01 gives 0.0001, so a midpoint 0.02 off the
                // chord (0.0004) causes a split.
                l *= l;
                var edges = new Dictionary<MeshMakerEdge, MyEdge>(new MeshMakerEdgeEqualityComparer());
                // Each facet registers its three edges. An edge already seen gets this facet as
                // its second neighbour.
                foreach (var item in FacetList) {
                    var edge = item.GetFirstEdge();
                    if (edges.TryGetValue(edge, out var myEdge)) { myEdge.SetTriangle(item); } else { edges.Add(edge, new MyEdge(edge, item)); }
                    edge = item.GetSecondEdge();
                    if (edges.TryGetValue(edge, out myEdge)) { myEdge.SetTriangle(item); } else { edges.Add(edge, new MyEdge(edge, item)); }
                    edge = item.GetThirdEdge();
                    if (edges.TryGetValue(edge, out myEdge)) { myEdge.SetTriangle(item); } else { edges.Add(edge, new MyEdge(edge, item)); }
                }
                // Maps Id to point for constant-time lookup during splitting. Duplicate Ids in
                // VertexList would throw here.
                var vertices = new Dictionary<int, MeshMakerPoint>(VertexList.Count);
                foreach (var item in VertexList) { vertices.Add(item.Id, item);}
                var e = new List<MyEdge>(edges.Values);
                var m = new List<MyEdge>(e.Count);
                // The first pass checks every original edge. The second pass checks only the edges
                // created by splits in the first pass, which are collected in m.
                for (var step = 0; step < 2; step++) {
                    var extra = true;
                    for (var a = 0; a < e.Count; a++) {
                        var item = e[a];
                        var edge = item.Edge;
                        if (item.Ok) { continue; }
                        // This evaluates as (not inSplitOuter and no second facet) or no first
                        // facet. Boundary edges are settled unless inSplitOuter is set.
                        if (!inSplitOuter && item.SecondTriangle.IsEmpty || item.FirstTriangle.IsEmpty) { item.Ok = true; continue; }
                        var point1 = vertices[edge.Vertex1Id];
                        var point2 = vertices[edge.Vertex2Id];
                        var dx = point2.U - point1.U;
                        var dy = point2.V - point1.V;
                        // The midpoint is taken in parameter space, not in 3D. For example, (0,0)
                        // and (1,2) give (0.5, 1), which the surface maps to 3D.
                        var middleU = point1.U + dx / 2;
                        var middleV = point1.V + dy / 2;
                        var middlePoint = inSurface.GetPoint(middleU, middleV);
                        var segment = default(Axis);
                        // When no segment can be built from the two 3D endpoints, the edge is
                        // settled without being split.
                        if (!Axis.TryCreate(point1.Po3D, point2.Po3D, out segment)) { item.Ok = true; continue; }
                        var dist = segment.GetSqrDistance(middlePoint);
                        // The squared distance from the surface midpoint to the chord measures how
                        // far the straight edge departs from the curved surface.
                        if (dist < l) { item.Ok = true; continue; }
                        // Any split in this pass means the mesh has changed, so the method cannot
                        // report convergence for this pass.
                        extra = false;
                        // The post-increment gives this vertex the current counter value and
                        // leaves the caller's counter pointing at the next free Id.
                        var newVertex = new MeshMakerPoint(ioUniqueId++, new Point2D(middleU, middleV), middlePoint, middleU, middleV);
                        VertexList.Add(newVertex);
                        vertices.Add(newVertex.Id, newVertex);
                        // Holds the edges that meet the new vertex: the two halves of the split
                        // edge and one edge to each opposite corner. The second facet looks up the
                        // shared halves here.
                        var newEdges = new Dictionary<MeshMakerEdge, MyEdge>(new MeshMakerEdgeEqualityComparer());


                        var firstTriangle = item.FirstTriangle;
                        var e10 = new MeshMakerEdge(firstTriangle.Vertex1Id, newVertex.Id);
                        var e12 = new MeshMakerEdge(firstTriangle.Vertex2Id, newVertex.Id);
                        var e13 = new MeshMakerEdge(firstTriangle.Vertex3Id, newVertex.Id);
                        // IndexOf gives which edge of the facet is being split. In case 0 the new
                        // facets are (3,1,N) and (2,3,N), so N lies between Vertex1 and Vertex2.
                        // Both halves keep the facet's cyclic order and therefore its winding.
                        switch (firstTriangle.IndexOf(item.Edge)) {
                            case 0: {
                                    var v10 = new MeshMakerFacet(firstTriangle.Vertex3Id, firstTriangle.Vertex1Id, newVertex.Id);
                                    var v11 = new MeshMakerFacet(firstTriangle.Vertex2Id, firstTriangle.Vertex3Id, newVertex.Id);

                                    newEdges.Add(e10, new MyEdge(e10, v10));
                                    newEdges.Add(e12, new MyEdge(e12, v11));
                                    // The edge from the opposite corner to the new vertex runs
                                    // inside the old facet, so it borders both halves from the
                                    // start.
                                    newEdges.Add(e13, new MyEdge(e13, v10) { SecondTriangle = v11 });

                                    // The two untouched edges of the old facet now border one of
                                    // the new halves. Updating them means a later split of those
                                    // edges finds current facets rather than the removed one.
                                    edges[firstTriangle.GetSecondEdge()].ReplaceTriangle(firstTriangle, v11);
                                    edges[firstTriangle.GetThirdEdge()].ReplaceTriangle(firstTriangle, v10);

                                    FacetList.Remove(firstTriangle);
                                    FacetList.Add(v10);
                                    FacetList.Add(v11);
                                    break;
                                }
                            // In case 1 the halves are (1,2,N) and (3,1,N), which places N between
                            // Vertex2 and Vertex3.
                            case 1: {
                                    var v10 = new MeshMakerFacet(firstTriangle.Vertex1Id, firstTriangle.Vertex2Id, newVertex.Id);
                                    var v11 = new MeshMakerFacet(firstTriangle.Vertex3Id, firstTriangle.Vertex1Id, newVertex.Id);

                                    newEdges.Add(e12, new MyEdge(e12, v10));
                                    newEdges.Add(e13, new MyEdge(e13, v11));
                                    newEdges.Add(e10, new MyEdge(e10, v10) { SecondTriangle = v11 });

                                    edges[firstTriangle.GetFirstEdge()].ReplaceTriangle(firstTriangle, v10);
                                    edges[firstTriangle.GetThirdEdge()].ReplaceTriangle(firstTriangle, v11);

                                    FacetList.Remove(firstTriangle);
                                    FacetList.Add(v10);
                                    FacetList.Add(v11);
                                    break;
                                }
                            // In case 2 the halves are (1,2,N) and (2,3,N), which places N between
                            // Vertex3 and Vertex1.
                            case 2: {
                                    var v10 = new MeshMakerFacet(firstTriangle.Vertex1Id, firstTriangle.Vertex2Id, newVertex.Id);
                                    var v11 = new MeshMakerFacet(firstTriangle.Vertex2Id, firstTriangle.Vertex3Id, newVertex.Id);

                                    newEdges.Add(e10, new MyEdge(e10, v10));
                                    newEdges.Add(e13, new MyEdge(e13, v11));
                                    newEdges.Add(e12, new MyEdge(e12, v10) { SecondTriangle = v11 });

                                    edges[firstTriangle.GetFirstEdge()].ReplaceTriangle(firstTriangle, v10);
                                    edges[firstTriangle.GetSecondEdge()].ReplaceTriangle(firstTriangle, v11);

                                    FacetList.Remove(firstTriangle);
                                    FacetList.Add(v10);
                                    FacetList.Add(v11);
                                    break;
                                }
                        }

                        var secondTriangle = item.SecondTriangle;
                        var e20 = new MeshMakerEdge(secondTriangle.Vertex1Id, newVertex.Id);
                        var e21 = new MeshMakerEdge(secondTriangle.Vertex2Id, newVertex.Id);
                        var e23 = new MeshMakerEdge(secondTriangle.Vertex3Id, newVertex.Id);
                        // The second facet shares the split edge, so two of its three edges to N
                        // are the halves already created for the first facet. Those are looked up
                        // and completed, and only the edge to its own opposite corner is new.
                        switch (secondTriangle.IndexOf(item.Edge)) {
                            case 0: {
                                    var v20 = new MeshMakerFacet(secondTriangle.Vertex3Id, secondTriangle.Vertex1Id, newVertex.Id);
                                    var v21 = new MeshMakerFacet(secondTriangle.Vertex2Id, secondTriangle.Vertex3Id, newVertex.Id);

                                    MyEdge myEdge;
                                    // A missing half means the two facets do not agree on the
                                    // split edge. The exception ends the method through the catch
                                    // below.
                                    if (newEdges.TryGetValue(e20, out myEdge)) { myEdge.SetTriangle(v20); } else { throw new Exception(); }
                                    if (newEdges.TryGetValue(e21, out myEdge)) { myEdge.SetTriangle(v21); } else { throw new Exception(); }
                                    newEdges.Add(e23, new MyEdge(e23, v20) { SecondTriangle = v21 });


                                    edges[secondTriangle.GetSecondEdge()].ReplaceTriangle(secondTriangle, v21);
                                    edges[secondTriangle.GetThirdEdge()].ReplaceTriangle(secondTriangle, v20);

                                    FacetList.Remove(secondTriangle);
                                    FacetList.Add(v20);
                                    FacetList.Add(v21);
                                    break;
                                }
                            case 1: {
                                    var v20 = new MeshMakerFacet(secondTriangle.Vertex1Id, secondTriangle.Vertex2Id, newVertex.Id);
                                    var v21 = new MeshMakerFacet(secondTriangle.Vertex3Id, secondTriangle.Vertex1Id, newVertex.Id);

                                    MyEdge myEdge;
                                    if (newEdges.TryGetValue(e21, out myEdge)) { myEdge.SetTriangle(v20); } else { throw new Exception(); }
                                    if (newEdges.TryGetValue(e23, out myEdge)) { myEdge.SetTriangle(v21); } else { throw new Exception(); }
                                    newEdges.Add(e20, new MyEdge(e20, v20) { SecondTriangle = v21 });


                                    edges[secondTriangle.GetFirstEdge()].ReplaceTriangle(secondTriangle, v20);
                                    edges[secondTriangle.GetThirdEdge()].ReplaceTriangle(secondTriangle, v21);
                                    FacetList.Remove(secondTriangle);
                                    FacetList.Add(v20);
                                    FacetList.Add(v21);
                                    break;
                                }
                            case 2: {
                                    var v20 = new MeshMakerFacet(secondTriangle.Vertex1Id, secondTriangle.Vertex2Id, newVertex.Id);
                                    var v21 = new MeshMakerFacet(secondTriangle.Vertex2Id, secondTriangle.Vertex3Id, newVertex.Id);

                                    MyEdge myEdge;
                                    if (newEdges.TryGetValue(e20, out myEdge)) { myEdge.SetTriangle(v20); } else { throw new Exception(); }
                                    if (newEdges.TryGetValue(e23, out myEdge)) { myEdge.SetTriangle(v21); } else { throw new Exception(); }
                                    newEdges.Add(e21, new MyEdge(e21, v20) { SecondTriangle = v21 });


                                    edges[secondTriangle.GetFirstEdge()].ReplaceTriangle(secondTriangle, v20);
                                    edges[secondTriangle.GetSecondEdge()].ReplaceTriangle(secondTriangle, v21);
                                    FacetList.Remove(secondTriangle);
                                    FacetList.Add(v20);
                                    FacetList.Add(v21);
                                    break;
                                }
                        }

                        // New edges are queued for the next pass and merged into the main map, so
                        // later splits in this pass can find them. A key that is already present
                        // makes Add throw, and that is caught below.
                        m.AddRange(newEdges.Values);
                        foreach (var localItem in newEdges) { edges.Add(localItem.Key, localItem.Value); }


                    }
                    // A pass with no split leaves extra true, meaning every checked edge is within
                    // tolerance.
                    if (extra) { return true; }
                    // The next pass walks only the edges produced in this one.
                    e = m;
                    m = new List<MyEdge>(e.Count);
                }
                return false;
            }
            catch (Exception ex) { LogHelper.Exception(nameof(MeshMakerTriangulation), ex); }
            return false;
        }

        public static FacetOrientation GetOrientation(MeshMakerPoint inVertex1, MeshMakerPoint inVertex2, MeshMakerPoint inVertex3) { return GetOrientation(inVertex1.Po2D, inVertex2.Po2D, inVertex3.Po2D); }

        public static FacetOrientation GetOrientation(Point2D inPoint1, Point2D inPoint2, Point2D inPoint3) { return GetOrientation(inPoint1.X, inPoint1.Y, inPoint2.X, inPoint2.Y, inPoint3.X, inPoint3.Y); }

        /// <summary>
        /// twiceSignedArea is twice the triangle's signed area. For (0,0), (1,0), (0,1) it is 1, so the
        /// result is CCW. Areas below the absolute threshold 1E-18 count as degenerate whatever the
        /// scale of the coordinates.
        /// </summary>
        public static FacetOrientation GetOrientation(double inPoint1X, double inPoint1Y, double inPoint2X, double inPoint2Y, double inPoint3X, double inPoint3Y) {
            // This is the shoelace sum of the three cross products of consecutive vertices.
            var twiceSignedArea = inPoint1X * inPoint2Y - inPoint1Y * inPoint2X + (inPoint2X * inPoint3Y - inPoint2Y * inPoint3X) + (inPoint3X * inPoint1Y - inPoint3Y * inPoint1X);
            var isPositive = twiceSignedArea > 0;
            var twiceArea = isPositive ? twiceSignedArea : -twiceSignedArea;
            if (twiceArea < 1E-18) { return FacetOrientation.Unknown; }
            return !isPositive ? FacetOrientation.CW : FacetOrientation.CCW;
        }

        /// <summary>
        /// Produces one closed three-point polyline per facet, in FacetList's enumeration order.
        /// </summary>
        public List<PolylineCurve2D> ToPolylineList() {
            var pl = new List<PolylineCurve2D>(FacetList.Count);
            foreach (var item in FacetList) { pl.Add(ToPolyline(item)); }
            return pl;
        }

        public PolylineCurve2D ToPolyline(MeshMakerFacet inFacet) {
            // Each lookup is a linear search of VertexList. First throws if a facet refers to an
            // Id that has no vertex.
            var vertex1 = VertexList.First(v => v.Id == inFacet.Vertex1Id);
            var vertex2 = VertexList.First(v => v.Id == inFacet.Vertex2Id);
            var vertex3 = VertexList.First(v => v.Id == inFacet.Vertex3Id);
            // IsPeriodic closes the polyline from the third vertex back to the first, so it traces
            // the full triangle.
            return new PolylineCurve2D(vertex1.Po2D,  vertex2.Po2D, vertex3.Po2D) { IsPeriodic = true };
        }
    }
}
