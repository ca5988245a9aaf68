/*
 * Reads and writes ELLIPSE records for any item type that supplies position and two semi-axis
 * accessors, after the attributes the base handles. Read consumes three slots in order: a
 * placement reference bound through the binder, then two reals read directly. Write emits the same
 * three in the same order. GetReferencedItems adds only the placement, because the semi-axes are
 * plain numbers.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class EllipseBaseMapper<TItem, TAxis2Placement> : ConicMapper<TItem>
        where TItem : class, new()
        where TAxis2Placement : class
    {
        private static readonly string[] syntaxes = { "ELLIPSE" };

        protected abstract void SetPosition(TItem inItem, TAxis2Placement inPosition);
        protected abstract void SetSemiAxis1(TItem inItem, double inSemiAxis1);
        protected abstract void SetSemiAxis2(TItem inItem, double inSemiAxis2);

        protected abstract TAxis2Placement GetPosition(TItem inItem);
        protected abstract double GetSemiAxis1(TItem inItem);
        protected abstract double GetSemiAxis2(TItem inItem);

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
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetPosition(inItem, b.Cast<TAxis2Placement>(v, s))); ioPos++;
            // The semi-axes are set immediately, unlike the position, which waits on the binder.
            // If the base leaves ioPos at 1, then position, axis 1 and axis 2 come from slots 1, 2
            // and 3, and ioPos ends at 4.
            SetSemiAxis1(inItem, inSyntaxList.Values[ioPos].GetRealValue()); ioPos++;
            SetSemiAxis2(inItem, inSyntaxList.Values[ioPos].GetRealValue()); ioPos++;
        }

        /// <summary>
        /// Only the position is a reference, so it alone is added to the base items, even when it
        /// is null.
        /// </summary>
        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var o in base.GetReferencedItems(inItem))
                yield return o;
            yield return GetPosition(inItem);
        }

        /// <summary>
        /// The order must match Read: position reference, then the first semi-axis, then the
        /// second.
        /// </summary>
        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var o in base.Write(writer, inItem))
                yield return o;

            yield return writer.GetReferenceSyntax<TAxis2Placement>(GetPosition(inItem));
            yield return writer.GetRealSyntax(GetSemiAxis1(inItem));
            yield return writer.GetRealSyntax(GetSemiAxis2(inItem));
        }
    }
}
