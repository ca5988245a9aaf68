/*
 * Base for float rules, holding in Pattern the bound that subclasses test.
 */
namespace GalriVo.Base.Parameters.Validation
{
    public abstract class FloatValidationRule : ValidationRule<float>
    {
        protected float Pattern;

        protected FloatValidationRule(float inPattern)
        {
            Pattern = inPattern;
        }
    }
}
