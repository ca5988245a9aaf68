/*
 * Floating value, including NaN and infinity from the tokenizer; ToString shows at least one
 * decimal place in the invariant culture, so 3 prints as 3.0.
 */
using System.Globalization;

namespace GalriVo.RW.Express.Tokens;

public sealed class RealToken : Token
{
    public readonly double Value;
        
    public RealToken(double inValue) : base(TokenKind.Real)
    {
        this.Value = inValue;
    }

    public override string ToString()
    {
        return this.Value.ToString("0.0#######################################", CultureInfo.InvariantCulture);
    }
}
