/*
 * Marks a ',' between values; prints as a comma and offers one shared Instance.
 */
namespace GalriVo.RW.Express.Tokens;

public sealed class CommaToken : Token
{
    public static CommaToken Instance { get; } = new();

    public CommaToken() : base(TokenKind.Comma)
    {
    }

    public override string ToString()
    {
        return ",";
    }
}
