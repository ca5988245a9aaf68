/*
 * Solid model bounded by one outer shell of the type-argument type; Outer starts unset until
 * assigned.
 */
namespace GalriVo.RW.Ifc.Items
{
    public class IfcManifoldSolidBrep<TIfcClosedShell> :
        IfcSolidModel
        where TIfcClosedShell : class
    {
        public TIfcClosedShell Outer { get; set; }

        public IfcManifoldSolidBrep()
        {
            this.Outer = default(TIfcClosedShell);
        }
    }
}
