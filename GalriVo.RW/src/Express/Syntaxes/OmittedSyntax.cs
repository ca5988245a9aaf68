/*
 * A parameter marked as omitted. It writes back the shared omitted token and binds the VoidObject
 * marker, which Binder's cast helpers turn into null.
 */
using GalriVo.RW.Express.Tokens;
using System;
using System.Collections.Generic;

namespace GalriVo.RW.Express.Syntaxes
{
    public class OmittedSyntax : Syntax
    {
        public OmittedSyntax(OmittedToken inValue)
        {
        }

        public override SyntaxType SyntaxType => SyntaxType.Omitted;

        public override IEnumerable<Token> GetTokens()
        {
            yield return OmittedToken.Instance;
        }

        internal override void BindValue(IBinder inBinder, ExpressFormat inFormat, Action<IBinder, object, Syntax> inBindAction)
        {
            inBindAction(inBinder, Syntax.VoidObject, this);
        }
    }
}
