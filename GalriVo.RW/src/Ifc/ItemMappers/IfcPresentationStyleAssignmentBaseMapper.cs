/*
 * Maps two IFC entities between their positional Express attribute lists and item objects:
 * presentation style assignments, whose one attribute is a list of style references, and surface
 * styles, which follow the inherited name with a side value and a style list. Each generic base
 * reaches fields only through abstract getters and setters, which a concrete mapper routes to its
 * item's properties. On Read each level first lets its base consume its attributes, then takes its
 * own at ioPos and advances once per attribute. Write emits attributes in the same order, so the
 * two must change together.
 */
using System.Collections.Generic;

using GalriVo.Base.Extensions;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// Binds the generic assignment mapper to IfcPresentationStyleAssignment, routing the style
    /// list to its Styles property.
    /// </summary>
    internal class IfcPresentationStyleAssignmentMapper : IfcPresentationStyleAssignmentBaseMapper<IfcPresentationStyleAssignment, IfcPresentationStyleSelect>
    {
        protected override void SetStyles(IfcPresentationStyleAssignment inItem, List<IfcPresentationStyleSelect> inStyles)
        {
            inItem.Styles = inStyles;
        }
        /// <summary>
        /// Writes by index into the list already stored by SetStyles, so that list must hold at
        /// least inIndix + 1 entries when this runs.
        /// </summary>
        protected override void SetStyle(IfcPresentationStyleAssignment inItem, int inIndix, IfcPresentationStyleSelect inStyle)
        {
            inItem.Styles[inIndix] = inStyle;
        }
        protected override List<IfcPresentationStyleSelect> GetStyles(IfcPresentationStyleAssignment inItem)
        {
            return inItem.Styles;
        }
    }

    /// <summary>
    /// Handles the assignment's single attribute, a list of style references, placed after whatever
    /// attributes the ItemMapper base reads and writes.
    /// </summary>
    public abstract class IfcPresentationStyleAssignmentBaseMapper<TItem, TIfcPresentationStyleSelect> : ItemMapper<TItem>
        where TItem : class, new()
        where TIfcPresentationStyleSelect : class
    {
        protected abstract void SetStyles(TItem inItem, List<TIfcPresentationStyleSelect> inStyles);
        protected abstract void SetStyle(TItem inItem, int inIndix, TIfcPresentationStyleSelect inStyle);
        protected abstract List<TIfcPresentationStyleSelect> GetStyles(TItem inItem);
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
            var listSyntax = inSyntaxList.Values[ioPos].GetValueList();
            ioPos++;
            // The list gets one slot per element and is attached to the item before binding,
            // because each callback stores its result by index into that attached list; for three
            // references, the callbacks for elements 0, 1 and 2 fill slots 0, 1 and 2.
            var items = ListExtensions.NewList<TIfcPresentationStyleSelect>(listSyntax.Values.Count);
            SetStyles(inItem, items);
            for (int i = 0; i < listSyntax.Values.Count; i++)
            {
                // A C# for-loop variable is shared by all iterations, so a lambda capturing i
                // would see its final value, the list count, if the binder runs it after the loop;
                // j gives each callback its own index.
                int j = i;
                inBinder.BindValue(listSyntax.Values[j], (b, v, s) => SetStyle(inItem, j, b.Cast<TIfcPresentationStyleSelect>(v, s)));
            }
        }
        /// <summary>
        /// Yields the base's references first, then every style in list order; the Styles list must
        /// not be null here, since foreach over null throws.
        /// </summary>
        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var referencedItem in base.GetReferencedItems(inItem))
            {
                yield return referencedItem;
            }
            foreach (var style in GetStyles(inItem))
            {
                yield return style;
            }
        }
        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }
            yield return writer.GetReferenceListSyntax(GetStyles(inItem));
        }

        private static readonly string[] syntaxes = new string[] { "IFCPRESENTATIONSTYLEASSIGNMENT" };
    }

    /// <summary>
    /// Adds the side and the style elements after the name handled by
    /// IfcPresentationStyleBaseMapper, so the attribute order is name, side, styles.
    /// </summary>
    public abstract class IfcSurfaceStyleBaseMapper<TItem, TIfcSurfaceSide, TIfcSurfaceStyleElementSelect> : IfcPresentationStyleBaseMapper<TItem> 
        where TItem : class, new()
        where TIfcSurfaceSide : struct
        where TIfcSurfaceStyleElementSelect : class
    {
        protected abstract void SetSide(TItem inItem, TIfcSurfaceSide inSide);
        protected abstract void SetStyles(TItem inItem, List<TIfcSurfaceStyleElementSelect> inStyles);
        protected abstract void SetStyle(TItem inItem, int inIndix, TIfcSurfaceStyleElementSelect inStyle);
        protected abstract TIfcSurfaceSide GetSide(TItem inItem);
        protected abstract List<TIfcSurfaceStyleElementSelect> GetStyles(TItem inItem);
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
            // The side is parsed directly as an enumeration value and stored at once, while the
            // style elements below go through the binder.
            SetSide(inItem, inSyntaxList.Values[ioPos].GetEnumerationValue<TIfcSurfaceSide>());
            ioPos++;
            var listSyntax = inSyntaxList.Values[ioPos].GetValueList();
            ioPos++;
            var items = ListExtensions.NewList<TIfcSurfaceStyleElementSelect>(listSyntax.Values.Count);
            SetStyles(inItem, items);
            for (int i = 0; i < listSyntax.Values.Count; i++)
            {
                int j = i;
                inBinder.BindValue(listSyntax.Values[j], (b, v, s) => SetStyle(inItem, j, b.Cast<TIfcSurfaceStyleElementSelect>(v, s)));
            }
        }
        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var referencedItem in base.GetReferencedItems(inItem))
            {
                yield return referencedItem;
            }
            foreach (var style in GetStyles(inItem))
            {
                yield return style;
            }
        }
        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }
            // Side is emitted before the style list to mirror Read; swapping them would write data
            // this mapper cannot read back.
            yield return writer.GetEnumerationValueSyntax(GetSide(inItem));
            yield return writer.GetReferenceListSyntax(GetStyles(inItem));
        }

        private static readonly string[] syntaxes = new string[] { "IFCSURFACESTYLE" };
    }

    /// <summary>
    /// Base for presentation styles that contributes one string attribute, the name, ahead of any
    /// attributes added by subclasses.
    /// </summary>
    public abstract class IfcPresentationStyleBaseMapper<TItem> : ItemMapper<TItem> where TItem : class, new()
    {
        protected abstract void SetName(TItem inItem, string inName);
        protected abstract string GetName(TItem inItem);
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            SetName(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;
        }
        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }
            yield return writer.GetOptionalStringSyntax(GetName(inItem));
        }
    }
}
