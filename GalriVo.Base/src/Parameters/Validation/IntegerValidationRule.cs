/*
 * Base for int rules, keeping in Pattern the bound that subclasses compare.
 */
namespace GalriVo.Base.Parameters.Validation
{
    public abstract class IntegerValidationRule : ValidationRule<int>
    {
        protected int Pattern;

        protected IntegerValidationRule(int inPattern)
        {
            Pattern = inPattern;
        }
    }
}
