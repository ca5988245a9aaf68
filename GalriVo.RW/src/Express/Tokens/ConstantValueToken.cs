/*
 * An '@' followed by an uppercase name; Name omits the '@', which ToString puts back in front.
 */
namespace GalriVo.RW.Express.Tokens;

public sealed class ConstantValueToken : Token
{
    public readonly string Name;

    public ConstantValueToken(string inName) : base(TokenKind.ConstantValue)
    {
        this.Name = inName;
    }
        
    public override string ToString()
    {
        return "@" + this.Name;
    }
}
