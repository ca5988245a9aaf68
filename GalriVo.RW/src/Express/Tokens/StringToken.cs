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
        // An apostrophe in the text is written doubled, as the tokenizer reads it back.
        return  "'" + this.Value?.Replace("'", "''") + "'";
    }
}
