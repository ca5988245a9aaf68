/*
 * Maps PRODUCT_DEFINITION_FORMATION items: after the base attributes come an id string, a
 * description string and one reference to a product. Read takes the strings in place and passes
 * the product reference to the binder with a setter callback. Write emits the same three values in
 * the same order, and GetReferencedItems lists the product after the base's references.
 */
using System.Collections.Generic;
using GalriVo.RW.Step.Items;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ProductDefinitionFormationBaseMapper<TItem, TProduct> : ItemMapper<TItem>
        where TItem : class, new()
        where TProduct : class
    {
        static readonly string[] syntaxes = new [] { "PRODUCT_DEFINITION_FORMATION" };

        protected abstract void SetId(TItem inItem, string inId);
        protected abstract void SetDescription(TItem inItem, string inDescription);
        protected abstract void SetOfProduct(TItem inItem, TProduct inOfProduct);
        protected abstract string GetId(TItem inItem);
        protected abstract string GetDescription(TItem inItem);
        protected abstract TProduct GetOfProduct(TItem inItem);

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

            // If the base leaves ioPos at p, id is read from p, description from p+1 and the
            // product reference from p+2. That leaves ioPos at p+3 for subclasses such as the
            // specified-source mapper.
            SetId(inItem, inSyntaxList.Values[ioPos].GetStringValue()); ioPos++;
            SetDescription(inItem, inSyntaxList.Values[ioPos].GetStringValue()); ioPos++;
            // The value is picked outside the lambda because the ref parameter ioPos cannot be
            // captured. The callback casts the bound value to TProduct before storing it through
            // SetOfProduct.
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetOfProduct(inItem, b.Cast<TProduct>(v, s))); ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var value in base.GetReferencedItems(inItem))
                yield return value;

            yield return GetOfProduct(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
                yield return syntax;

            yield return writer.GetStringSyntax(GetId(inItem));
            yield return writer.GetStringSyntax(GetDescription(inItem));
            yield return writer.GetReferenceSyntax<TProduct>(GetOfProduct(inItem));
        }
    }
}
