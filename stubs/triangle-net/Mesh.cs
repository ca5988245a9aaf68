// Stand-in for Triangle.NET's Mesh and Triangle (third-party, not served by NuGet): only the members
// GalriVo.Geometry calls, plus what the IMesh interface (src/Algos/TriangleNet/Meshing/IMesh.cs) asks.
// Refine honours QualityOptions.MaximumArea only (centroid insertion), not angles.
using System;
using System.Collections.Generic;
using System.Linq;
using GalriVo.Geometry.Algos.TriangleNet.Geometry;
using GalriVo.Geometry.Algos.TriangleNet.Meshing;
using GalriVo.Geometry.Meshes.Makers;

namespace GalriVo.Geometry.Algos.TriangleNet
{
    /// <summary>
    /// Result of <see cref="QualityMesher"/>: the vertices used by triangles (IDs 0..n-1) and the
    /// counterclockwise triangles.
    /// </summary>
    internal sealed class Mesh : IMesh
    {
        private readonly ConstrainedDelaunay engine;
        private readonly List<int> labels;
        private readonly List<Point> holes;
        private List<Vertex> vertices;
        private List<Triangle> triangles;
        private List<int> sources;

        internal Mesh(ConstrainedDelaunay inEngine, List<int> inLabels, List<Point> inHoles)
        {
            engine = inEngine;
            labels = inLabels;
            holes = inHoles;
            Rebuild();
        }

        public ICollection<Vertex> Vertices => vertices;

        public ICollection<Triangle> Triangles => triangles;

        public IList<Point> Holes => holes;

        public IEnumerable<Edge> Edges => GetEdges(false);

        public ICollection<SubSegment> Segments => GetEdges(true).Select(e => new SubSegment(e.P0, e.P1, e.Label)).ToList();

        public Rectangle Bounds => new Rectangle(vertices.Min(v => v.x), vertices.Min(v => v.y), vertices.Max(v => v.x), vertices.Max(v => v.y));

        /// <summary>
        /// Orders the vertices by label, keeping their order within a label, and renumbers their IDs.
        /// </summary>
        public void Renumber()
        {
            var tOrder = Enumerable.Range(0, vertices.Count).OrderBy(i => vertices[i].label).ToList();
            vertices = tOrder.Select(i => vertices[i]).ToList();
            sources = tOrder.Select(i => sources[i]).ToList();
            for (int i = 0; i < vertices.Count; i++)
            {
                vertices[i].id = i;
            }
        }

        /// <summary>
        /// Splits triangles larger than inQuality.MaximumArea at their centroid until none is; with
        /// inDelaunay the neighbours are re-triangulated too (never across a contour).
        /// </summary>
        public void Refine(QualityOptions inQuality, bool inDelaunay)
        {
            if (inQuality == null || !(inQuality.MaximumArea > 0)) return;
            bool tAgain = true;
            while (tAgain)
            {
                tAgain = false;
                foreach (int t in engine.Triangles.ToList())
                {
                    if (engine.Area(t) <= inQuality.MaximumArea) continue;
                    double tX = 0, tY = 0;
                    for (int k = 0; k < 3; k++)
                    {
                        tX += engine.X(engine.Corner(t, k)) / 3;
                        tY += engine.Y(engine.Corner(t, k)) / 3;
                    }
                    engine.InsertPoint(tX, tY, t, inDelaunay);
                    tAgain = true;
                    break;
                }
            }
            Rebuild();
        }

        private void Rebuild()
        {
            var tMap = new Dictionary<int, Vertex>();
            vertices = new List<Vertex>();
            sources = new List<int>();
            triangles = new List<Triangle>();
            foreach (int t in engine.Triangles)
            {
                var tCorners = new Vertex[3];
                for (int k = 0; k < 3; k++)
                {
                    int tSource = engine.Corner(t, k);
                    if (!tMap.TryGetValue(tSource, out Vertex tVertex))
                    {
                        tVertex = new Vertex(engine.X(tSource), engine.Y(tSource)) { id = vertices.Count, label = tSource < labels.Count ? labels[tSource] : 0 };
                        tMap.Add(tSource, tVertex);
                        vertices.Add(tVertex);
                        sources.Add(tSource);
                    }
                    tCorners[k] = tVertex;
                }
                triangles.Add(new Triangle(tCorners));
            }
        }

        private IEnumerable<Edge> GetEdges(bool inSegmentsOnly)
        {
            var tSeen = new HashSet<(int, int)>();
            foreach (Triangle tTriangle in triangles)
            {
                for (int k = 0; k < 3; k++)
                {
                    Vertex p = tTriangle.GetVertex(k), q = tTriangle.GetVertex((k + 1) % 3);
                    if (!tSeen.Add((Math.Min(p.id, q.id), Math.Max(p.id, q.id)))) continue;
                    int? tLabel = engine.SegmentLabel(sources[p.id], sources[q.id]);
                    if (inSegmentsOnly && tLabel == null) continue;
                    yield return new Edge(p.id, q.id, tLabel ?? 0);
                }
            }
        }
    }

    /// <summary>
    /// A mesh triangle, corners counterclockwise.
    /// </summary>
    internal sealed class Triangle
    {
        private readonly Vertex[] corners;

        internal Triangle(Vertex[] inCorners)
        {
            corners = inCorners;
        }

        public Vertex GetVertex(int inIndex) => corners[inIndex];

        public int GetVertexID(int inIndex) => corners[inIndex].id;

        /// <summary>
        /// True when the corners lie on one line (twice the area is 0 up to 1e-12 of the product of
        /// two sides).
        /// </summary>
        public bool AreVertexexCollinear()
        {
            double tAx = corners[1].x - corners[0].x, tAy = corners[1].y - corners[0].y;
            double tBx = corners[2].x - corners[0].x, tBy = corners[2].y - corners[0].y;
            return Math.Abs(tAx * tBy - tAy * tBx) <= 1e-12 * Math.Sqrt((tAx * tAx + tAy * tAy) * (tBx * tBx + tBy * tBy));
        }

        /// <summary>
        /// Winding of the corners in the plane: CCW, CW, or Unknown when collinear.
        /// </summary>
        public FacetOrientation GetOrientation()
        {
            if (AreVertexexCollinear()) return FacetOrientation.Unknown;
            double tCross = (corners[1].x - corners[0].x) * (corners[2].y - corners[0].y) - (corners[1].y - corners[0].y) * (corners[2].x - corners[0].x);
            return tCross > 0 ? FacetOrientation.CCW : FacetOrientation.CW;
        }
    }
}
