/*
 * Maps DESCRIPTIVE_REPRESENTATION_ITEM. After NamedItemMapper handles its own attributes, one
 * description string is read at ioPos and later written back as a string syntax in the same
 * position. Concrete subclasses store the value through SetDescription and GetDescription.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class DescriptiveRepresentationItemBaseMapper<TItem> : NamedItemMapper<TItem> where TItem : class, new()
    {
        private static readonly string[] syntaxes = new[] { "DESCRIPTIVE_REPRESENTATION_ITEM" };

        protected abstract void SetDescription(TItem inItem, string inDescription);

        protected abstract string GetDescription(TItem inItem);

        public override string[] GetSyntaxes() => syntaxes;

        protected override string GetSyntax(TItem inItem) => syntaxes[0];

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // The description is a plain string rather than a reference, so it is set at once
            // instead of through the binder, and then the cursor moves one slot.
            SetDescription(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var s in base.Write(writer, inItem))
                yield return s;

            yield return writer.GetStringSyntax(GetDescription(inItem));
        }
    }
}
