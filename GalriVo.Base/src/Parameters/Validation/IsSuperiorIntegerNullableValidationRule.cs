/*
 * Lower-bound check for nullable ints. Null passes at once; otherwise Min chooses an inclusive or
 * strict exact comparison against Pattern. A new rule has Min None and int.MaxValue as its bound,
 * and None lets every value through.
 */
using GalriVo.Base.Properties;

namespace GalriVo.Base.Parameters.Validation
{
    public class IsSuperiorIntegerNullableValidationRule : IntegerNullableValidationRule
    {
        public Minimum Min { get; set; }

        /// <summary>
        /// Setting the bound resets Min to EqualsOrSuperiorThan, so assign Min afterwards for
        /// strict mode.
        /// </summary>
        public int MinValue
        {
            get => Pattern;
            set
            {
                Pattern = value;
                Min = Minimum.EqualsOrSuperiorThan;
            }
        }

        public IsSuperiorIntegerNullableValidationRule() : base(int.MaxValue)
        {
            Min = Minimum.None;
        }

        public override ValidationResult Validate(int? inValue)
        {

            if (inValue == null) return ValidationResult.Empty;

            switch (Min)
            {
                case Minimum.EqualsOrSuperiorThan:
                    if (inValue.Value < Pattern)
                    {
                        return new ValidationResult(ValidationReturn.Error, string.Format(Resources.ValidationRule_Int_EqualsOrSuperiorThan_F1, Pattern));
                    }
                    break;
                case Minimum.StrictlySuperiorThan:
                    // With a bound of 0, strict mode rejects 0 and accepts 1, while the inclusive
                    // form accepts 0.
                    if (inValue.Value <= Pattern)
                    {
                        return new ValidationResult(ValidationReturn.Error, string.Format(Resources.ValidationRule_Int_StrictlySuperiorThan_F1, Pattern));
                    }
                    break;
            }
            return ValidationResult.Empty;
        }

        public static readonly IsSuperiorIntegerValidationRule IsPositive = new IsSuperiorIntegerValidationRule()
        {
            Min = Minimum.EqualsOrSuperiorThan,
            MinValue = 0
        };
        /// <summary>
        /// MinValue is set before Min so that strict mode survives; the setter would otherwise put
        /// Min back to EqualsOrSuperiorThan.
        /// </summary>
        public static readonly IsSuperiorIntegerValidationRule IsStrictlyPositive = new IsSuperiorIntegerValidationRule()
        {
            MinValue = 0,
            Min = Minimum.StrictlySuperiorThan
        };

    }
}
