/*
 * A '#' followed by an uppercase name; Name holds the text without '#', and ToString restores it.
 */
namespace GalriVo.RW.Express.Tokens;

public sealed class ConstantInstanceToken : Token
{
    public readonly string Name;

    public ConstantInstanceToken(string inName) : base(TokenKind.ConstantInstance)
    {
        this.Name = inName;
    }

    public override string ToString()
    {
        return "#" + this.Name;
    }
}
