/*
 * Upper-bound check for nullable ints. A null value passes before the mode is looked at; otherwise
 * Max chooses inclusive or strict comparison against Pattern. A new rule has Max None, so nothing
 * fails until MaxValue or Max is set.
 */
using GalriVo.Base.Properties;

namespace GalriVo.Base.Parameters.Validation
{
    public class IsInferiorIntegerNullableValidationRule : IntegerNullableValidationRule
    {
        public Maximum Max { get; set; }

        /// <summary>
        /// The setter also resets Max to EqualsOrInferiorThan, so set Max afterwards to get the
        /// strict form.
        /// </summary>
        public int MaxValue
        {
            get => Pattern;
            set
            {
                Pattern = value;
                Max = Maximum.EqualsOrInferiorThan;
            }
        }

        public IsInferiorIntegerNullableValidationRule() : base(int.MinValue)
        {
            Max = Maximum.None;
        }

        public override ValidationResult Validate(int? inValue)
        {

            if (inValue == null) return ValidationResult.Empty;

            switch (Max)
            {
                case Maximum.EqualsOrInferiorThan:
                    // Exact integer test: with a bound of 10, 10 passes here and fails in strict
                    // mode, and 11 fails in both.
                    if (inValue.Value > Pattern)
                    {
                        return new ValidationResult(ValidationReturn.Error, string.Format(Resources.ValidationRule_Int_EqualsOrInferiorThan_F1, Pattern));
                    }
                    break;
                case Maximum.StrictlyInferiorThan:
                    if (inValue.Value >= Pattern)
                    {
                        return new ValidationResult(ValidationReturn.Error, string.Format(Resources.ValidationRule_Int_StrictlyInferiorThan_F1, Pattern));
                    }
                    break;
            }
            return ValidationResult.Empty;
        }
    }
}
