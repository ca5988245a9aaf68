/*
 * Upper-bound check for ints, with exact comparison against Pattern chosen by Max. The rule starts
 * with Max None and int.MinValue as its bound. With None no case matches, so every value passes.
 */
using GalriVo.Base.Properties;

namespace GalriVo.Base.Parameters.Validation
{
    public class IsInferiorIntegerValidationRule : IntegerValidationRule
    {
        public Maximum Max { get; set; }

        /// <summary>
        /// Assigning the bound forces EqualsOrInferiorThan, so assign Max after it for the strict
        /// form.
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

        public IsInferiorIntegerValidationRule() : base(int.MinValue)
        {
            Max = Maximum.None;
        }

        public override ValidationResult Validate(int inValue)
        {
            switch (Max)
            {
                case Maximum.EqualsOrInferiorThan:
                    if (inValue > Pattern)
                    {
                        return new ValidationResult(ValidationReturn.Error, string.Format(Resources.ValidationRule_Int_EqualsOrInferiorThan_F1, Pattern));
                    }
                    break;
                case Maximum.StrictlyInferiorThan:
                    // The strict form rejects the bound itself: with a bound of 10, 9 passes and
                    // 10 is rejected.
                    if (inValue >= Pattern)
                    {
                        return new ValidationResult(ValidationReturn.Error, string.Format(Resources.ValidationRule_Int_StrictlyInferiorThan_F1, Pattern));
                    }
                    break;
            }
            return ValidationResult.Empty;
        }
    }
}
