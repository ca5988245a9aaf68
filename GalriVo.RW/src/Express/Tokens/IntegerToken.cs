/*
 * Integer literal read by the tokenizer; Value holds the parsed int, and ToString prints it in
 * decimal.
 */
namespace GalriVo.RW.Express.Tokens;

public sealed class IntegerToken : Token
{
    public readonly int Value;

    public IntegerToken(int inValue) : base(TokenKind.Integer)
    {
        this.Value = inValue;
    }

    public override string ToString()
    {
        return this.Value.ToString();
    }
}
