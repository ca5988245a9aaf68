/*
 * Maps IFCSTYLEDITEM entities. The abstract base reads and writes three attributes in a fixed
 * order: a styled representation item reference, a list of style references and a name. The
 * generic subclass keeps them in IfcStyledItem's Item, IfcStyles and Name properties, and the
 * internal non-generic class closes it over IfcRepresentationItem. Style references are bound one
 * by one into a list that is attached to the item before binding starts, so each binder callback
 * fills a slot in the item's own list.
 */
#pragma warning disable 1591

using System.Collections.Generic;
using System.Linq;
using GalriVo.Base.Extensions;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers
{
    internal class IfcStyledItemMapper : IfcStyledItemMapper<IfcRepresentationItem>
    {
    }

    public class IfcStyledItemMapper<TIfcRepresentationItem> : IfcStyledItemBaseMapper<
        IfcStyledItem<TIfcRepresentationItem>,
        TIfcRepresentationItem,
        IfcStyleAssignment>
        where TIfcRepresentationItem : class
    {
        #region Overrides of IfcStyledItemBaseMapper<IfcStyledItem<TIfcRepresentationItem>,TIfcRepresentationItem,IfcStyleAssignment>

        protected override void SetStyledItem(IfcStyledItem<TIfcRepresentationItem> inItem, TIfcRepresentationItem inStyledItem)
        {
            inItem.Item = inStyledItem;
        }

        protected override void SetStyles(IfcStyledItem<TIfcRepresentationItem> inItem, List<IfcStyleAssignment> inStyles)
        {
            inItem.IfcStyles = inStyles;
        }

        /// <summary>
        /// Assigns by index, so the list given to SetStyles must already hold at least inIndix + 1
        /// elements.
        /// </summary>
        protected override void SetStyle(IfcStyledItem<TIfcRepresentationItem> inItem, int inIndix, IfcStyleAssignment inStyle)
        {
            inItem.IfcStyles[inIndix] = inStyle;
        }

        protected override void SetName(IfcStyledItem<TIfcRepresentationItem> inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override TIfcRepresentationItem GetStyledItem(IfcStyledItem<TIfcRepresentationItem> inItem)
        {
            return inItem.Item;
        }

        protected override List<IfcStyleAssignment> GetStyles(IfcStyledItem<TIfcRepresentationItem> inItem)
        {
            return inItem.IfcStyles;
        }

        protected override string GetName(IfcStyledItem<TIfcRepresentationItem> inItem)
        {
            return inItem.Name;
        }
        #endregion
    }

    public abstract class IfcStyledItemBaseMapper<TItem, TIfcRepresentationItem, TStyle> : ItemMapper<TItem>
        where TItem : class, new()
        where TIfcRepresentationItem : class 
        where TStyle : class
    {
        private static readonly string[] syntaxes = { "IFCSTYLEDITEM" };

        protected abstract void SetStyledItem(TItem inItem, TIfcRepresentationItem inStyledItem);
        protected abstract void SetStyles(TItem inItem, List<TStyle> inStyles);
        protected abstract void SetStyle(TItem inItem, int inIndix, TStyle inStyle);
        protected abstract void SetName(TItem inItem, string inName);
        protected abstract TIfcRepresentationItem GetStyledItem(TItem inItem);
        protected abstract List<TStyle> GetStyles(TItem inItem);
        protected abstract string GetName(TItem inItem);
        #region Overrides of ItemMapper<TItem>

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        /// <summary>
        /// Reads the item reference, then the style list, then the name. ioPos moves only once for
        /// the whole list, because its members come from the nested value list rather than from
        /// inSyntaxList.
        /// </summary>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            inBinder.BindValue(inSyntaxList.Values[ioPos],
                (b, v, s) => SetStyledItem(inItem, b.Cast<TIfcRepresentationItem>(v, s)));
            ioPos++;
            var valueList = inSyntaxList.Values[ioPos].GetValueList();
            ioPos++;
            // Sized to the number of listed styles so the index-based SetStyle calls have slots to
            // fill. Zero listed styles give an empty list and no bindings.
            var list = ListExtensions.NewList<TStyle>(valueList.Values.Count);
            SetStyles(inItem, list);
            for(var i = 0; i < valueList.Values.Count; i++)
            {
                // A for loop shares one variable across iterations, so capturing i directly would
                // make every callback see its final value. With three styles, each would target
                // slot 3. The copy pins each callback to its own index.
                var index = i;
                inBinder.BindValue(valueList.Values[index], (b, v, s) => SetStyle(inItem, index, b.Cast<TStyle>(v, s)));
            }
            SetName(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var referencedItem in base.GetReferencedItems(inItem))
                yield return referencedItem;

            // The styled item and every style in the list are reported as references; the name is
            // plain data.
            yield return GetStyledItem(inItem);
            foreach (var style in GetStyles(inItem))
                yield return style;
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
                yield return syntax;

            yield return writer.GetReferenceSyntax<TIfcRepresentationItem>(GetStyledItem(inItem));
            // Styles go out as one list syntax, matching the nested value list that Read expects
            // at this position.
            yield return writer.GetReferenceListSyntax<TStyle>(GetStyles(inItem));
            yield return writer.GetStringSyntax(GetName(inItem));
        }
        #endregion
    }
}
