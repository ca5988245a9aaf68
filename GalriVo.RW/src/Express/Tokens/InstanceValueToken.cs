/*
 * An '@' followed by digits; Id holds the parsed number, and ToString prints '@' before it.
 */
namespace GalriVo.RW.Express.Tokens;

public sealed class InstanceValueToken : Token
{
    public readonly int Id;

    public InstanceValueToken(int inId) : base(TokenKind.InstanceValue)
    {
        this.Id = inId;
    }
        
    public override string ToString()
    {
        return "@" + this.Id.ToString();
    }
}
