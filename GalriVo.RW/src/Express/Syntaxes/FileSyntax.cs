/*
 * The root of a parsed file, holding its header and data sections. It cannot be turned back into
 * tokens, because GetTokens throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using GalriVo.RW.Express.Tokens;

namespace GalriVo.RW.Express.Syntaxes
{
    public class FileSyntax : Syntax
    {
        public HeaderSectionSyntax Header { get; }
        public DataSectionSyntax Data { get; }

        public FileSyntax(HeaderSectionSyntax inHeader, DataSectionSyntax inData)
        {
            Header = inHeader;
            Data = inData;
        }

        public override SyntaxType SyntaxType => SyntaxType.File;

        public override IEnumerable<Token> GetTokens()
        {
            throw new NotSupportedException();
        }
    }
}
