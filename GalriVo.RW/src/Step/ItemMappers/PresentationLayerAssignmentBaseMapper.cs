/*
 * Maps a PRESENTATION_LAYER_ASSIGNMENT record: the named-item attributes are followed by a
 * description string and a list of references to layered items. Read first installs a pre-sized
 * list on the item and then registers one binder callback per list entry, and each callback writes
 * its resolved reference into its own slot by index. GetReferencedItems reports the assigned items
 * after the inherited references, and Write emits the description and the reference list in the
 * order Read consumes them.
 */
using GalriVo.Base.Extensions;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using System;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class PresentationLayerAssignmentBaseMapper<TItem, TLayeredItem> : NamedItemMapper<TItem> 
        where TItem : class, new()
        where TLayeredItem : class 
    {
        private static readonly string[] syntaxes = new string[] { "PRESENTATION_LAYER_ASSIGNMENT" };

        protected abstract void SetDescription(TItem inItem, string inDescription);
        protected abstract void SetAssignedItems(TItem inItem, List<TLayeredItem> inAssignedItems);
        protected abstract void SetAssignedItem(TItem inItem, int inIndix, TLayeredItem inAssignedItem);

        protected abstract string GetDescription(TItem inItem);
        protected abstract List<TLayeredItem> GetAssignedItems(TItem inItem);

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

            SetDescription(inItem, inSyntaxList.Values[ioPos].GetStringValue()); ioPos++;
            SyntaxList itemList = inSyntaxList.Values[ioPos].GetValueList(); ioPos++;
            // The list is sized from the parsed entry count and handed to the item before any
            // binding, because SetAssignedItem writes by index into this same list.
            List<TLayeredItem> assignedItems = GalriVo.Base.Extensions.ListExtensions.NewList<TLayeredItem>(itemList.Values.Count);
            SetAssignedItems(inItem, assignedItems);
            for (int i = 0; i < itemList.Values.Count; i++)
            {
                // Gives each callback its own index. The for-loop variable i is one variable
                // shared by all iterations, so a callback run after the loop would see the final
                // count, for example 3 for a three-entry list, and write to the wrong slot.
                int i1 = i;
                inBinder.BindValue(itemList.Values[i], (b, v, s) => SetAssignedItem(inItem, i1, b.Cast<TLayeredItem>(v, s)));
            }
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var referencedItem in base.GetReferencedItems(inItem))
            {
                yield return referencedItem;
            }
            foreach (var assignedItem in GetAssignedItems(inItem))
            {
                yield return assignedItem;
            }
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }

            yield return writer.GetStringSyntax(GetDescription(inItem));
            yield return writer.GetReferenceListSyntax<TLayeredItem>(GetAssignedItems(inItem));
        }
    }
}
