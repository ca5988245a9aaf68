/*
 * Text read between two dots; Value holds it without the dots, and ToString wraps it in dots
 * again.
 */
namespace GalriVo.RW.Express.Tokens;

public sealed class EnumerationToken : Token
{
    public readonly string Value;

    public EnumerationToken(string inValue) : base(TokenKind.Enumeration)
    {
        this.Value = inValue;
    }
        
    public override string ToString()
    {
        return "." + this.Value + ".";
    }
}
