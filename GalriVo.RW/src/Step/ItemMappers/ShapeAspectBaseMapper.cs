/*
 * Maps SHAPE_ASPECT on top of the named-item mapping, adding three attributes after the base ones:
 * a description string, a reference to the shape it belongs to, and a boolean. Read consumes them
 * in that order with one ioPos step each, and Write yields them in the same order. The two lists
 * must stay in step if an attribute is added or moved. GetReferencedItems adds only the shape
 * reference, because the other two are plain values.
 */
using System.Collections.Generic;
using System.Linq;

using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

using GalriVo.Base.Extensions;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ShapeAspectBaseMapper<TItem, TProductDefinitionShape> : NamedItemMapper<TItem>
        where TItem : class, new()
        where TProductDefinitionShape : class
    {
        private static readonly string[] syntaxes = new[] { "SHAPE_ASPECT" };

        protected abstract void SetDescription(TItem inItem, string inDescription);
        protected abstract void SetOfShape(TItem inItem, TProductDefinitionShape inOfShape);
        protected abstract void SetProductDefinitional(TItem inItem, bool inProductDefinitional);

        protected abstract string GetDescription(TItem inItem);
        protected abstract TProductDefinitionShape GetOfShape(TItem inItem);
        protected abstract bool GetProductDefinitional(TItem inItem);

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

            SetDescription(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;

            // The shape reference goes through the binder, whose callback casts the resolved value
            // to TProductDefinitionShape and stores it on the item.
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) =>
            {
                SetOfShape(inItem, b.Cast<TProductDefinitionShape>(v, s));
            });
            ioPos++;

            SetProductDefinitional(inItem, inSyntaxList.Values[ioPos].GetBooleanValue()); ;
            ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var eBaseItem in base.GetReferencedItems(inItem))
                yield return eBaseItem;

            yield return GetOfShape(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var eBaseSyntax in base.Write(writer, inItem))
                yield return eBaseSyntax;

            // The description is written in its optional form and the shape as a required
            // reference; the boolean closes the attribute list.
            yield return writer.GetOptionalStringSyntax(GetDescription(inItem));
            yield return writer.GetReferenceSyntax<TProductDefinitionShape>(GetOfShape(inItem));
            yield return writer.GetBooleanSyntax(GetProductDefinitional(inItem));
        }
    }
}
