/*
 * A floating-point literal parameter that writes back as one real token. It does not override
 * BindValue, so binding it throws through the base implementation.
 */
using GalriVo.RW.Express.Tokens;
using System.Collections.Generic;

namespace GalriVo.RW.Express.Syntaxes
{
    public class RealSyntax : Syntax
    {
        public double Value { get; }

        public RealSyntax(double inValue)
        {
            this.Value = inValue;
        }
        public RealSyntax(RealToken inValue)
        {
            this.Value = inValue.Value;
        }

        public override SyntaxType SyntaxType => SyntaxType.Real;
        public override IEnumerable<Token> GetTokens()
        {
            yield return new RealToken(Value);
        }
    }
}
