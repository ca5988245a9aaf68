/*
 * Maps a plane angle measure as one real value that follows whatever the base item mapping reads
 * and writes, under the syntax name PLANE_ANGLE_MEASURE.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    using System.Collections.Generic;
    using GalriVo.RW.Express;
    using GalriVo.RW.Express.Syntaxes;
    using GalriVo.RW.Step.Items;

    public abstract class PlaneAngleMeasureBaseMapper<TItem> : ItemMapper<TItem>
        where TItem : class, new()
    {
        private static readonly string[] syntaxes = new[] { "PLANE_ANGLE_MEASURE" };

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
            
            // The value is read directly as a real, with no binder involved, and exactly one
            // position is used; if the base ends at 0, ioPos is left at 1.
            this.SetValue(inItem, inSyntaxList.Values[ioPos].GetRealValue());
            ioPos++;
        }
        
        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }

            // Written last, as in Read, so the real value sits after any base syntax.
            yield return writer.GetRealSyntax(GetValue(inItem));
        }
    }
}
