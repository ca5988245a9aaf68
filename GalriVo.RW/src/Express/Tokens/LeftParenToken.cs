/*
 * Marks a '(' in the token stream; prints back as '(' with one shared Instance.
 */
namespace GalriVo.RW.Express.Tokens;

public sealed class LeftParenToken : Token
{
    public static LeftParenToken Instance { get; } = new();

    public LeftParenToken() : base(TokenKind.LeftParen)
    {
    }

    public override string ToString()
    {
        return "(";
    }
}
