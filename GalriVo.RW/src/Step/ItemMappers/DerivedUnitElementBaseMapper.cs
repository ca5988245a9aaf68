/*
 * Reads and writes DERIVED_UNIT_ELEMENT items as a unit reference followed by a real exponent,
 * after the base attributes. The unit is resolved through the binder and the exponent is read
 * directly. Write yields them in the same order, and only the unit is reported as a referenced
 * item.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class DerivedUnitElementBaseMapper<TItem, TUnit> : ItemMapper<TItem>
                       where TItem : class, new()
                       where TUnit : class
    {
        private static readonly string[] syntaxes = new string[] { "DERIVED_UNIT_ELEMENT" };

        protected abstract void SetUnit(TItem inItem, TUnit inUnit);
        protected abstract void SetExponent(TItem inItem, double inExponent);
        protected abstract TUnit GetUnit(TItem inItem);
        protected abstract double GetExponent(TItem inItem);

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        protected override void Read(string inSyntax,
                              IBinder inBinder,
                              SyntaxList inSyntaxList,
                              TItem inItem,
                              ref int ioPos,
                              bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            // The unit is a reference, so it is bound through a callback that casts it to TUnit.
            // ioPos still moves on to the exponent straight away.
            inBinder.BindValue(inSyntaxList.Values[ioPos],
                               (b, v, s) => SetUnit(inItem, b.Cast<TUnit>(v, s)));
            ioPos++;
            // If the base leaves ioPos at k, the unit is read from k and the exponent from k+1,
            // and ioPos ends at k+2.
            SetExponent(inItem,
                          inSyntaxList.Values[ioPos].GetRealValue());
            ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var i in base.GetReferencedItems(inItem))
            {
                yield return i;
            }
            yield return GetUnit(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer,
                                          TItem inItem)
        {
            foreach (var i in base.Write(writer, inItem))
            {
                yield return i;
            }

            // Written before the exponent, matching the order in which Read consumes them.
            yield return writer.GetReferenceSyntax<TUnit>(GetUnit(inItem));
            yield return writer.GetRealSyntax(GetExponent(inItem));
        }
    }
}
