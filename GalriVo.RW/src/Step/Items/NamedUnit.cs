/*
 * Unit that links a context unit, a dimension unit and dimensional exponents; all three start
 * null.
 */
namespace GalriVo.RW.Step.Items
{
    public class NamedUnit :
        Unit,
        INamedUnit
    {
        public IContextUnit Context { get; set; }
        public IDimensionUnit Dimension { get; set; }
        public DimensionalExponents Dimensions { get; set; }

        public NamedUnit() : base()
        {
            Context = null;
            Dimension = null;
            Dimensions = null;
        }
    }
}
