/*
 * Head of the token chain with no text of its own; Enumerate follows NextToken links and yields
 * every token after the root.
 */
using System.Collections.Generic;

namespace GalriVo.RW.Express.Tokens;

public sealed class RootToken : Token
{
    public RootToken() : base(TokenKind.Root)
    {
    }

    public IEnumerable<Token> Enumerate()
    {
        Token current = this;

        while (current.NextToken != null)
        {
            yield return current.NextToken;
            current = current.NextToken;
        }
    }
}
