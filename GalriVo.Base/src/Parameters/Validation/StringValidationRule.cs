/*
 * Base for string validation rules; subclasses test values against the public, writable Pattern.
 */
namespace GalriVo.Base.Parameters.Validation
{
  public abstract class StringValidationRule : ValidationRule<string>
  {
    public string Pattern;

    protected StringValidationRule(string inPattern)
    {
      Pattern = inPattern;
    }
  }
}
