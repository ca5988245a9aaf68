/*
 * Lower-bound check for uint values, using the same scheme as the int rule and the int error
 * messages. A new rule has Min None, which accepts everything, and a bound of int.MaxValue
 * converted to uint.
 */
using GalriVo.Base.Properties;

namespace GalriVo.Base.Parameters.Validation
{
    public class IsSuperiorUintValidationRule : UintValidationRule
    {
        public Minimum Min { get; set; }

        /// <summary>
        /// Setting the bound also sets Min to EqualsOrSuperiorThan, so assign Min after it for
        /// strict mode.
        /// </summary>
        public uint MinValue
        {
            get => Pattern;
            set
            {
                Pattern = value;
                Min = Minimum.EqualsOrSuperiorThan;
            }
        }

        public IsSuperiorUintValidationRule() : base(int.MaxValue)
        {
            Min = Minimum.None;
        }

        public override ValidationResult Validate(uint inValue)
        {
            switch (Min)
            {
                case Minimum.EqualsOrSuperiorThan:
                    // With a bound of 0 the inclusive test never fails, since no uint is below
                    // zero, so IsPositive accepts every value.
                    if (inValue < Pattern)
                    {
                        return new ValidationResult(ValidationReturn.Error, string.Format(Resources.ValidationRule_Int_EqualsOrSuperiorThan_F1, Pattern));
                    }
                    break;
                case Minimum.StrictlySuperiorThan:
                    if (inValue <= Pattern)
                    {
                        return new ValidationResult(ValidationReturn.Error, string.Format(Resources.ValidationRule_Int_StrictlySuperiorThan_F1, Pattern));
                    }
                    break;
            }
            return ValidationResult.Empty;
        }

        public static readonly IsSuperiorUintValidationRule IsPositive = new IsSuperiorUintValidationRule()
        {
            Min = Minimum.EqualsOrSuperiorThan,
            MinValue =0
        };
        /// <summary>
        /// MinValue is assigned first so that the later Min assignment leaves the rule strict; it
        /// then rejects only 0.
        /// </summary>
        public static readonly IsSuperiorUintValidationRule IsStrictlyPositive = new IsSuperiorUintValidationRule()
        {
            MinValue = 0,
            Min = Minimum.StrictlySuperiorThan
        };

    }
}
