/*
 * Holds lower and upper bounds as measures of a caller-chosen type; both bounds start null and are
 * set independently.
 */
namespace GalriVo.RW.Step.Items
{
    public class ToleranceValue<TMeasureWithUnit> where TMeasureWithUnit : class
    {
        public TMeasureWithUnit LowerBound { get; set; }
        public TMeasureWithUnit UpperBound { get; set; }

        public ToleranceValue()
        {
            LowerBound = default(TMeasureWithUnit);
            UpperBound = default(TMeasureWithUnit);
        }
    }
}
