namespace GalriVo.RW.Express.Tokens;

public abstract class Token
{
    public readonly TokenKind Kind;

    /// <summary>
    /// The next token in the chain, or null at its end.
    /// </summary>
    public Token NextToken { get; set; }

    /// <summary>
    /// Where the token was read (1-based line and columns), or 0 when the tokenizer does not
    /// record it.
    /// </summary>
    public int Line { get; set; }
    public int ColumnBegin { get; set; }
    public int ColumnEnd { get; set; }

    protected Token(TokenKind inKind)
    {
        this.Kind = inKind;
        this.NextToken = null;
    }
}
