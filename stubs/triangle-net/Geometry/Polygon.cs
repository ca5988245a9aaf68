// Stand-in for Triangle.NET's Polygon and its Triangulate extension (third-party, not served by NuGet):
// only the members GalriVo.Geometry calls.
using System;
using System.Collections.Generic;
using GalriVo.Geometry.Algos.TriangleNet.Meshing;

namespace GalriVo.Geometry.Algos.TriangleNet.Geometry
{
    /// <summary>
    /// Input of the mesher: contours (regions), hole contours and free (Steiner) points. Points holds
    /// every vertex added, contour vertices included.
    /// </summary>
    internal class Polygon
    {
        private readonly List<Contour> contours = new List<Contour>();
        private readonly List<Contour> holes = new List<Contour>();

        public Polygon()
            : this(3)
        {
        }

        public Polygon(int inCapacity)
        {
            Points = new List<Vertex>(inCapacity);
        }

        public List<Vertex> Points { get; }

        internal IReadOnlyList<Contour> Contours => contours;

        internal IReadOnlyList<Contour> Holes => holes;

        /// <summary>
        /// Adds a free point, kept as a mesh vertex when it lies inside the meshed region.
        /// </summary>
        public void Add(Vertex inVertex)
        {
            Points.Add(inVertex);
        }

        /// <summary>
        /// Adds a contour whose inside is meshed; its vertices take the contour's label.
        /// </summary>
        public void Add(Contour inContour)
        {
            AddPoints(inContour);
            contours.Add(inContour);
        }

        /// <summary>
        /// Adds a contour whose inside is left empty.
        /// </summary>
        public void AddHole(Contour inContour)
        {
            AddPoints(inContour);
            holes.Add(inContour);
        }

        /// <summary>
        /// Constrained Delaunay triangulation of the polygon by inMesher. Throws when the input can't be
        /// triangulated (fewer than 3 points, no area, tangled contours).
        /// </summary>
        public IMesh Triangulate(ConstraintOptions inOptions, QualityMesher inMesher)
        {
            return inMesher.Triangulate(this, inOptions);
        }

        private void AddPoints(Contour inContour)
        {
            foreach (Vertex tVertex in inContour.Points)
            {
                tVertex.label = inContour.Label;
                Points.Add(tVertex);
            }
        }
    }
}
