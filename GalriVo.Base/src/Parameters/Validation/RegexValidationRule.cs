using System;
using GalriVo.Base.Extensions;
using GalriVo.Base.Regex;

namespace GalriVo.Base.Parameters.Validation
{
  /// <summary>
  /// Fails when the value does not match the regular expression Pattern. An empty pattern or value
  /// always passes, as with the other string rules.
  /// </summary>
  public class RegexValidationRule : StringValidationRule
  {
    /// <summary>
    /// Gives the error message at validation time, so the resources are read only when needed.
    /// </summary>
    private readonly Func<string> message;

    public RegexValidationRule(string inPattern)
      : this(inPattern, () => Properties.Resources.ValidationRule_Regex)
    {
    }

    private RegexValidationRule(string inPattern, Func<string> inMessage)
      : base(inPattern)
    {
      message = inMessage;
    }

    public override ValidationResult Validate(string inValue)
    {
      # region Check parameters

      if (string.IsNullOrEmpty(Pattern))
        return ValidationResult.Empty;

      if (string.IsNullOrEmpty(inValue))
        return ValidationResult.Empty;

      # endregion

      var isValid = System.Text.RegularExpressions.Regex.IsMatch(inValue, Pattern);

      if (!isValid)
        return new ValidationResult(ValidationReturn.Error, message());

      return ValidationResult.Empty;
    }

    /// <summary>
    /// Shared rules for common text kinds. Pattern is public, so these instances must not be
    /// changed.
    /// </summary>
    public static readonly RegexValidationRule IsEmailAddress = new RegexValidationRule(
      PatternType.EmailAddress.GetPattern(),
      () => Properties.Resources.ValidationRule_Regex_IsEmailAddress);

    public static readonly RegexValidationRule IsIpAddress = new RegexValidationRule(
      PatternType.IpAddressAccurate.GetPattern(),
      () => Properties.Resources.ValidationRule_Regex_IsIpAddress);

    public static readonly RegexValidationRule IsUrl = new RegexValidationRule(
      PatternType.Url.GetPattern(),
      () => Properties.Resources.ValidationRule_Regex_IsUrl);
  }
}
