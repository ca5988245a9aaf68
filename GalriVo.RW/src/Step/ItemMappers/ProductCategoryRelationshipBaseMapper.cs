/*
 * Maps a PRODUCT_CATEGORY_RELATIONSHIP record onto an item carrying a name, a description and two
 * product category references. Read runs the NamedItemMapper base first. It then takes the
 * description as a plain string and passes the category and sub-category to the binder as
 * references, advancing ioPos once per attribute. Write emits the same attributes in the same
 * order after the base syntaxes, so records it writes line up with what Read consumes.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    using Express;
    using Express.Syntaxes;
    using System.Collections.Generic;

    public abstract class ProductCategoryRelationshipBaseMapper<TItem, TProductCategory> : NamedItemMapper<TItem>
        where TItem : class, new()
        where TProductCategory : class 
    {
        #region Abstract Methods

        protected abstract void SetDescription(TItem inItem, string inDescription);

        protected abstract void SetCategory(TItem inItem, TProductCategory inCategory);

        protected abstract void SetSubCategory(TItem inItem, TProductCategory inSubCategory);

        protected abstract string GetDescription(TItem inItem);

        protected abstract TProductCategory GetCategory(TItem inItem);

        protected abstract TProductCategory GetSubCategory(TItem inItem);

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

        protected override void Read(string inSyntax, IBinder inBinder,
            SyntaxList inSyntaxList, TItem inItem, ref int ioPos,
            bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // The description is read directly as a string, not through the binder, because it
            // names no other record; it is stored as soon as this line runs.
            SetDescription(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;

            // Category and sub-category share the type TProductCategory, so only the setter each
            // callback calls tells them apart. Swapping these two blocks would swap the two fields
            // on read.
            inBinder.BindValue(inSyntaxList.Values[ioPos],
                (b, v, s) => SetCategory(inItem, b.Cast<TProductCategory>(v, s)));

            ioPos++;

            inBinder.BindValue(inSyntaxList.Values[ioPos],
                (b, v, s) => SetSubCategory(inItem, b.Cast<TProductCategory>(v, s)));

            ioPos++;
        }

        /// <summary>
        /// Only the two category references are reported; the description is a string and not an
        /// item.
        /// </summary>
        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (object item in base.GetReferencedItems(inItem))
                yield return item;

            yield return GetCategory(inItem);
            yield return GetSubCategory(inItem);
        }

        /// <summary>
        /// After whatever the base writes, these three attributes follow in the order Read consumes
        /// them: the description string, the category reference, then the sub-category reference.
        /// </summary>
        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (Syntax syntax in base.Write(writer, inItem))
                yield return syntax;

            yield return writer.GetStringSyntax(GetDescription(inItem));

            yield return writer.GetReferenceSyntax<TProductCategory>(GetCategory(inItem));

            yield return writer.GetReferenceSyntax<TProductCategory>(GetSubCategory(inItem));
        }

        #endregion

        private static readonly string[] syntaxes =
        {
            "PRODUCT_CATEGORY_RELATIONSHIP"
        };
    }
}
