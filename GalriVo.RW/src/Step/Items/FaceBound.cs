/*
 * Topological item pairing a loop with an orientation flag; the parameterless form leaves Bound
 * null and Orientation false.
 */
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.Items
{
    internal class FaceBound : TopologicalRepresentationItem
    {
        public Loop Bound { get; set; }
        public bool Orientation { get; set; }

        public FaceBound() : base(string.Empty)
        {
        }

        public FaceBound(string name, Loop bound, bool orientation) : base(name)
        {
            Bound = bound;
            Orientation = orientation;
        }
    }
}
