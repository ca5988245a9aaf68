/*
 * An integer literal parameter that writes back as one integer token. Binding passes null rather
 * than the number, so the value is read from the syntax node that the action receives.
 */
using GalriVo.RW.Express.Tokens;
using System.Collections.Generic;

namespace GalriVo.RW.Express.Syntaxes
{
    public class IntegerSyntax : Syntax
    {
        public int Value { get; }

        public IntegerSyntax(int inValue)
        {
            this.Value = inValue;
        }
        public IntegerSyntax(IntegerToken inValue)
        {
            this.Value = inValue.Value;
        }

        public override SyntaxType SyntaxType => SyntaxType.Integer;
        public override IEnumerable<Token> GetTokens()
        {
            yield return new IntegerToken(Value);
        }

        internal override void BindValue(IBinder inBinder, ExpressFormat inFormat, System.Action<IBinder, object, Syntax> inBindAction)
        {
            inBindAction(inBinder, null, this);
        }
    }
}
