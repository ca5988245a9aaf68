/*
 * Maps NAME_ATTRIBUTE, which adds two attributes after the base ones: a string value and a
 * reference to the named item. Read takes them in that order, advancing ioPos once per value.
 * Write emits them in the same order, so each attribute goes back into the same slot.
 * GetReferencedItems yields the named item in addition to whatever the base reports.
 */
using System.Collections.Generic;
using System.Linq;

using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class NameAttributeBaseMapper<TItem, TNameAttributeSelect> : ItemMapper<TItem>
        where TItem : class, new()
        where TNameAttributeSelect : class
    {
        private static readonly string[] syntaxes = new[] { "NAME_ATTRIBUTE" };

        protected abstract void SetAttributeValue(TItem inItem, string inAttributeValue);
        protected abstract void SetNamedItem(TItem inItem, TNameAttributeSelect inNamedItem);

        protected abstract string GetAttributeValue(TItem inItem);
        protected abstract TNameAttributeSelect GetNamedItem(TItem inItem);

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
            // Base attributes are consumed first, so on return ioPos points at the attribute
            // value.
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            SetAttributeValue(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;

            // The named item is bound through the binder rather than read directly, and the
            // callback casts the bound value to TNameAttributeSelect before storing it.
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) =>
            {
                SetNamedItem(inItem, b.Cast<TNameAttributeSelect>(v, s));
            });
            ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var eBaseItem in base.GetReferencedItems(inItem))
                yield return eBaseItem;

            yield return GetNamedItem(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var eBaseSyntax in base.Write(writer, inItem))
                yield return eBaseSyntax;

            yield return writer.GetStringSyntax(GetAttributeValue(inItem));
            // Written with the non-optional reference form.
            yield return writer.GetReferenceSyntax<TNameAttributeSelect>(GetNamedItem(inItem));
        }
    }
}
