/*
 * String parameter type holding several values joined by a separator character, validating each
 * piece on its own against the shared rules; the separator also takes part in equality.
 */
using System.Collections.Generic;
using System.Linq;
using GalriVo.Base.Parameters.Validation;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    public class ConcatenatedStringParameterType : StringParameterType
    {
        public static readonly char DefaultSeparator = '|';

        public char Separator { get; set; }

        public ConcatenatedStringParameterType()
        {
            Separator = DefaultSeparator;
        }

        public override bool Equals(object obj)
        {
            var other = obj as ConcatenatedStringParameterType;
            if (other == null)
                return false;

            if (Separator != other.Separator)
                return false;

            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        protected override IEnumerable<ValidationResult> ValidateRulesTyped(string inValue)
        {
            // Splitting "a|b" with the default separator validates "a" and "b" separately; an
            // empty value yields one empty piece, so the rules still run once.
            var strings = inValue.Split(Separator);
            foreach (var result in strings.SelectMany(t => Rules.Validate(t)))
            {
                yield return result;
            }
        }
    }
}
