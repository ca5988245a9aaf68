/*
 * Maps a PRODUCT_RELATED_PRODUCT_CATEGORY record, which adds a list of product references to the
 * product category mapping. Read first installs on the item a list sized to the incoming list,
 * then binds each element with a callback that stores the cast product at that element's index.
 * GetReferencedItems reports each product after the base's items, and Write emits the whole list
 * as one reference-list syntax.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    using Base.Extensions;
    using Express;
    using Express.Syntaxes;
    using System.Collections.Generic;

    public abstract class ProductRelatedProductCategoryBaseMapper<TItem, TProduct> : ProductCategoryBaseMapper<TItem>
        where TItem : class, new()
        where TProduct : class
    {
        #region Abstract Methods

        protected abstract void SetProducts(TItem inItem, List<TProduct> inProducts);

        protected abstract void SetProduct(TItem inItem, int inIndix, TProduct inProduct);

        protected abstract List<TProduct> GetProducts(TItem inItem);

        #endregion

        #region Base Methods 

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, 
            TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // The whole product list is one attribute, so ioPos moves forward only once, however
            // many products the list holds.
            SyntaxList productList = inSyntaxList.Values[ioPos].GetValueList();
            ioPos++;

            List<TProduct> products = ListExtensions.NewList<TProduct>(productList.Values.Count);
            // The list must be on the item before any binding, because each callback writes into
            // it by index through SetProduct.
            SetProducts(inItem, products);

            for (int i = 0; i < productList.Values.Count; i++)
            {
                // Copying i gives each lambda its own index; a lambda that captured i itself would
                // share the one loop variable. For three products, the callbacks store at 0, 1 and
                // 2.
                int indix = i;
                inBinder.BindValue(productList.Values[i],
                    (b, v, s) => SetProduct(inItem, indix, b.Cast<TProduct>(v, s)));
             }
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (object item in base.GetReferencedItems(inItem))
                yield return item;

            foreach (var subItem in GetProducts(inItem))
                yield return subItem;
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (Syntax syntax in base.Write(writer, inItem))
                yield return syntax;

            // The products are written as a single list value, matching the single list attribute
            // Read consumes.
            yield return writer.GetReferenceListSyntax<TProduct>(GetProducts(inItem));
        }

        #endregion

        private static readonly string[] syntaxes =
        {
            "PRODUCT_RELATED_PRODUCT_CATEGORY"
        };
    }
}
