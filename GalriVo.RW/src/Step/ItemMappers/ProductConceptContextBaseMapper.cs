/*
 * Maps a PRODUCT_CONCEPT_CONTEXT record by extending the application-context-element mapping with
 * one extra string, the market segment type. Read lets ApplicationContextElementBaseMapper consume
 * its attributes, then reads the market segment type from the value at ioPos and advances past it.
 * Write appends that string after the base syntaxes, at the same position Read expects it.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    using Express;
    using Express.Syntaxes;
    using System.Collections.Generic;

    public abstract class ProductConceptContextBaseMapper<TItem, TApplicationContext> : 
        ApplicationContextElementBaseMapper<TItem, TApplicationContext>
        where TItem : class, new()
        where TApplicationContext : class
    {
        #region Abstract Methods

        protected abstract void SetMarketSegmentType(TItem inItem,
            string inMarketSegmentType);

        protected abstract string GetMarketSegmentType(TItem inItem);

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

            // The market segment type is read as a plain string and set immediately, with no
            // binder callback. GetReferencedItems is not overridden here, because this string
            // refers to no item.
            SetMarketSegmentType(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (Syntax syntax in base.Write(writer, inItem))
                yield return syntax;

            yield return writer.GetStringSyntax(GetMarketSegmentType(inItem));
        }

        #endregion

        private static readonly string[] syntaxes =
        {
            "PRODUCT_CONCEPT_CONTEXT"
        };
    }
}
