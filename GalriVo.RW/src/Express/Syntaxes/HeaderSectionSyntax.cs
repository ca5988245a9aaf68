/*
 * Copies the header entries into its own list at construction, so later changes to the source
 * sequence do not affect it; GetTokens is unsupported.
 */
using GalriVo.RW.Express.Tokens;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalriVo.RW.Express.Syntaxes
{
    public class HeaderSectionSyntax : Syntax
    {
        public List<HeaderMacroSyntax> Macros { get; }

        public HeaderSectionSyntax(IEnumerable<HeaderMacroSyntax> inMacros)
        {
            Macros = inMacros.ToList();
        }

        public override SyntaxType SyntaxType => SyntaxType.HeaderSection;

        public override IEnumerable<Token> GetTokens()
        {
            throw new NotSupportedException();
        }
    }
}
