/*
 * Lower-bound check for doubles. Min chooses the comparison and Pattern holds the bound. A new
 * rule, with Min None and a NaN bound, accepts every value. IsPositive and IsStrictlyPositive are
 * shared instances bounded at zero.
 */
using GalriVo.Base.Extensions;
using GalriVo.Base.Properties;

namespace GalriVo.Base.Parameters.Validation
{
    public class IsSuperiorValidationRule : DoubleValidationRule
    {
        public Minimum Min { get; set; }

        /// <summary>
        /// Setting the bound forces Min to EqualsOrSuperiorThan.
        /// </summary>
        public double MinValue
        {
            get => Pattern;
            set
            {
                Pattern = value;
                Min = Minimum.EqualsOrSuperiorThan;
            }
        }

        public IsSuperiorValidationRule() : base(double.NaN)
        {
            Min = Minimum.None;
        }

        public override ValidationResult Validate(double inValue)
        {
            switch (Min)
            {
                case Minimum.EqualsOrSuperiorThan:
                    // A value that EqualsWithTol reports equal to 0 passes IsPositive even if
                    // negative, and fails IsStrictlyPositive even if positive.
                    if (!inValue.EqualsWithTol(Pattern) && inValue < Pattern)
                    {
                        return new ValidationResult(ValidationReturn.Error, string.Format(Resources.ValidationRule_Double_EqualsOrSuperiorThan_F1, Pattern));
                    }
                    break;
                case Minimum.StrictlySuperiorThan:
                    if (inValue.EqualsWithTol(Pattern) || inValue < Pattern)
                    {
                        return new ValidationResult(ValidationReturn.Error, string.Format(Resources.ValidationRule_Double_StrictlySuperiorThan_F1, Pattern));
                    }
                    break;
            }
            return ValidationResult.Empty;
        }

        public static readonly IsSuperiorValidationRule IsPositive = new IsSuperiorValidationRule()
        {
            Min = Minimum.EqualsOrSuperiorThan,
            MinValue = 0
        };

        /// <summary>
        /// MinValue comes before Min here because the setter would otherwise reset Min to
        /// EqualsOrSuperiorThan.
        /// </summary>
        public static readonly IsSuperiorValidationRule IsStrictlyPositive = new IsSuperiorValidationRule()
        {
            MinValue = 0,
            Min = Minimum.StrictlySuperiorThan
        };
    }
}
