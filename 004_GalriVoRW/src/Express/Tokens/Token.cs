namespace GalriVo.RW.Express.Tokens;

public abstract class Token
{
    public readonly TokenKind Kind;

    /// <summary>
    /// The next token in the chain, or null at its end.
    /// </summary>
    public Token NextToken { get; set; }

    protected Token(TokenKind inKind)
    {
        this.Kind = inKind;
        this.NextToken = null;
    }
}
