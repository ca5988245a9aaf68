namespace GalriVo.RW.Express.Tokens;

/// <summary>
/// The kinds of token the tokenizers produce from ISO 10303-21 text.
/// </summary>
public enum TokenKind
{
    Root,
    Keyword,
    EntityInstance,
    ConstantInstance,
    ConstantValue,
    InstanceValue,
    Equals,
    Semicolon,
    Comma,
    LeftParen,
    RightParen,
    Omitted,
    Asterisk,
    Integer,
    Real,
    String,
    Enumeration
}
