/*
 * Field-only records for edge intersections, local minima, scanbeam Y values and maxima X values;
 * the last three chain through Next links, and Maxima also links back through Prev.
 */
namespace GalriVo.Geometry.Algos
{
    internal class IntersectNode
    {
        internal TEdge Edge1;
        internal TEdge Edge2;
        internal IntPoint Pt;
    }

    internal class MyIntersectNodeSort : System.Collections.Generic.IComparer<IntersectNode>
    {
        public int Compare(IntersectNode node1, IntersectNode node2)
        {
            // Sorting puts higher Y first: node1 at Y 3 and node2 at Y 5 give i = 2, so 1 is
            // returned and node1 goes after.
            var i = node2.Pt.Y - node1.Pt.Y;
            if (i > 0)
            {
                return 1;
            }
            else if (i < 0)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }
    }

    internal class LocalMinima
    {
        internal long Y;
        internal TEdge LeftBound;
        internal TEdge RightBound;
        internal LocalMinima Next;
    }

    internal class Scanbeam
    {
        internal long Y;
        internal Scanbeam Next;
    }

    internal class Maxima
    {
        internal long X;
        internal Maxima Next;
        internal Maxima Prev;
    }
}
