/*
 * Reads and writes a count measure record: one real number following the values handled by the
 * ItemMapper base. Read defers to the base, then converts the value at ioPos with GetRealValue and
 * stores it through SetValue. Write mirrors that order, with the base syntaxes first and the real
 * last.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class CountMeasureBaseMapper<TItem> : ItemMapper<TItem>
        where TItem : class, new()
    {
        private static readonly string[] syntaxes = { "COUNT_MEASURE" };

        /// <summary>
        /// The count travels as a double, not an integer, because the record value is read with
        /// GetRealValue and written with GetRealSyntax.
        /// </summary>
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

        protected override void Read(
            string inSyntax,
            IBinder inBinder,
            SyntaxList inSyntaxList,
            TItem inItem,
            ref int ioPos,
            bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            SetValue(inItem, inSyntaxList.Values[ioPos].GetRealValue());
            // Moves ioPos one step, so the cursor ends just past this record's single field.
            ioPos++;
        }

        protected override System.Collections.Generic.IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (Syntax syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }

            yield return writer.GetRealSyntax(GetValue(inItem));
        }
    }

    internal class CountMeasureMapper : CountMeasureBaseMapper<CountMeasure>
    {
        protected override void SetValue(CountMeasure inItem, double inValue)
        {
            inItem.Value = inValue;
        }

        protected override double GetValue(CountMeasure inItem)
        {
            return inItem.Value;
        }
    }
}
