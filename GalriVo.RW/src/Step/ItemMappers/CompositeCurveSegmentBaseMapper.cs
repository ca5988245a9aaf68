/*
 * Reads and writes COMPOSITE_CURVE_SEGMENT items as three positional attributes after those the
 * base mapper handles: a transition code enumeration, a same-sense boolean and a reference to the
 * parent curve. Read consumes them in that order and Write yields them in the same order, so the
 * two must change together. Values are held through abstract hooks that subclasses tie to concrete
 * properties.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class CompositeCurveSegmentBaseMapper<TItem, TTransitionCode, TCurve> : ItemMapper<TItem>
                          where TItem : class, new()
                          where TTransitionCode : struct
                          where TCurve : class
    {
        private static readonly string[] syntaxes = new string[] { "COMPOSITE_CURVE_SEGMENT" };
        protected abstract void SetTransition(TItem inItem, TTransitionCode inTransition);
        protected abstract void SetSameSens(TItem inItem, bool inSameSens);
        protected abstract void SetParentCurve(TItem inItem, TCurve inParentCurve);
        protected abstract TTransitionCode GetTransition(TItem inItem);
        protected abstract bool GetSameSens(TItem inItem);
        protected abstract TCurve GetParentCurve(TItem inItem);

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
            // The scalar attributes are set at once. Only the parent curve goes through the
            // binder, since Write emits it as a reference to another item.
            SetTransition(inItem,
                          inSyntaxList.Values[ioPos].GetEnumerationValue<TTransitionCode>());
            ioPos++;

            SetSameSens(inItem,
                          inSyntaxList.Values[ioPos].GetBooleanValue());
            ioPos++;
            // The callback casts the bound value to TCurve before storing it. ioPos moves on
            // straight after the call, whether or not the callback has run yet.
            inBinder.BindValue(inSyntaxList.Values[ioPos],
                               (b, v, s) => SetParentCurve(inItem, b.Cast<TCurve>(v, s)));
            ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var i in base.GetReferencedItems(inItem))
            {
                yield return i;
            }
            // Only the parent curve is reported as referenced; the transition and sense are plain
            // values.
            yield return GetParentCurve(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer,
                                          TItem inItem)
        {
            foreach (var i in base.Write(writer, inItem))
            {
                yield return i;
            }

            yield return writer.GetEnumerationValueSyntax<TTransitionCode>(GetTransition(inItem));
            yield return writer.GetBooleanSyntax(GetSameSens(inItem));
            yield return writer.GetReferenceSyntax<TCurve>(GetParentCurve(inItem));
        }
    }
}
