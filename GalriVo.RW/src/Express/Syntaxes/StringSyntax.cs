/*
 * A string literal parameter that writes back as one string token. BindValue is not overridden, so
 * the base implementation throws for it.
 */
using GalriVo.RW.Express.Tokens;
using System;
using System.Collections.Generic;

namespace GalriVo.RW.Express.Syntaxes
{
    public class StringSyntax : Syntax
    {
        public string Value { get; }

        public StringSyntax(string inValue)
        {
            this.Value = inValue;
        }
        public StringSyntax(StringToken inValue)
        {
            this.Value = inValue.Value;
        }

        public override SyntaxType SyntaxType => SyntaxType.String;
        public override IEnumerable<Token> GetTokens()
        {
            yield return new StringToken(Value);
        }
    }
}
