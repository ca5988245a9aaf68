namespace GalriVo.Base.Parameters.Validation
{
  /// <summary>
  /// Return None with an empty message means the rule passed; ValidationRules drops such results.
  /// </summary>
  public class ValidationResult
  {
    /// <summary>
    /// An empty ValidationResult (no message).
    /// </summary>
    public static readonly ValidationResult Empty = new ValidationResult();

    public ValidationReturn Return;
    public string Message;

    /// <summary>
    /// Instantiates an empty ValidationResult (no message).
    /// </summary>
    public ValidationResult()
    {
      Return = ValidationReturn.None;
      Message = string.Empty;
    }

    /// <summary>
    /// Instantiates a validation result by defining its severity and message.
    /// </summary>
    public ValidationResult(ValidationReturn inValidationReturn, string inMessage)
    {
      Return = inValidationReturn;
      Message = inMessage;
    }
  }
}
