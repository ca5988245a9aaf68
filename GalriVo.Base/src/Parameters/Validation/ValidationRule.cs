namespace GalriVo.Base.Parameters.Validation
{
  /// <summary>
  /// Default Validate always passes; subclasses override it to report failures.
  /// </summary>
  public abstract class ValidationRule<TValue> : IValidationRule<TValue>
  {
    protected ValidationRule()
    {
    }

    public virtual ValidationResult Validate(TValue inValue)
    {
      return ValidationResult.Empty;
    }

    /// <summary>
    /// Gets the error message for the given severity (<paramref name="inValidationReturn"/>).
    /// By default, a generic error message is returned; override to provide a specific one.
    /// </summary>
    /// <param name="inValidationReturn">Type of Return.</param>
    /// <returns>Error message.</returns>
    protected virtual string GetValidationResultMessage(ValidationReturn inValidationReturn)
    {
      // Same text for every severity unless overridden.
      return Properties.Resources.ValidationRule_Error;
    }
  }
}
