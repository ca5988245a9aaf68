// Stand-in for ClipperLib 6's IntPoint, TEdge and PolyNode (third-party, not served by NuGet): only the
// members GalriVo.Geometry uses. No GalriVo code runs a clipping operation, so no Clipper class is written.
using System;
using System.Collections.Generic;

namespace GalriVo.Geometry.Algos
{
    /// <summary>
    /// A point with integer coordinates (the polyline extensions scale doubles to these).
    /// </summary>
    internal struct IntPoint
    {
        public long X;
        public long Y;

        /// <summary>
        /// Rounds each coordinate to the nearest integer.
        /// </summary>
        public IntPoint(double inX, double inY)
        {
            X = (long)Math.Round(inX);
            Y = (long)Math.Round(inY);
        }
    }

    /// <summary>
    /// An edge of the clipping sweep. The present files (src/Algos/IntersectNode.cs) name it only as a
    /// field type; nothing builds one, so it has no members.
    /// </summary>
    internal class TEdge
    {
    }

    /// <summary>
    /// A node of a polygon tree: the base of the present PolyTree (src/Algos/PolyTree.cs), which fills
    /// and clears m_Childs.
    /// </summary>
    internal class PolyNode
    {
        internal List<PolyNode> m_Childs = new List<PolyNode>();
    }
}
