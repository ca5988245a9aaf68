using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Express.Tokens;

namespace GalriVo.RW.Express
{
    /// <summary>
    /// A mapper whose items are read into, or embedded in, an item owned by another mapper instead
    /// of standing as entities of their own.
    /// </summary>
    public abstract class SubItemMapper<TItem, TMainItem> : ItemMapper<TItem>, ISubItemMapper where TItem : class, new() where TMainItem : class
    {
        public override bool IsSub => true;

        /// <summary>
        /// Provides a method to process a syntax into an already existing item not implied in the syntax format itself.
        /// </summary>
        /// <param name="inMainItemMapper">The main item mapper</param>
        /// <param name="inMainItem">The main item</param>
        /// <param name="inSyntax">The current serialized syntax string</param>
        public virtual void ReadSubItem(IItemMapper inMainItemMapper, object inMainItem, string inSyntax, IBinder inBinder, SyntaxList inSyntaxList)
        {
            // When the sub type and the main type are the same, the syntax is read straight into
            // the main item with inOnlySyntaxData true; otherwise a new item is built and handed
            // to the main mapper to embed.
            if (typeof(TMainItem) == typeof(TItem))
            {
                ReadItem(inMainItem, inSyntax, inBinder, inSyntaxList, true);
            }
            else
            {
                var item = InstanciateAndReadItem(inSyntax, inBinder, inSyntaxList);
                inMainItemMapper.SetEmbeddedItem(inMainItem, item);
            }
        }

        protected virtual void ReadSub(TMainItem inMainItem, string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, ref int ioPos)
        {

        }
    }
}
