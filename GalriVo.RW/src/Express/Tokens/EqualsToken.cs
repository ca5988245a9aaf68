/*
 * Marks an '=' read by the tokenizer; prints back as '=' and offers one shared Instance.
 */
namespace GalriVo.RW.Express.Tokens;

public sealed class EqualsToken : Token
{
    private static readonly EqualsToken Default = new();

    public static EqualsToken Instance => EqualsToken.Default;

    public EqualsToken() : base(TokenKind.Equals)
    {
    }

    public override string ToString()
    {
        return "=";
    }
}
