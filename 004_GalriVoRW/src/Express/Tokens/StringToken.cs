namespace GalriVo.RW.Express.Tokens;

public sealed class StringToken : Token
{
    /// <summary>
    /// Holds the decoded text, with doubled apostrophes and escapes already resolved.
    /// </summary>
    public readonly string Value;

    public StringToken(string inValue) : base(TokenKind.String)
    {
        this.Value = inValue;
    }

    public override string ToString()
    {
        return  "'" + this.Value + "'";
    }
}
