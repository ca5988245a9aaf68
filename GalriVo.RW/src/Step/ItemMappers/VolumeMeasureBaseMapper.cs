/*
 * Maps a VOLUME_MEASURE record that adds a single real number to the attributes handled by
 * ItemMapper. Read parses the number and passes it to SetValue. Write yields the inherited
 * syntaxes followed by that number as a real, so the two stay in step.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class VolumeMeasureBaseMapper<TItem> : ItemMapper<TItem> where TItem : class, new()
    {
        private static readonly string[] syntaxes = new string[] { "VOLUME_MEASURE" };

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

            // The value is parsed directly as a real rather than through the binder, because it is
            // a number and not a reference to another record.
            SetValue(inItem, inSyntaxList.Values[ioPos].GetRealValue()); ioPos++;
        }

        protected override System.Collections.Generic.IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }
            yield return writer.GetRealSyntax(GetValue(inItem));
        }
    }
}
