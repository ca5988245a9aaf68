/*
 * Maps SURFACE_OF_REVOLUTION by extending SweptSurfaceBaseMapper with one reference, an axis
 * placement of type TAxis1Placement. After the base mapper reads its attributes, the axis is bound
 * from the next ioPos slot. GetReferencedItems yields it after the base references and Write emits
 * it after the base syntaxes, so both directions use the same order.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class SurfaceOfRevolutionBaseMapper<TItem, TCurve, TAxis1Placement> : SweptSurfaceBaseMapper<TItem, TCurve>
        where TItem : class, new()
        where TCurve : class
        where TAxis1Placement : class
    {
        private static readonly string[] syntaxes = new[] { "SURFACE_OF_REVOLUTION" };

        protected abstract void SetAxisPosition(TItem inItem, TAxis1Placement inAxisPosition);

        protected abstract TAxis1Placement GetAxisPosition(TItem inItem);

        public override string[] GetSyntaxes() => syntaxes;

        protected override string GetSyntax(TItem inItem) => syntaxes[0];

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // The axis is bound through the binder callback with a cast to TAxis1Placement, so it
            // is set only when the binder invokes the callback; the cursor moves past the slot
            // either way.
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetAxisPosition(inItem, b.Cast<TAxis1Placement>(v, s)));
            ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var o in base.GetReferencedItems(inItem))
                yield return o;

            yield return GetAxisPosition(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var s in base.Write(writer, inItem))
                yield return s;

            yield return writer.GetReferenceSyntax<TAxis1Placement>(GetAxisPosition(inItem));
        }
    }
}
