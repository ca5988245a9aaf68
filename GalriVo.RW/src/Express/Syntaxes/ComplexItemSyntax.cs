/*
 * A parenthesised group of simple items that together describe one object. Reading finds the first
 * member whose keyword maps to a complex mapper and creates the object from that keyword. Each
 * member then fills in that same object: the complex mapper reads the chosen member and any member
 * with no mapper, sub-item mappers read their own members into the object, and members whose
 * mapper is neither are skipped.
 */
using GalriVo.RW.Express.Tokens;
using System.Collections.Generic;

namespace GalriVo.RW.Express.Syntaxes
{
    public class ComplexItemSyntax : ItemSyntax
    {
        public List<SimpleItemSyntax> Items { get; }

        public ComplexItemSyntax(List<SimpleItemSyntax> inItems)
        {
            Items = inItems;
        }

        public override SyntaxType SyntaxType => SyntaxType.ComplexItem;
        public override IEnumerable<Token> GetTokens()
        {
            yield return LeftParenToken.Instance;
            for (var i = 0; i < Items.Count; i++)
            {
                foreach (var child in Items[i].GetTokens())
                {
                    yield return child;
                }
            }
            yield return RightParenToken.Instance;
        }

        internal override object ReadItem(IBinder inBinder, ExpressFormat inFormat)
        {
            IItemMapper complexItemMapper = null;
            string complexKeyword = null;
            int complexItemIndex = -1;
            // Members are scanned in order and only the first complex match is kept.
            for (int i = 0; i < Items.Count; i++)
            {
                var item = Items[i];
                var currentKeyword = item.Keyword;
                var itemMapper = ItemMapperStore.Current.GetItemMapperFromSyntax(inFormat, currentKeyword);
                if (itemMapper?.IsComplex() == true)
                {
                    complexItemMapper = itemMapper;
                    complexKeyword = currentKeyword;
                    complexItemIndex = i;
                    break;
                }
            }
            if (complexItemMapper == null)
            {
                // With no complex mapper among the members, the group produces no object.
                return null;
            }
            var complexItem = complexItemMapper.InstanciateItem(complexKeyword);

            for (int i = 0; i < Items.Count; i++)
            {
                var item = Items[i];
                var currentKeyword = item.Keyword;
                if (complexItemIndex == i)
                {
                    complexItemMapper.ReadItem(complexItem, currentKeyword, inBinder, item.Parameters, true);
                }
                else
                {
                    var itemMapper = ItemMapperStore.Current.GetItemMapperFromSyntax(inFormat, currentKeyword);
                    if (itemMapper == null)
                    {
                        complexItemMapper.ReadItem(complexItem, currentKeyword, inBinder, item.Parameters, true);
                    }
                    else if (itemMapper.IsSub)
                    {
                        var subItemMapper = (ISubItemMapper)itemMapper;
                        subItemMapper.ReadSubItem(complexItemMapper, complexItem, currentKeyword, inBinder, item.Parameters);
                    }
                }
            }
            return complexItem;
        }

        /// <summary>
        /// The total of the members' reference counts. It pairs with GetEntityInstanceReferences,
        /// which writes the same ids in member order, so a caller can size the array first.
        /// </summary>
        internal override int GetEntityInstanceReferencesCount()
        {
            var count = 0;
            for (int i = 0; i < Items.Count; i++)
            {
                count += Items[i].GetEntityInstanceReferencesCount();
            }
            return count;
        }
        internal override void GetEntityInstanceReferences(int[] array, ref int ioId)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                Items[i].GetEntityInstanceReferences(array, ref ioId);
            }
        }
    }
}
