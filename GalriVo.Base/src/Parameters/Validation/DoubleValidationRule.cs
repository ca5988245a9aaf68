/*
 * Base for double rules: stores the single bound that derived Validate methods compare against.
 */
namespace GalriVo.Base.Parameters.Validation
{
    public abstract class DoubleValidationRule : ValidationRule<double>
    {
        protected double Pattern;

        protected DoubleValidationRule(double inPattern)
        {
            Pattern = inPattern;
        }

    }
}
