/*
 * Maps the FACETED_BREP keyword onto the manifold-solid-brep mapping. It adds no attributes of its
 * own, so reading and writing are left entirely to the base class.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class FacetedBrepBaseMapper<TItem, TClosedShell> : ManifoldSolidBrepBaseMapper<TItem, TClosedShell>
        where TItem : class, new()
        where TClosedShell : class
    {
        private static readonly string[] syntaxes = new[] { "FACETED_BREP" };

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        /// <summary>
        /// The item is not inspected; every instance gets the one keyword.
        /// </summary>
        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }
    }
}
