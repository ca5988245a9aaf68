/*
 * Maps GENERAL_PROPERTY_ASSOCIATION onto TItem through six abstract hooks, on top of the
 * named-item attributes handled by NamedItemMapper. After the base attributes, Read consumes three
 * more: a description string, then two references resolved through the binder. Write emits them in
 * exactly that order, and GetReferencedItems yields the two references after the base items.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class GeneralPropertyAssociationBaseMapper<TItem, TGeneralProperty, TDerivedPropertySelect> : NamedItemMapper<TItem>
        where TItem : class, new()
        where TGeneralProperty : class
        where TDerivedPropertySelect : class
    {
        private static readonly string[] syntaxes = new[] { "GENERAL_PROPERTY_ASSOCIATION" };

        protected abstract void SetDescription(TItem inItem, string inDescription);

        protected abstract void SetBaseDefinition(TItem inItem, TGeneralProperty inBaseDefinition);

        protected abstract void SetDerivedDefinition(TItem inItem, TDerivedPropertySelect inBaseDerivedDefinition);

        protected abstract string GetDescription(TItem inItem);

        protected abstract TGeneralProperty GetBaseDefinition(TItem inItem);

        protected abstract TDerivedPropertySelect GetDerivedDefinition(TItem inItem);

        public override string[] GetSyntaxes() => syntaxes;

        protected override string GetSyntax(TItem inItem) => syntaxes[0];

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // Worked example: if base.Read leaves ioPos at 1, the description is read from slot 1,
            // the base definition from slot 2 and the derived definition from slot 3. ioPos then
            // ends at 4.
            SetDescription(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;

            // Unlike the description, the references go through BindValue, and each setter is
            // applied only when the binder invokes the callback with the cast value.
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetBaseDefinition(inItem, b.Cast<TGeneralProperty>(v, s)));
            ioPos++;

            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetDerivedDefinition(inItem, b.Cast<TDerivedPropertySelect>(v, s)));
            ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var o in base.GetReferencedItems(inItem))
                yield return o;

            yield return GetBaseDefinition(inItem);
            yield return GetDerivedDefinition(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var s in base.Write(writer, inItem))
                yield return s;

            // This sequence must match Read one for one, because Read finds each attribute only by
            // its position.
            yield return writer.GetStringSyntax(GetDescription(inItem));

            yield return writer.GetReferenceSyntax<TGeneralProperty>(GetBaseDefinition(inItem));

            yield return writer.GetReferenceSyntax<TDerivedPropertySelect>(GetDerivedDefinition(inItem));
        }
    }
}
