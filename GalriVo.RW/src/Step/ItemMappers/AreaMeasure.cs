/*
 * Reads and writes an area measure record whose own content is one real number following whatever
 * the ItemMapper base handles. Read lets the base consume its values first, then takes the real at
 * ioPos and advances by one. Write yields the base syntaxes and then the same real, so the two
 * stay in step.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class AreaMeasureBaseMapper<TItem> : ItemMapper<TItem>
        where TItem : class, new()
    {
        private static readonly string[] syntaxes = { "AREA_MEASURE" };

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
            // Advancing past the consumed value leaves ioPos on the next field for any caller that
            // reads further.
            ioPos++;
        }

        protected override System.Collections.Generic.IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (Syntax syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }

            // GetValue is written as a real, matching GetRealValue on the read side.
            yield return writer.GetRealSyntax(GetValue(inItem));
        }
    }

    internal class AreaMeasureMapper : AreaMeasureBaseMapper<AreaMeasure>
    {
        protected override void SetValue(AreaMeasure inItem, double inValue)
        {
            inItem.Value = inValue;
        }

        protected override double GetValue(AreaMeasure inItem)
        {
            return inItem.Value;
        }
    }
}
