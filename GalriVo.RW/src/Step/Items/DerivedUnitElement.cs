/*
 * Pairs a NamedUnit with an exponent, starting with no unit and exponent zero.
 */
namespace GalriVo.RW.Step.Items
{
    public class DerivedUnitElement : Item
    {
        public NamedUnit Unit { get; set; }
        public double Exponent { get; set; }

        public DerivedUnitElement()
        {
            Unit = null;
            Exponent = 0;
        }

    }
}
