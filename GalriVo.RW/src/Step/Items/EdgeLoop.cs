/*
 * Loop made of an ordered list of oriented edges, with constructors that take either a sequence or
 * a parameter array.
 */
using System.Collections.Generic;

using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.Items
{
    internal class EdgeLoop :
        Loop
    {
        public List<OrientedEdge> EdgeList { get; set; }

        public EdgeLoop() : base(string.Empty)
        {
            // Starts empty with room for 10 edges; the capacity does not limit the count.
            EdgeList = new List<OrientedEdge>(10);
        }

        public EdgeLoop(string name, IEnumerable<OrientedEdge> edgeList) : base(name)
        {
            // The sequence is copied into a new list, so later changes to the caller's collection
            // do not affect the loop.
            EdgeList = new List<OrientedEdge>(edgeList);
        }

        /// <summary>
        /// The named argument with a cast selects the IEnumerable overload, instead of this params
        /// constructor calling itself.
        /// </summary>
        public EdgeLoop(string name, params OrientedEdge[] edgeList)
            : this(name, edgeList: (IEnumerable<OrientedEdge>)edgeList)
        {
        }
    }
}
