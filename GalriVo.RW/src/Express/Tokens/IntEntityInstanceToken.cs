/*
 * A '#' reference whose digits fit an int; e.g. #12 seen first gets Id 0 and ExpressId 12.
 */
namespace GalriVo.RW.Express.Tokens;

public sealed class IntEntityInstanceToken : EntityInstanceToken
{
    public readonly int ExpressId;
        
    public IntEntityInstanceToken(int inId, int inExpressId) : base(inId)
    {
        this.ExpressId = inExpressId;
    }
        
    public override string ToString()
    {
        return "#" + this.ExpressId.ToString();
    }
}
