/*
 * Triple used as a direction; it needs at least two values where CartesianPoint needs one.
 * Components are stored as given, and nothing here normalizes them.
 */
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.Items
{
    public class Direction :
        Triple,
        AngleDirectionReferenceSelect
    {
        protected override int MinimumValueCount { get { return 2; } }

        public Direction() : base()
        {
        }

        public Direction(string inName, double inX, double inY, double inZ)
            : base(inName, inX, inY, inZ)
        {
        }
    }
}
