/*
 * Represents a parameter written as the asterisk token: it writes back that one token and, when
 * bound, passes the shared Syntax.VoidObject marker to the bind action, which Binder's cast
 * helpers turn into null.
 */
using GalriVo.RW.Express.Tokens;
using System;
using System.Collections.Generic;

namespace GalriVo.RW.Express.Syntaxes
{
    public class AutoSyntax : Syntax
    {
        public AsteriskToken Token { get; }

        public AutoSyntax() : this(AsteriskToken.Instance)
        { }
        public AutoSyntax(AsteriskToken inToken)
        {
            Token = inToken;
        }

        public override SyntaxType SyntaxType => SyntaxType.Auto;

        public override IEnumerable<Token> GetTokens()
        {
            yield return Token;
        }

        internal override void BindValue(IBinder inBinder, ExpressFormat inFormat, Action<IBinder, object, Syntax> inBindAction)
        {
            inBindAction(inBinder, Syntax.VoidObject, this);
        }
    }
}
