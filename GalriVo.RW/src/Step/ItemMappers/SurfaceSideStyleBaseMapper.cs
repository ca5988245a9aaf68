/*
 * Maps a named surface-side-style item whose one own field is a list of surface-style-element
 * references. Read turns the next value into a value list, creates a list sized from its count and
 * attaches it to the item. It then registers a binder callback per element that casts the bound
 * object and stores it at that element's index. GetReferencedItems reports every list element
 * after the base's items, and Write emits the list as a single reference-list value.
 */
using System;
using System.Collections.Generic;

using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.Base.Extensions;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class SurfaceSideStyleBaseMapper<TItem, TSurfaceStyleElementSelect> : NamedItemMapper<TItem>
        where TItem : class, new()
        where TSurfaceStyleElementSelect : class
    {
        static readonly string[] syntaxes = new string[] { "SURFACE_SIDE_STYLE" };

        protected abstract void SetStyles(TItem inItem, List<TSurfaceStyleElementSelect> inStyles);
        protected abstract void SetStyle(TItem inItem, int inIndix, TSurfaceStyleElementSelect inStyle);
        protected abstract List<TSurfaceStyleElementSelect> GetStyles(TItem inItem);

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

            // The nested list counts as one position in the outer values, so ioPos moves by one
            // whatever its length.
            var listSyntax = inSyntaxList.Values[ioPos].GetValueList();
            ioPos++;

            var listSyntaxList = listSyntax.Values;
            // The item receives this list before any callback is registered, so each SetStyle call
            // targets the list the item already holds.
            List<TSurfaceStyleElementSelect> list = ListExtensions.NewList<TSurfaceStyleElementSelect>(listSyntaxList.Count);
            SetStyles(inItem, list);
            for (int i = 0; i < listSyntaxList.Count; i++)
            {
                // Each callback needs its own copy of the index, since the shared for-loop
                // variable would equal the element count, for example 2 for two styles, in any
                // callback run after the loop.
                var ic = i;
                inBinder.BindValue(
                    listSyntaxList[ic]
                    , (inBind, inValue, inValueSyntax) =>
                    {
                        SetStyle(
                            inItem
                            , ic
                            , inBind.Cast<TSurfaceStyleElementSelect>(inValue, inValueSyntax));
                    });
            }
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var item in base.GetReferencedItems(inItem))
            {
                yield return item;
            }

            // Styles follow the base's referenced items, in list order.
            foreach (var item in GetStyles(inItem))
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
            yield return writer.GetReferenceListSyntax<TSurfaceStyleElementSelect>(
                GetStyles(inItem));
        }
    }
}
