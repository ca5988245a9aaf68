/*
 * Maps FILL_AREA_STYLE_COLOUR items, which add one reference to a colour entity after the name
 * handled by NamedItemMapper. Reading hands that reference to the binder with a setter callback,
 * and writing emits it as a reference syntax. GetReferencedItems lists the same colour object
 * after the base's references.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class FillAreaStyleColourBaseMapper<TItem, TColor> : NamedItemMapper<TItem>
        where TItem : class, new()
        where TColor : class
    {
        static readonly string[] syntaxes = new [] { "FILL_AREA_STYLE_COLOUR" };

        protected abstract void SetFillColour(TItem inItem, TColor inFillColour);
        protected abstract TColor GetFillColour(TItem inItem);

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

            // The value is picked from the list before the lambda is built, because ioPos is a ref
            // parameter and a lambda cannot capture it. The callback casts the bound result to
            // TColor and stores it.
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetFillColour(inItem, b.Cast<TColor>(v, s))); ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var value in base.GetReferencedItems(inItem))
                yield return value;

            // Yields whatever GetFillColour returns, after the base's references.
            yield return GetFillColour(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
                yield return syntax;

            yield return writer.GetReferenceSyntax<TColor>(GetFillColour(inItem));
        }
    }
}
