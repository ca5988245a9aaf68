/*
 * Lower-bound check for floats. Min chooses the comparison and Pattern stores the bound. A new
 * rule has Min None and a NaN bound, which accepts everything. Two shared instances, IsPositive
 * and IsStrictlyPositive, cover a zero bound.
 */
using GalriVo.Base.Extensions;
using GalriVo.Base.Properties;

namespace GalriVo.Base.Parameters.Validation
{
    public class IsSuperiorFloatValidationRule : FloatValidationRule
    {
        public Minimum Min { get; set; }

        /// <summary>
        /// Setting the bound also sets Min to EqualsOrSuperiorThan.
        /// </summary>
        public float MinValue
        {
            get => Pattern;
            set
            {
                Pattern = value;
                Min = Minimum.EqualsOrSuperiorThan;
            }
        }

        public IsSuperiorFloatValidationRule() : base(float.NaN)
        {
            Min = Minimum.None;
        }

        public override ValidationResult Validate(float inValue)
        {
            switch (Min)
            {
                case Minimum.EqualsOrSuperiorThan:
                    // A value that EqualsWithTol reports equal to the bound passes here, even if
                    // slightly below it, and fails in the strict case.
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

        public static readonly IsSuperiorFloatValidationRule IsPositive = new IsSuperiorFloatValidationRule()
        {
            Min = Minimum.EqualsOrSuperiorThan,
            MinValue = 0f
        };

        /// <summary>
        /// Initializer order matters: MinValue first sets Min to EqualsOrSuperiorThan, then Min
        /// overrides it to strict. In the reverse order the rule would accept zero.
        /// </summary>
        public static readonly IsSuperiorFloatValidationRule IsStrictlyPositive = new IsSuperiorFloatValidationRule()
        {
            MinValue = 0f,
            Min = Minimum.StrictlySuperiorThan
        };
    }
}
