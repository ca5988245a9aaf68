/*
 * Pairs an instance id with the item syntax that defines it. Its tokens are the id token followed
 * by the item's own tokens, in that order.
 */
using GalriVo.RW.Express.Tokens;
using System.Collections.Generic;

namespace GalriVo.RW.Express.Syntaxes
{
    public class EntityInstanceSyntax : Syntax
    {
        public int Id { get; }
        public ItemSyntax ItemSyntax { get; }

        public EntityInstanceSyntax(EntityInstanceToken inInstanceId, ItemSyntax inItemInstance)
        {
            Id = inInstanceId.Id;
            this.ItemSyntax = inItemInstance;
        }

        public override SyntaxType SyntaxType => SyntaxType.EntityInstance;

        public override IEnumerable<Token> GetTokens()
        {
            yield return new IntEntityInstanceToken(Id, Id);
            foreach (var child in this.ItemSyntax.GetTokens())
            {
                yield return child;
            }
        }
    }
}
