/*
 * Supplies only the IFCFACETEDBREP keyword. Reading, writing and references for the outer shell
 * are inherited from the manifold-solid-brep mapper.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.Base.Extensions;

namespace GalriVo.RW.Ifc.ItemMappers
{
    public abstract class IfcFacetedBrepBaseMapper<TItem, TIfcClosedShell>
        : IfcManifoldSolidBrepBaseMapper<TItem, TIfcClosedShell>
        where TItem : class, new()
        where TIfcClosedShell : class
    {
        /// <summary>
        /// GetSyntax returns this single entry for every item.
        /// </summary>
        private static readonly string[] syntaxes = new string[] { "IFCFACETEDBREP" };

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }
    }
}
