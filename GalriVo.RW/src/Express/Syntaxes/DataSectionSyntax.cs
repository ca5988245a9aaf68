/*
 * Holds the parsed instances of the data section and the highest instance id, which sizes the
 * binder's id table. An incoming int.MinValue is stored as 0, so IdMax is never that value; tokens
 * cannot be produced for this node.
 */
using GalriVo.RW.Express.Tokens;
using System;
using System.Collections.Generic;

namespace GalriVo.RW.Express.Syntaxes
{
    public class DataSectionSyntax : Syntax
    {
        public List<EntityInstanceSyntax> ItemInstances { get; }
        public int IdMax { get; }

        public DataSectionSyntax(List<EntityInstanceSyntax> inItemInstances, int inIdMax)
        {
            ItemInstances = inItemInstances;

            IdMax = (inIdMax == int.MinValue) ? 0 : inIdMax;
        }

        public override SyntaxType SyntaxType => SyntaxType.DataSection;

        public override IEnumerable<Token> GetTokens()
        {
            throw new NotSupportedException();
        }
    }
}
