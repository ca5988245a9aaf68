/*
 * Base for nullable int rules; the stored bound itself is a plain, non-null int.
 */
namespace GalriVo.Base.Parameters.Validation
{
    public abstract class IntegerNullableValidationRule : ValidationRule<int?>
    {
        protected int Pattern;

        protected IntegerNullableValidationRule(int inPattern)
        {
            Pattern = inPattern;
        }
    }
}
