/*
 * Named unit defined by a name and a measure-with-unit conversion factor.
 */
namespace GalriVo.RW.Step.Items
{
    public class ConversionBasedUnit :
        IContextUnit,
        INamedUnit
    {
        public string Name { get; set; }
        public MeasureWithUnit ConversionFactor { get; set; }
    }
}
