/*
 * Maps a named fill-area-style item whose one own field is a list of fill-style references. Read
 * turns the next value into a value list and creates a list sized from its count. It attaches that
 * list to the item, then registers one binder callback per element; each callback casts the bound
 * value and stores it at that element's index. GetReferencedItems reports every list element after
 * the base's items, and Write emits the whole list as one reference-list value.
 */
using System;
using System.Collections.Generic;

using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.Base.Extensions;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class FillAreaStyleBaseMapper<TItem, TFillStyleSelect> : NamedItemMapper<TItem>
        where TItem : class, new()
        where TFillStyleSelect : class
    {
        static readonly string[] syntaxes = new string[] { "FILL_AREA_STYLE" };

        protected abstract void SetFillStyles(TItem inItem, List<TFillStyleSelect> inFillStyles);
        protected abstract void SetFillStyle(TItem inItem, int inIndix, TFillStyleSelect inFillStyle);
        protected abstract List<TFillStyleSelect> GetFillStyles(TItem inItem);

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // The entire list occupies a single position in the outer value list, so ioPos
            // advances by one however many elements it holds.
            var listSyntax = inSyntaxList.Values[ioPos].GetValueList();
            ioPos++;

            var listSyntaxList = listSyntax.Values;
            // The list is attached to the item before any binding starts, so every callback's
            // SetFillStyle writes into the same list the item holds.
            List<TFillStyleSelect> list = ListExtensions.NewList<TFillStyleSelect>(listSyntaxList.Count);
            SetFillStyles(inItem, list);
            for (int i = 0; i < listSyntaxList.Count; i++)
            {
                // The loop index is copied because a C# for-loop variable is shared across
                // iterations. A callback run after the loop would otherwise see i equal to the
                // count, for example 3 for three elements, instead of its own index.
                var ic = i;
                inBinder.BindValue(
                    listSyntaxList[ic]
                    , (inBind, inValue, inValueSyntax) =>
                    {
                        SetFillStyle(
                            inItem
                            , ic
                            , inBind.Cast<TFillStyleSelect>(inValue, inValueSyntax));
                    });
            }
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var item in base.GetReferencedItems(inItem))
            {
                yield return item;
            }

            // Elements are yielded exactly as stored in the item's list, after everything the base
            // reports.
            foreach (var item in GetFillStyles(inItem))
            {
                yield return item;
            }
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }
            yield return writer.GetReferenceListSyntax<TFillStyleSelect>(
                GetFillStyles(inItem));
        }
    }
}
