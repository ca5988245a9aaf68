/*
 * Maps INVISIBILITY entities, whose own parameter is one list of references to invisible items.
 * Reading creates a list sized to the syntax list and attaches it to the item. It then registers
 * one binder callback per entry, which stores the resolved reference at that entry's index.
 * Writing emits the list as a reference-list syntax, and the referenced-items enumeration yields
 * every entry. InvisibilityMapper<T> supplies accessors over Invisibility<T>, and the non-generic
 * InvisibilityMapper fixes T to InvisibleItem.
 */
using System.Collections.Generic;
using GalriVo.Base.Extensions;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class InvisibilityBaseMapper<TItem, TInvisibleItem> : ItemMapper<TItem>
        where TItem : class, new()
        where TInvisibleItem : class
    {
        #region Properties

        private static readonly string[] syntaxes = new[] { "INVISIBILITY" };
        #endregion

        protected abstract void SetInvisibleItems(TItem inItem, List<TInvisibleItem> inSegments);

        protected abstract void SetInvisibleItem(TItem inItem, int inIndix, TInvisibleItem inSegment);

        protected abstract List<TInvisibleItem> GetInvisibleItems(TItem inItem);

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem,
            ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            SyntaxList invisibleItemsList = inSyntaxList.Values[ioPos].GetValueList();
            // The whole list counts as a single parameter, so the position advances only once.
            ioPos++;
            // SetInvisibleItem assigns by index, and a List<T> indexer needs the index to be below
            // Count, so this list must already hold one slot per entry; for example, three
            // references need slots 0, 1 and 2.
            List<TInvisibleItem> invisibleItems = invisibleItemsList.Values.Count.NewList<TInvisibleItem>();
            // The list is attached before any callback is registered, because the callbacks write
            // through the item's property into this same list.
            SetInvisibleItems(inItem, invisibleItems);
            for (int i = 0; i < invisibleItemsList.Values.Count; i++)
            {
                // A fresh copy per iteration, because a lambda capturing i directly would share
                // one loop variable across all callbacks.
                int index = i;
                inBinder.BindValue(invisibleItemsList.Values[index],
                    (b, v, s) => SetInvisibleItem(inItem, index, b.Cast<TInvisibleItem>(v, s)));
            }
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (object referencedItem in base.GetReferencedItems(inItem))
            {
                yield return referencedItem;
            }
            foreach (TInvisibleItem invisibleItem in GetInvisibleItems(inItem))
            {
                yield return invisibleItem;
            }
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (Syntax syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }
            // Written as one reference-list parameter, which matches the single list Read
            // consumes.
            yield return writer.GetReferenceListSyntax(GetInvisibleItems(inItem));
        }
    }
    /// <summary>
    /// Fixes the invisible item type to InvisibleItem.
    /// </summary>
    class InvisibilityMapper : InvisibilityMapper<InvisibleItem>
    {
    }
    public class InvisibilityMapper<TInvisibleItem> :
        InvisibilityBaseMapper<Invisibility<TInvisibleItem>, TInvisibleItem>
        where TInvisibleItem : class
    {
        protected override void SetInvisibleItems(Invisibility<TInvisibleItem> inItem, List<TInvisibleItem> inSegments)
        {
            inItem.InvisibleItems = inSegments;
        }

        protected override void SetInvisibleItem(Invisibility<TInvisibleItem> inItem, int inIndix, TInvisibleItem inSegment)
        {
            // This relies on the list set by SetInvisibleItems already having a slot at inIndix.
            inItem.InvisibleItems[inIndix] = inSegment;
        }

        protected override List<TInvisibleItem> GetInvisibleItems(Invisibility<TInvisibleItem> inItem)
        {
            return inItem.InvisibleItems;
        }
    }
}
