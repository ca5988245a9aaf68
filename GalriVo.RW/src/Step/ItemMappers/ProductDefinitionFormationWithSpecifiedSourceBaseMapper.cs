/*
 * Extends the product-definition-formation mapping with one enumeration attribute, the make-or-buy
 * source, read and written after the id, description and product reference handled by the parent.
 * TSourceEnum must be a value type. It is converted by GetEnumerationValue on read and by
 * GetEnumerationValueSyntax on write.
 */
using System.Collections.Generic;
using GalriVo.RW.Step.Items;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ProductDefinitionFormationWithSpecifiedSourceBaseMapper<TItem, TProduct, TSourceEnum> : ProductDefinitionFormationBaseMapper<TItem, TProduct>
        where TItem : class, new()
        where TProduct : class
        where TSourceEnum : struct
    {
        static readonly string[] syntaxes = new [] { "PRODUCT_DEFINITION_FORMATION_WITH_SPECIFIED_SOURCE" };

        protected abstract void SetMakeOrBuy(TItem inItem, TSourceEnum inMakeOrBuy);
        protected abstract TSourceEnum GetMakeOrBuy(TItem inItem);

        /// <summary>
        /// Returns only this subclass's keyword, so this mapper does not list the parent's
        /// PRODUCT_DEFINITION_FORMATION keyword.
        /// </summary>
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

            // Reads from wherever the parent left ioPos, which is one past the product reference.
            SetMakeOrBuy(inItem, inSyntaxList.Values[ioPos].GetEnumerationValue<TSourceEnum>()); ioPos++;
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
                yield return syntax;

            yield return writer.GetEnumerationValueSyntax<TSourceEnum>(GetMakeOrBuy(inItem));
        }
    }
}
