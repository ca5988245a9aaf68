/*
 * Validation rule that reports an error when a non-empty string does not end with Pattern.
 */
namespace GalriVo.Base.Parameters.Validation
{
  public class EndsWithValidationRule : StringValidationRule
  {
    public EndsWithValidationRule(string inPattern)
      : base(inPattern)
    {
    }

    public override ValidationResult Validate(string inValue)
    {
      # region Check parameters

      // A null or empty pattern or value skips the check, so an empty field passes.
      if (string.IsNullOrEmpty(Pattern))
        return ValidationResult.Empty;

      if (string.IsNullOrEmpty(inValue))
        return ValidationResult.Empty;

      # endregion

      // No StringComparison is passed, so the comparison is culture-sensitive under the current
      // culture; "data.csv" with pattern ".csv" passes.
      var isValid = inValue.EndsWith(Pattern);

      if (!isValid)
        return new ValidationResult(ValidationReturn.Error, string.Format(Properties.Resources.ValidationRule_EndsWith_F1, Pattern));

      return ValidationResult.Empty;
    }
  }
}
