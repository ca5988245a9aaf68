/*
 * Unit naming a currency as a string, which starts empty rather than null.
 */
namespace GalriVo.RW.Ifc.Items
{
    public sealed class IfcMonetaryUnit :
        IfcUnit
    {
        public string Currency { get; set; }

        public IfcMonetaryUnit()
        {
            this.Currency = string.Empty;
        }
    }
}
