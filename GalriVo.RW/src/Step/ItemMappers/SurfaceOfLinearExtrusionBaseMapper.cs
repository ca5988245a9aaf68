/*
 * Maps SURFACE_OF_LINEAR_EXTRUSION by extending SweptSurfaceBaseMapper with one extra reference,
 * the extrusion axis vector. The base mapper handles its own attributes and references first. This
 * class then reads the axis at ioPos, yields it from GetReferencedItems and writes it last, so
 * read and write keep the same order.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class SurfaceOfLinearExtrusionBaseMapper<TItem, TCurve, TVector> : SweptSurfaceBaseMapper<TItem, TCurve>
        where TItem : class, new()
        where TCurve : class
        where TVector : class
    {
        private static readonly string[] syntaxes = new[] { "SURFACE_OF_LINEAR_EXTRUSION" };

        protected abstract void SetExtrusionAxis(TItem inItem, TVector inExtrusionAxis);

        protected abstract TVector GetExtrusionAxis(TItem inItem);

        public override string[] GetSyntaxes() => syntaxes;

        protected override string GetSyntax(TItem inItem) => syntaxes[0];

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // The axis is a reference, so it is assigned through the binder callback with a cast
            // to TVector, and only when the binder invokes that callback. ioPos still advances by
            // one here.
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetExtrusionAxis(inItem, b.Cast<TVector>(v, s)));
            ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var o in base.GetReferencedItems(inItem))
                yield return o;

            yield return GetExtrusionAxis(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var s in base.Write(writer, inItem))
                yield return s;

            yield return writer.GetReferenceSyntax<TVector>(GetExtrusionAxis(inItem));
        }
    }
}
