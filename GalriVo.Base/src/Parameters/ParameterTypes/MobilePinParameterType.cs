/*
 * A string parameter type whose validation includes one regex rule, created in the constructor and
 * registered in Rules. The Regex property reads and writes that rule's Pattern, so changing Regex
 * changes what validation checks.
 */
using GalriVo.Base.Parameters.Validation;

namespace GalriVo.Base.Parameters.ParameterTypes
{
#region public class MobilePinParameterType

    public class MobilePinParameterType : StringParameterType
    {
        #region Fields

        private readonly RegexValidationRule regexValidationRule;

        #endregion

        #region Properties

        public string Regex
        {
            get { return regexValidationRule.Pattern; }
            set { regexValidationRule.Pattern = value; }
        }

        #endregion

        #region C'tors

        public MobilePinParameterType()
        {
            // The rule starts with an empty pattern until Regex is set.
            regexValidationRule = new RegexValidationRule(string.Empty);
            Rules.Add(regexValidationRule);
        }

        #endregion

        #region Public methods

        public override bool Equals(object obj)
        {
            var type = obj as MobilePinParameterType;
            if (type == null)
            {
                return false;
            }

            // Patterns are compared with string ==, which is ordinal and case-sensitive, before
            // the base comparison runs.
            if (Regex != type.Regex)
            {
                return false;
            }

            return base.Equals(type);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }

#endregion
}
