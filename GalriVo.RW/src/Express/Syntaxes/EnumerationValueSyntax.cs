/*
 * An enumeration literal parameter that writes back as one enumeration token. When bound, the
 * exact, case-sensitive text NULL yields a null value; any other text goes to the base
 * Syntax.BindValue, which throws ExpressReadException.
 */
using GalriVo.RW.Express.Tokens;
using System;
using System.Collections.Generic;

namespace GalriVo.RW.Express.Syntaxes
{
    public class EnumerationValueSyntax : Syntax
    {
        public readonly string Value;

        public EnumerationValueSyntax(string inValue)
        {
            this.Value = inValue;
        }
        public EnumerationValueSyntax(EnumerationToken inValue)
        {
            this.Value = inValue.Value;
        }

        public override SyntaxType SyntaxType => SyntaxType.Enumeration;
        public override IEnumerable<Token> GetTokens()
        {
            yield return new EnumerationToken(Value);
        }

        internal override void BindValue(IBinder inBinder, ExpressFormat inFormat, Action<IBinder, object, Syntax> inBindAction)
        {
            // check if we have a NULL
            if (string.Equals(Value, "NULL", StringComparison.Ordinal))
            {
                inBindAction(inBinder, null, this);
                return;
            }
            // otherwise resort back to default behavior
            base.BindValue(inBinder, inFormat, inBindAction);
        }
    }
}
