/*
 * Maps the PRODUCT_DEFINITION_RELATIONSHIP entity, which is three strings followed by two
 * references to product definitions or references, with storage left to subclasses through
 * abstract get and set pairs. Read fills the strings directly but hands the two references to the
 * binder with callbacks. GetReferencedItems lists the same two references, and Write emits them as
 * reference syntax after the strings. The file also holds ProductDefinitionReferenceMapper, which
 * keeps the five strings of ProductDefinitionReferenceBaseMapper in plain properties of
 * ProductDefinitionReference.
 */
using System.Collections.Generic;
using GalriVo.RW.Step.Items;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ProductDefinitionRelationshipBaseMapper<TItem, TProductDefinitionOrReference> : ItemMapper<TItem> where TItem : class, new() where TProductDefinitionOrReference : class
    {
        static readonly string[] syntaxes = new string[] { "PRODUCT_DEFINITION_RELATIONSHIP" };

        protected abstract void SetId(TItem inItem, string inId);
        protected abstract void SetName(TItem inItem, string inName);
        protected abstract void SetDescription(TItem inItem, string inDescription);
        protected abstract void SetRelatingProductDefinition(TItem inItem, TProductDefinitionOrReference inRelatingProductDefinition);
        protected abstract void SetRelatedProductDefinition(TItem inItem, TProductDefinitionOrReference inRelatedProductDefinition);

        protected abstract string GetId(TItem inItem);
        protected abstract string GetName(TItem inItem);
        protected abstract string GetDescription(TItem inItem);
        protected abstract TProductDefinitionOrReference GetRelatingProductDefinition(TItem inItem);
        protected abstract TProductDefinitionOrReference GetRelatedProductDefinition(TItem inItem);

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
            // Positional read: after the base, Id, Name and Description take three consecutive
            // values, and the relating and related references take the next two. With ioPos at p
            // on return from the base, the fields come from p to p+4 and ioPos ends at p+5.
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            SetId(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;
            SetName(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;
            SetDescription(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;
            // The reference is not set directly here. The binder receives the raw value and a
            // callback that casts the bound value to TProductDefinitionOrReference before storing
            // it. ioPos is advanced after BindValue returns, whether or not the callback has run
            // yet.
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetRelatingProductDefinition(inItem, b.Cast<TProductDefinitionOrReference>(v, s)));
            ioPos++;
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetRelatedProductDefinition(inItem, b.Cast<TProductDefinitionOrReference>(v, s)));
            ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            // Extends the base's referenced items with the relating and then the related product
            // definition. Both are yielded as they are, even when null or the same object.
            foreach (var item in base.GetReferencedItems(inItem))
                yield return item;
            yield return GetRelatingProductDefinition(inItem);
            yield return GetRelatedProductDefinition(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
                yield return syntax;
            yield return writer.GetStringSyntax(GetId(inItem));
            yield return writer.GetStringSyntax(GetName(inItem));
            yield return writer.GetStringSyntax(GetDescription(inItem));
            // Written with GetReferenceSyntax typed to TProductDefinitionOrReference, after the
            // three strings, matching the positions Read expects.
            yield return writer.GetReferenceSyntax<TProductDefinitionOrReference>(GetRelatingProductDefinition(inItem));
            yield return writer.GetReferenceSyntax<TProductDefinitionOrReference>(GetRelatedProductDefinition(inItem));
        }
    }

    /// <summary>
    /// Concrete mapper for ProductDefinitionReference. Each accessor copies one string to or from
    /// the matching property with no checks, so null and empty strings pass through unchanged.
    /// </summary>
    class ProductDefinitionReferenceMapper : ProductDefinitionReferenceBaseMapper<ProductDefinitionReference>
    {
        protected override void SetProductId(ProductDefinitionReference inItem, string inProductId)
        {
            inItem.ProductId = inProductId;
        }

        protected override void SetProductDefinitionFormationId(ProductDefinitionReference inItem, string inProductDefinitionFormationId)
        {
            inItem.ProductDefinitionFormationId = inProductDefinitionFormationId;
        }

        protected override void SetProductDefinitionId(ProductDefinitionReference inItem, string inProductDefinitionId)
        {
            inItem.ProductDefinitionId = inProductDefinitionId;
        }

        protected override void SetDescription(ProductDefinitionReference inItem, string inDescription)
        {
            inItem.Description = inDescription;
        }

        protected override void SetIdOwningOrganizationName(ProductDefinitionReference inItem, string inIdOwningOrganizationName)
        {
            inItem.IdOwningOrganizationName = inIdOwningOrganizationName;
        }

        protected override string GetProductId(ProductDefinitionReference inItem)
        {
            return inItem.ProductId;
        }

        protected override string GetProductDefinitionFormationId(ProductDefinitionReference inItem)
        {
            return inItem.ProductDefinitionFormationId;
        }

        protected override string GetProductDefinitionId(ProductDefinitionReference inItem)
        {
            return inItem.ProductDefinitionId;
        }

        protected override string GetDescription(ProductDefinitionReference inItem)
        {
            return inItem.Description;
        }

        protected override string GetIdOwningOrganizationName(ProductDefinitionReference inItem)
        {
            return inItem.IdOwningOrganizationName;
        }
    }
}
