namespace GalriVo.Base.Parameters.Validation
{
  /// <summary>
  /// Accepts 6 to 12 letters or digits with at least one letter, one digit and one uppercase, and
  /// no character three times in a row.
  /// </summary>
  public class StrongPasswordValidationRule : StringValidationRule
  {
    public StrongPasswordValidationRule()
      : base(string.Empty)
    {
    }

    public static readonly StrongPasswordValidationRule IsStrongPassword = new StrongPasswordValidationRule();

    public override ValidationResult Validate(string inValue)
    {
      // Check the length of the password
      if (inValue == null || inValue.Length < 6 || inValue.Length > 12)
        return new ValidationResult(ValidationReturn.Error, Properties.Resources.ValidationRule_Password_Length);

      // At Init, we considered that there's no letter, no digit and no uppercase
      var letterPresence = false;
      var digitPresence = false;
      var upperPresence = false;

      for (int i = 0; i < inValue.Length; i++)
      {
        var isLetter = char.IsLetter(inValue[i]);
        var isDigit = char.IsDigit(inValue[i]);
        var isUpper = char.IsUpper(inValue[i]);

        // Check if the password contains special chars
        if (!isLetter && !isDigit)
          return new ValidationResult(ValidationReturn.Error, Properties.Resources.ValidationRule_Password_SpecialCharactersAndSpaces);

        // Update variables
        letterPresence |= isLetter;
        digitPresence |= isDigit;
        upperPresence |= isUpper;
      }

      // Check if the password contains at least one letter, one digit and one uppercase
      if (!letterPresence || !digitPresence || !upperPresence)
      {
        // Only the first missing class is reported, in the order letter, digit, uppercase.
        if (!letterPresence)
          return new ValidationResult(ValidationReturn.Error, Properties.Resources.ValidationRule_Password_NoLetter);
        if (!digitPresence)
          return new ValidationResult(ValidationReturn.Error, Properties.Resources.ValidationRule_Password_NoDigit);
        return new ValidationResult(ValidationReturn.Error, Properties.Resources.ValidationRule_Password_NoUpper);
      }

      var i2 = 0;
      // Starts at char 0 so the first character never counts as a repeat.
      var oldCurrent = (char)0;

      foreach (var current in inValue)
      {
        if (current == oldCurrent)
          i2++;
        else
          i2 = 0;

        // i2 counts repeats after the first, so 2 means three equal characters in a row, e.g.
        // "aaa" fails but "aa" passes.
        if (i2 == 2)
          return new ValidationResult(ValidationReturn.Error, Properties.Resources.ValidationRule_Password_RepetitiveCharacters);

        // Update variable
        oldCurrent = current;
      }

      // Success is the shared Empty result, whose Return is None.
      return ValidationResult.Empty;
    }
  }
}
