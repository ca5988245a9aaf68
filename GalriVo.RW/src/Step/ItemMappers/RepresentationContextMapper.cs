/*
 * Maps REPRESENTATION_CONTEXT entities, which this mapper flags as complex. Read and Write handle
 * two string attributes, the context identifier and the context type, after the inherited ones.
 * The representations in the context travel as embedded items: SetEmbeddedItem appends each
 * accepted object to the item's list, and GetEmbeddedItems yields the item itself followed by that
 * list. RepresentationContextMapper fixes the representation type to RepresentationContextBase and
 * maps the accessors onto RepresentationContext properties.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class RepresentationContextBaseMapper<TItem, TRepresentation> : ItemMapper<TItem>
        where TItem : class, new()
    {
        private static readonly string[] syntaxes = {"REPRESENTATION_CONTEXT"};

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        /// <summary>
        /// Returns true for every item, with no dependence on its contents.
        /// </summary>
        public override bool IsComplex()
        {
            return true;
        }

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            SetContextIdentifier(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;
            SetContextType(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;
        }
        
        /// <summary>
        /// Accepts only objects of type TRepresentation and appends them to the list from
        /// GetRepresentationsInContext, so that list must already exist on the item. Anything else
        /// returns false and is left to the caller. The same object passed twice is appended twice.
        /// </summary>
        protected override bool SetEmbeddedItem(TItem inItem, object inEmbeddedItem)
        {
            if (inEmbeddedItem is TRepresentation r)
            {
                GetRepresentationsInContext(inItem).Add(r);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The order is the base's embedded items, then this item, then each representation in list
        /// order; an empty list yields just the base items and the item.
        /// </summary>
        protected override IEnumerable<object> GetEmbeddedItems(TItem inItem)
        {
            foreach (var e in base.GetEmbeddedItems(inItem))
                yield return e;
            yield return inItem;
            foreach (var r in GetRepresentationsInContext(inItem))
                yield return r;
        }

        /// <summary>
        /// Only the identifier and type are written here; the representations are not part of this
        /// attribute list and come out through GetEmbeddedItems instead.
        /// </summary>
        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var item in base.Write(writer, inItem))
                yield return item;
            yield return writer.GetStringSyntax(GetContextIdentifier(inItem));
            yield return writer.GetStringSyntax(GetContextType(inItem));
        }

        protected abstract void SetContextIdentifier(TItem inItem, string inContextIdentifier);
        
        protected abstract void SetContextType(TItem inItem, string inContextType);
        
        protected abstract void SetRepresentationsInContext(TItem inItem, List<TRepresentation> inRepresentations);
        
        protected abstract List<TRepresentation> GetRepresentationsInContext(TItem inItem);

        protected abstract string GetContextIdentifier(TItem inItem);
        
        protected abstract string GetContextType(TItem inItem);
    }

    public class RepresentationContextMapper : RepresentationContextBaseMapper<RepresentationContext, RepresentationContextBase>
    {
        protected override void SetContextIdentifier(RepresentationContext inItem, string inContextIdentifier)
        {
            inItem.ContextIdentifier = inContextIdentifier;
        }

        protected override void SetContextType(RepresentationContext inItem, string inContextType)
        {
            inItem.ContextType = inContextType;
        }

        protected override void SetRepresentationsInContext(RepresentationContext inItem, List<RepresentationContextBase> inRepresentations)
        {
            inItem.RepresentationsInContext = inRepresentations;
        }

        protected override string GetContextIdentifier(RepresentationContext inItem)
        {
            return inItem.ContextIdentifier;
        }

        protected override string GetContextType(RepresentationContext inItem)
        {
            return inItem.ContextType;
        }

        protected override List<RepresentationContextBase> GetRepresentationsInContext(RepresentationContext inItem)
        {
            return inItem.RepresentationsInContext;
        }
    }
}
