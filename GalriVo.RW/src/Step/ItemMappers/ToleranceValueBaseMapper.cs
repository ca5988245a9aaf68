/*
 * Maps TOLERANCE_VALUE entities, whose own parameters are two references: a lower bound and an
 * upper bound measure. Reading hands each reference to the binder with a callback that casts the
 * resolved value and stores it through the abstract setters, advancing the position once per
 * reference. Writing and referenced-item enumeration follow the same order, lower before upper,
 * after whatever the base mapper contributes.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ToleranceValueBaseMapper<TItem,TMeasureWithUnit> : ItemMapper<TItem>
        where TItem : class, new()
        where TMeasureWithUnit : class
    {
        #region Properties

        private static readonly string[] syntaxes = new[] { "TOLERANCE_VALUE" };

        #endregion

        protected abstract void SetLowerBound(TItem inItem, TMeasureWithUnit inLowerBound);

        protected abstract void SetUpperBound(TItem inItem, TMeasureWithUnit inUpperBound);

        protected abstract TMeasureWithUnit GetLowerBound(TItem inItem);

        protected abstract TMeasureWithUnit GetUpperBound(TItem inItem);

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        /// <summary>
        /// Consumes two values after the base read; for example, from ioPos 3 the lower bound is at
        /// 3, the upper bound at 4, and ioPos ends at 5.
        /// </summary>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem,
            ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            // The bounds are assigned only when the binder runs these callbacks, each casting the
            // bound value to TMeasureWithUnit.
            inBinder.BindValue(inSyntaxList.Values[ioPos],
                (b, v, s) => SetLowerBound(inItem, b.Cast<TMeasureWithUnit>(v, s)));
            ioPos++;
            inBinder.BindValue(inSyntaxList.Values[ioPos],
                (b, v, s) => SetUpperBound(inItem, b.Cast<TMeasureWithUnit>(v, s)));
            ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (object referencedItem in base.GetReferencedItems(inItem))
            {
                yield return referencedItem;
            }
            yield return GetLowerBound(inItem);
            yield return GetUpperBound(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (Syntax syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }
            // Lower then upper, matching the order Read consumes them in.
            yield return writer.GetReferenceSyntax<TMeasureWithUnit>(GetLowerBound(inItem));
            yield return writer.GetReferenceSyntax<TMeasureWithUnit>(GetUpperBound(inItem));
        }
    }
}
