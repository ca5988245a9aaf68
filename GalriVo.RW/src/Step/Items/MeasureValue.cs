/*
 * Lets varied items give their measure as a single double.
 */
namespace GalriVo.RW.Step.Items
{
    public interface MeasureValue
    {
        double GetMeasureValue();
    }
}
