/*
 * Maps GENERAL_PROPERTY, whose attributes after the base ones are three strings: id, name and
 * description. Read takes them from consecutive slots starting at ioPos, and Write emits them as
 * string syntaxes in the same order. Adding an attribute therefore needs matching changes in both
 * methods.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class GeneralPropertyBaseMapper<TItem> : ItemMapper<TItem> where TItem : class, new()
    {
        private static readonly string[] syntaxes = new[] { "GENERAL_PROPERTY" };

        protected abstract void SetId(TItem inItem, string inId);

        protected abstract void SetName(TItem inItem, string inName);

        protected abstract void SetDescription(TItem inItem, string inDescription);

        protected abstract string GetId(TItem inItem);

        protected abstract string GetName(TItem inItem);

        protected abstract string GetDescription(TItem inItem);

        public override string[] GetSyntaxes() => syntaxes;

        protected override string GetSyntax(TItem inItem) => syntaxes[0];

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // Example: with ioPos at 0 after base.Read, the id comes from slot 0, the name from 1
            // and the description from 2, and ioPos ends at 3. No references are involved, so
            // there is no GetReferencedItems override.
            SetId(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;

            SetName(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;

            SetDescription(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var s in base.Write(writer, inItem))
                yield return s;

            yield return writer.GetStringSyntax(GetId(inItem));

            yield return writer.GetStringSyntax(GetName(inItem));

            yield return writer.GetStringSyntax(GetDescription(inItem));
        }
    }
}
