/*
 * The common base for simple and grouped item syntaxes, which can be read into objects.
 */
namespace GalriVo.RW.Express.Syntaxes
{
    public abstract class ItemSyntax : Syntax
    {
        protected ItemSyntax()
        {
        }
    }
}
