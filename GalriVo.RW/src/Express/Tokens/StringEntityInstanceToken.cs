/*
 * A '#' reference whose digits do not parse as an int; ExpressId keeps the raw digit text and Id
 * the dense id.
 */
namespace GalriVo.RW.Express.Tokens;

public sealed class StringEntityInstanceToken: EntityInstanceToken
{
    public readonly string ExpressId;
        
    public StringEntityInstanceToken(int inId, string inExpressId) : base(inId)
    {
        this.ExpressId = inExpressId;
    }

    public override string ToString()
    {
        return $"#{this.ExpressId}";
    }
}
