using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Express
{
    /// <summary>
    /// A mapper whose keyword is read into an item owned by the main mapper of a complex instance.
    /// </summary>
    public interface ISubItemMapper
    {
        void ReadSubItem(IItemMapper inMainItemMapper, object inMainItem, string inSyntax, IBinder inBinder, SyntaxList inSyntaxList);
    }
}
