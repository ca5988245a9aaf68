/*
 * Ordered list of validation rules for one value type, whose Validate runs every rule and yields
 * only results that carry a severity.
 */
using System.Collections.Generic;

namespace GalriVo.Base.Parameters.Validation
{
  public class ValidationRules<TValue> : List<IValidationRule<TValue>>
  {
    /// <summary>
    /// Starts with an initial capacity of one rule.
    /// </summary>
    public ValidationRules()
      : base(1)
    {
    }

    /// <summary>
    /// Lazy iterator: rules run only while the caller enumerates, and results whose Return is None,
    /// such as ValidationResult.Empty, are skipped.
    /// </summary>
    public virtual IEnumerable<ValidationResult> Validate(TValue inValue)
    {
      for (int i = 0; i < Count; i++)
      {
        var current = this[i].Validate(inValue);

        if (current.Return == ValidationReturn.None)
          continue;

        yield return current;
      }
    }
  }
}
