/*
 * Maps a PRODUCT_DEFINITION_WITH_ASSOCIATED_DOCUMENTS record, which is a product definition
 * followed by a list of references to documents. Read lets the product definition mapping consume
 * its attributes, installs a list sized to the parsed entry count on the item, and registers one
 * binder callback per entry that stores the resolved document in its slot. GetReferencedItems adds
 * the documents after the inherited references, and Write appends the document reference list
 * last, matching the read order.
 */
using GalriVo.Base.Extensions;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using System;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ProductDefinitionWithAssociatedDocumentsBaseMapper<TItem, TProductDefinitionFormation, TProductDefinitionContext, TDocument> : ProductDefinitionBaseMapper<TItem, TProductDefinitionFormation, TProductDefinitionContext>
        where TItem : class, new()
        where TProductDefinitionFormation : class
        where TProductDefinitionContext : class
        where TDocument : class
    {
        private static readonly string[] syntaxes = new string[] { "PRODUCT_DEFINITION_WITH_ASSOCIATED_DOCUMENTS" };

        // Abstract set-method for every property
        protected abstract void SetDocumentationIds(TItem inItem, List<TDocument> inDocumentationIds);
        /// <summary>
        /// This per-entry overload is used by the binder callbacks in Read; it assumes the list
        /// from the other overload is already installed on the item.
        /// </summary>
        protected abstract void SetDocumentationIds(TItem inItem, int inIndix, TDocument inDocumentationIds);

        // Abstract get-method for every property
        protected abstract List<TDocument> GetDocumentationIds(TItem inItem);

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

            SyntaxList itemList = inSyntaxList.Values[ioPos].GetValueList(); ioPos++;
            List<TDocument> associatedDocs = GalriVo.Base.Extensions.ListExtensions.NewList<TDocument>(itemList.Values.Count);
            SetDocumentationIds(inItem, associatedDocs);
            for (int i = 0; i < itemList.Values.Count; i++)
            {
                // Each callback needs its own index. Capturing i directly would give every
                // callback the one shared loop variable, which equals the entry count once the
                // loop ends.
                int i1 = i;
                inBinder.BindValue(itemList.Values[i], (b, v, s) => SetDocumentationIds(inItem, i1, b.Cast<TDocument>(v, s)));
            }
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var referencedItem in base.GetReferencedItems(inItem))
            {
                yield return referencedItem;
            }
            foreach (var documentationId in GetDocumentationIds(inItem))
            {
                yield return documentationId;
            }
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }
            yield return writer.GetReferenceListSyntax<TDocument>(GetDocumentationIds(inItem));
        }
    }
}
