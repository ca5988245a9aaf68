/*
 * Base for '#' number references; Id holds the dense id the tokenizer assigns.
 */
namespace GalriVo.RW.Express.Tokens;

public abstract class EntityInstanceToken: Token
{
    public readonly int Id;

    protected EntityInstanceToken(int inId) : base(TokenKind.EntityInstance)
    {
        Id = inId;
    }
}
