/*
 * Solid model whose outer boundary is one shell of the caller's type, null until assigned.
 */
namespace GalriVo.RW.Step.Items
{
    public class ManifoldSolidBrep<TClosedShell> :
        SolidModel
        where TClosedShell : class
    {
        public TClosedShell Outer { get; set; }

        public ManifoldSolidBrep() : base()
        {
            Outer = null;
        }
    }
}
