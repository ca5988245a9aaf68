/*
 * Ratio measure subtype that adds no members to RatioMeasure.
 */
namespace GalriVo.RW.Step.Items
{
    public class PositiveRatioMeasure : RatioMeasure
    {
    }
}
