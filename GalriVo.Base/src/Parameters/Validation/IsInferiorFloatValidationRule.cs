/*
 * Upper-bound check for floats. Max picks the comparison and Pattern holds the bound. A new rule
 * has Max None and a NaN bound, so it accepts every value until MaxValue is set.
 */
using GalriVo.Base.Extensions;
using GalriVo.Base.Properties;

namespace GalriVo.Base.Parameters.Validation
{
    public class IsInferiorFloatValidationRule : FloatValidationRule
    {
        public Maximum Max { get; set; }

        /// <summary>
        /// Setting the bound also switches the mode to EqualsOrInferiorThan, so
        /// StrictlyInferiorThan must be assigned to Max after MaxValue.
        /// </summary>
        public float MaxValue
        {
            get => Pattern;
            set
            {
                Pattern = value;
                Max = Maximum.EqualsOrInferiorThan;
            }
        }

        public IsInferiorFloatValidationRule() : base(float.NaN)
        {
            Max = Maximum.None;
        }

        public override ValidationResult Validate(float inValue)
        {
            switch (Max)
            {
                case Maximum.EqualsOrInferiorThan:
                    // A value that EqualsWithTol reports equal to the bound passes even if
                    // slightly above it; in strict mode such a value fails.
                    if (!inValue.EqualsWithTol(Pattern) && inValue > Pattern)
                    {
                        return new ValidationResult(ValidationReturn.Error, string.Format(Resources.ValidationRule_Double_EqualsOrInferiorThan_F1, Pattern));
                    }
                    break;
                case Maximum.StrictlyInferiorThan:
                    if (inValue.EqualsWithTol(Pattern) || inValue > Pattern)
                    {
                        return new ValidationResult(ValidationReturn.Error, string.Format(Resources.ValidationRule_Double_StrictlyInferiorThan_F1, Pattern));
                    }
                    break;
            }
            return ValidationResult.Empty;
        }
    }
}
