/*
 * Marks a ';' in the token stream; prints back as ';' with one shared Instance.
 */
namespace GalriVo.RW.Express.Tokens;

public sealed class StepSemicolonToken : Token
{
    public static StepSemicolonToken Instance { get; } = new();

    public StepSemicolonToken() : base(TokenKind.Semicolon)
    {
    }

    public override string ToString()
    {
        return ";";
    }
}
