/*
 * Maps PRODUCT_CATEGORY records as a name followed by a description string. NamedItemMapper
 * handles the name first, then Read takes the description from the next position and Write emits
 * it after the name, so both strings keep the same order in and out.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ProductCategoryBaseMapper<TItem> : NamedItemMapper<TItem>
         where TItem : class, new()
    {
        private static readonly string[] syntaxes = { "PRODUCT_CATEGORY" };

        public override string[] GetSyntaxes()
            => syntaxes;

        protected override string GetSyntax(TItem inItem)
            => syntaxes[0];

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            // Example: if the name was at p, the description is read from p + 1 and ioPos ends at
            // p + 2.
            SetDescription(inItem, inSyntaxList.Values[ioPos++].GetStringValue());
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var att in base.Write(writer, inItem))
                yield return att;
            yield return writer.GetStringSyntax(GetDescription(inItem));
        }

        protected abstract void SetDescription(TItem inItem, string inDescription);
        protected abstract string GetDescription(TItem inItem);
    }
}
