using System;

namespace GalriVo.Geometry.Algos
{
  ///////////////////////////////////
  // ClipperOffset support functions
  ///////////////////////////////////

    /// <summary>
    /// Facility structure.
    /// </summary>
    struct DPState
    {
        /// <summary>
        /// Visibility flag.
        /// </summary>
        public bool Visible;

        /// <summary>
        /// Weight.
        /// </summary>
        public int Weight;

        /// <summary>
        /// Index of the best vertex.
        /// </summary>
        public int BestVertex;
    }

    internal enum Direction { dRightToLeft, dLeftToRight };
    internal enum EdgeSide { esLeft, esRight };
    /// <summary>
    /// Closed paths are offset as polygons or as closed lines. Open paths get butt, square or round
    /// ends.
    /// </summary>
    internal enum EndType { etClosedPolygon, etClosedLine, etOpenButt, etOpenSquare, etOpenRound };
    internal enum JoinType { jtSquare, jtRound, jtMiter };
}
