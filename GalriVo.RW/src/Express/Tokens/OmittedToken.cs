/*
 * Stands for a '$' in the input; prints back as '$' and offers one shared Instance.
 */
namespace GalriVo.RW.Express.Tokens;

public sealed class OmittedToken : Token
{
    private static readonly OmittedToken Default = new();

    public static OmittedToken Instance => OmittedToken.Default;

    public OmittedToken() : base(TokenKind.Omitted)
    {
    }

    public override string ToString()
    {
        return "$";
    }
}
