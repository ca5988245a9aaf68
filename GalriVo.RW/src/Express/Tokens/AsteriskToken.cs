/*
 * Marks a '*' in the token stream and prints back as '*'; Instance exposes one shared object.
 */
namespace GalriVo.RW.Express.Tokens;

public sealed class AsteriskToken : Token
{
    private static readonly AsteriskToken Default = new();

    public static AsteriskToken Instance => AsteriskToken.Default;

    public AsteriskToken() : base(TokenKind.Asterisk)
    {
    }

    public override string ToString()
    {
        return "*";
    }
}
