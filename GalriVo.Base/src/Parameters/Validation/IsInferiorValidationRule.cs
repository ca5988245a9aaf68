/*
 * Upper-bound check for doubles. Max selects the comparison and Pattern the bound. The rule starts
 * with Max None and a NaN bound, and in that state accepts anything.
 */
using GalriVo.Base.Extensions;
using GalriVo.Base.Properties;

namespace GalriVo.Base.Parameters.Validation
{
    public class IsInferiorValidationRule : DoubleValidationRule
    {
        public Maximum Max { get; set; }

        /// <summary>
        /// The setter switches Max to EqualsOrInferiorThan, so assign StrictlyInferiorThan after
        /// MaxValue, not before.
        /// </summary>
        public double MaxValue
        {
            get => Pattern;
            set
            {
                Pattern = value;
                Max = Maximum.EqualsOrInferiorThan;
            }
        }

        public IsInferiorValidationRule() : base(double.NaN)
        {
            Max = Maximum.None;
        }

        public override ValidationResult Validate(double inValue)
        {
            switch (Max)
            {
                case Maximum.EqualsOrInferiorThan:
                    // Values that EqualsWithTol reports equal to the bound count as on it:
                    // accepted here and rejected in the strict case. If the bound is still NaN,
                    // the > test is false, so this case reports no error.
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
