/*
 * Base for double-valued validation rules, holding a pattern value set at construction.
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
