/*
 * Marks a ')' in the token stream; prints back as ')' with one shared Instance.
 */
namespace GalriVo.RW.Express.Tokens;

public sealed class RightParenToken : Token
{
    public static RightParenToken Instance { get; } = new();

    public RightParenToken() : base(TokenKind.RightParen)
    {
    }

    public override string ToString()
    {
        return ")";
    }
}
