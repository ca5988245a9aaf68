/*
 * One named header entry with its parameter list. Like the other section-level nodes, it throws
 * NotSupportedException when asked for tokens.
 */
using GalriVo.RW.Express.Tokens;
using System;
using System.Collections.Generic;

namespace GalriVo.RW.Express.Syntaxes
{
    public class HeaderMacroSyntax : Syntax
    {
        public string Name { get; }
        public SyntaxList Values { get; }

        public HeaderMacroSyntax(string inName, SyntaxList inValues)
        {
            Name = inName;
            Values = inValues;
        }

        public override SyntaxType SyntaxType => SyntaxType.HeaderMacro;

        public override IEnumerable<Token> GetTokens()
        {
            throw new NotSupportedException();
        }
    }
}
