/*
 * Maps TIME_MEASURE, whose single added attribute is a real number held in the item as a double.
 * Read stores the value at ioPos after the base has run and steps ioPos past it. Write yields the
 * real after every base syntax, so both sides keep the same position.
 */
using System.Collections.Generic;

using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class TimeMeasureBaseMapper<TItem> : ItemMapper<TItem>
        where TItem : class, new()
    {
        private static readonly string[] syntaxes = new[] { "TIME_MEASURE" };

        protected abstract void SetValue(TItem inItem, double inValue);
        protected abstract double GetValue(TItem inItem);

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

            SetValue(inItem, inSyntaxList.Values[ioPos].GetRealValue());
            ioPos++;
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var eBaseSyntax in base.Write(writer, inItem))
                yield return eBaseSyntax;

            // Written through GetRealSyntax, matching the GetRealValue call that Read uses for
            // this slot.
            yield return writer.GetRealSyntax(GetValue(inItem));
        }
    }
}
