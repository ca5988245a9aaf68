/*
 * Maps IFC shape models between Express attribute lists and representation objects.
 * IfcRepresentationBaseMapper holds the shared layout of four attributes: a context reference, an
 * identifier string, a type string and a list of item references. IfcShapeModelBaseMapper only
 * adds the IFCSHAPEMODEL keyword, and the generic IfcShapeModelMapper closes it over IfcShapeModel
 * with IfcRepresentationContext, forwarding each abstract accessor to the property of the same
 * role. Read takes the four attributes in order from ioPos and Write emits them in that order, so
 * the two must stay aligned.
 */
using System.Collections.Generic;
using System.Linq;

using GalriVo.Base.Extensions;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// Fixes the item type to IfcRepresentationItem so this mapper can be created without type
    /// arguments.
    /// </summary>
    internal class IfcShapeModelMapper : IfcShapeModelMapper<IfcRepresentationItem>{}

    public class IfcShapeModelMapper<TIfcRepresentationItem> : IfcShapeModelBaseMapper<IfcShapeModel<IfcRepresentationContext, TIfcRepresentationItem>, IfcRepresentationContext, TIfcRepresentationItem> 
        where TIfcRepresentationItem : class
    {
        protected override void SetContextOfItems(IfcShapeModel<IfcRepresentationContext, TIfcRepresentationItem> inItem, IfcRepresentationContext inContextOfItems)
        {
            inItem.ContextOfItems = inContextOfItems;
        }
        protected override void SetRepresentationIdentifier(IfcShapeModel<IfcRepresentationContext, TIfcRepresentationItem> inItem, string inRepresentationIdentifier)
        {
            inItem.RepresentationIdentifier = inRepresentationIdentifier;
        }
        protected override void SetRepresentationType(IfcShapeModel<IfcRepresentationContext, TIfcRepresentationItem> inItem, string inRepresentationType)
        {
            inItem.RepresentationType = inRepresentationType;
        }
        protected override void SetItems(IfcShapeModel<IfcRepresentationContext, TIfcRepresentationItem> inItem, List<TIfcRepresentationItem> inRepresentationItems)
        {
            inItem.Items = inRepresentationItems;
        }
        /// <summary>
        /// Writes by index into the list stored by SetItems; Read installs that list before it
        /// registers any binder callback that calls this.
        /// </summary>
        protected override void SetItem(IfcShapeModel<IfcRepresentationContext, TIfcRepresentationItem> inItem, int inIndix, TIfcRepresentationItem inRepresentationItem)
        {
            inItem.Items[inIndix] = inRepresentationItem;
        }
        protected override IfcRepresentationContext GetContextOfItems(IfcShapeModel<IfcRepresentationContext, TIfcRepresentationItem> inItem)
        {
            return inItem.ContextOfItems;
        }
        protected override string GetRepresentationIdentifier(IfcShapeModel<IfcRepresentationContext, TIfcRepresentationItem> inItem)
        {
            return inItem.RepresentationIdentifier;
        }
        protected override string GetRepresentationType(IfcShapeModel<IfcRepresentationContext, TIfcRepresentationItem> inItem)
        {
            return inItem.RepresentationType;
        }
        protected override List<TIfcRepresentationItem> GetItems(IfcShapeModel<IfcRepresentationContext, TIfcRepresentationItem> inItem)
        {
            return inItem.Items;
        }
    }

    /// <summary>
    /// Supplies only the Express keyword; subclasses that override GetSyntaxes and GetSyntax reuse
    /// the whole attribute layout under their own keyword.
    /// </summary>
    public abstract class IfcShapeModelBaseMapper<TItem, TIfcRepresentationContext, TIfcRepresentationItem> : IfcRepresentationBaseMapper<TItem, TIfcRepresentationContext, TIfcRepresentationItem> 
        where TItem : class, new()
        where TIfcRepresentationContext : class
        where TIfcRepresentationItem : class
    {
        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }
        /// <summary>
        /// Ignores the item: every item written by this mapper gets the same keyword.
        /// </summary>
        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        private static readonly string[] syntaxes = new string[] { "IFCSHAPEMODEL" };
    }

    public abstract class IfcRepresentationBaseMapper<TItem, TIfcRepresentationContext, TIfcRepresentationItem> : ItemMapper<TItem> 
        where TItem : class, new()
        where TIfcRepresentationContext : class
        where TIfcRepresentationItem : class
    {
        protected abstract void SetContextOfItems(TItem inItem, TIfcRepresentationContext inContextOfItems);
        protected abstract void SetRepresentationIdentifier(TItem inItem, string inRepresentationIdentifier);
        protected abstract void SetRepresentationType(TItem inItem, string inRepresentationType);
        protected abstract void SetItems(TItem inItem, List<TIfcRepresentationItem> inRepresentationItems);
        protected abstract void SetItem(TItem inItem, int inIndix, TIfcRepresentationItem inRepresentationItem);
        protected abstract TIfcRepresentationContext GetContextOfItems(TItem inItem);
        protected abstract string GetRepresentationIdentifier(TItem inItem);
        protected abstract string GetRepresentationType(TItem inItem);
        protected abstract List<TIfcRepresentationItem> GetItems(TItem inItem);
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            // The context is a reference, so it is set inside a binder callback instead of
            // directly; if the binder resolves references later, the context is still unset when
            // Read returns.
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetContextOfItems(inItem, b.Cast<TIfcRepresentationContext>(v, s)));
            ioPos++;
            // Identifier and type are plain strings taken immediately from the next two positions.
            SetRepresentationIdentifier(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;
            SetRepresentationType(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;
            var listSyntax = inSyntaxList.Values[ioPos].GetValueList();
            ioPos++;
            // One slot per list element is created and attached before binding so the index-based
            // SetItem calls have somewhere to write; for two item references, the callbacks fill
            // slots 0 and 1.
            var items = ListExtensions.NewList<TIfcRepresentationItem>(listSyntax.Values.Count);
            SetItems(inItem, items);
            for (int i = 0; i < listSyntax.Values.Count; i++)
            {
                // Per-iteration copy of i, because the lambdas would otherwise share the single
                // for-loop variable and read the list count after the loop.
                int j = i;
                inBinder.BindValue(listSyntax.Values[j], (b, v, s) => SetItem(inItem, j, b.Cast<TIfcRepresentationItem>(v, s)));
            }
        }
        /// <summary>
        /// Yields the base's references, then the context, then each item; the context is yielded
        /// even when it is null.
        /// </summary>
        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var referencedItem in base.GetReferencedItems(inItem))
            {
                yield return referencedItem;
            }
            yield return GetContextOfItems(inItem);
            foreach (var item in GetItems(inItem))
            {
                yield return item;
            }
        }
        /// <summary>
        /// Each yield stands for one attribute position consumed in Read, in the same order.
        /// </summary>
        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }
            yield return writer.GetReferenceSyntax<TIfcRepresentationContext>(GetContextOfItems(inItem));
            yield return writer.GetOptionalStringSyntax(GetRepresentationIdentifier(inItem));
            yield return writer.GetOptionalStringSyntax(GetRepresentationType(inItem));
            yield return writer.GetReferenceListSyntax(GetItems(inItem));
        }
    }
}
