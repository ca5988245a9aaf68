/*
 * Stores the keyword as a compact id from ItemMapperStore.Current; Value and ToString look the
 * text up again through that store.
 */
namespace GalriVo.RW.Express.Tokens;

public sealed class KeywordToken : Token
{
    public readonly ushort KeywordId;

    public string Value => ItemMapperStore.Current.GetKeyword(this.KeywordId);

    public KeywordToken(string inValue) : base(TokenKind.Keyword)
    {
        this.KeywordId = ItemMapperStore.Current.GetKeywordId(inValue);
    }

    public override string ToString()
    {
        return this.Value;
    }
}
