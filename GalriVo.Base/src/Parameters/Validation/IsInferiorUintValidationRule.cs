/*
 * Upper-bound check for uint values, using the same scheme as the int rule. Max selects inclusive
 * or strict, Pattern holds the bound, and a new rule with Max None passes every value. It reuses
 * the int error messages.
 */
using GalriVo.Base.Properties;

namespace GalriVo.Base.Parameters.Validation
{
    public class IsInferiorUintValidationRule : UintValidationRule
    {
        public Maximum Max { get; set; }

        /// <summary>
        /// Setting the bound also sets Max to EqualsOrInferiorThan, so strict mode needs Max
        /// assigned afterwards.
        /// </summary>
        public uint MaxValue
        {
            get => Pattern;
            set
            {
                Pattern = value;
                Max = Maximum.EqualsOrInferiorThan;
            }
        }

        
        public IsInferiorUintValidationRule() : base(uint.MinValue)
        {
            Max = Maximum.None;
        }

        public override ValidationResult Validate(uint inValue)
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
                    // With a bound of 0 in strict mode every uint fails, since none is below zero.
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
