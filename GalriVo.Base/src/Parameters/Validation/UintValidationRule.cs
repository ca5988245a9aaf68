/*
 * Base for uint rules, keeping in Pattern the bound that subclasses compare.
 */
namespace GalriVo.Base.Parameters.Validation
{
    public abstract class UintValidationRule : ValidationRule<uint>
    {
        protected uint Pattern;

        protected UintValidationRule(uint inPattern)
        {
            Pattern = inPattern;
        }
    }
}
