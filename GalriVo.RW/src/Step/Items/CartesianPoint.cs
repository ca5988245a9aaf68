/*
 * Point built on Triple that needs only one value, and is usable as a trimming select.
 */
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.Items
{
    public class CartesianPoint :
        Triple,
        TrimmingSelect
    {
        protected override int MinimumValueCount { get { return 1; } }

        public CartesianPoint() : base()
        {
        }

        public CartesianPoint(string label, double x, double y, double z)
            : base(label, x, y, z)
        {
        }

        /// <summary>
        /// The new modifier hides the inherited factory so the result is typed as CartesianPoint.
        /// The cast succeeds only if AssignTo returns a CartesianPoint, such as the fresh instance
        /// passed in.
        /// </summary>
        internal static new CartesianPoint CreateFromSyntaxList(SyntaxList syntaxList)
        {
            return (CartesianPoint)AssignTo(new CartesianPoint(), syntaxList);
        }
    }
}
