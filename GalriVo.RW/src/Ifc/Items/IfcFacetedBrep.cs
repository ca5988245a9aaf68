/*
 * A sealed manifold solid brep that adds no members to its base.
 */
namespace GalriVo.RW.Ifc.Items
{
    public sealed class IfcFacetedBrep<TIfcClosedShell> :
        IfcManifoldSolidBrep<TIfcClosedShell>
        where TIfcClosedShell : class
    {
        public IfcFacetedBrep()
        {
        }
    }
}
