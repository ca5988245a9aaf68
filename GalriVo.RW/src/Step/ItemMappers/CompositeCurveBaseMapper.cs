/*
 * Reads and writes COMPOSITE_CURVE items by adding two positional attributes to the bounded-curve
 * mapping: a list of segment references and a logical self-intersect flag. Read,
 * GetReferencedItems and Write each delegate to the base first and then handle these two
 * attributes, so values are read and written in the same order. Subclasses store the values
 * through the abstract get and set hooks.
 */
using System.Collections.Generic;
using GalriVo.Base.Extensions;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class CompositeCurveBaseMapper<TItem, TCompositeCurveSegment> : BoundedCurveMapper<TItem>
                          where TItem : class, new()
                          where TCompositeCurveSegment : class
    {
        private static readonly string[] syntaxes = new string[] { "COMPOSITE_CURVE" };
        protected abstract void SetSegments(TItem inItem, List<TCompositeCurveSegment> inSegments);
        protected abstract void SetSegment(TItem inItem, int inIndix, TCompositeCurveSegment inSegment);
        protected abstract void SetSelfIntersect(TItem inItem, bool? inSelfIntersect);
        protected abstract List<TCompositeCurveSegment> GetSegments(TItem inItem);
        protected abstract bool? GetSelfIntersect(TItem inItem);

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
            // base.Read has moved ioPos past the inherited attributes. If it stops at k, the
            // segment list is at k and the flag at k+1, and ioPos ends at k+2.
            var segmentSyntaxList = inSyntaxList.Values[ioPos].GetValueList();
            ioPos++;
            var list = ListExtensions.NewList<TCompositeCurveSegment>(segmentSyntaxList.Values.Count);
            // The list is attached before any binding because SetSegment assigns by index and
            // needs a list of the right length to write into.
            SetSegments(inItem, list);
            for (int i = 0; i < segmentSyntaxList.Values.Count; i++)
            {
                // Copies the loop variable so each callback keeps its own index. A C# for variable
                // is shared across iterations, so with 3 segments a callback that ran after the
                // loop would otherwise see 3.
                var ifinal = i;
                inBinder.BindValue(segmentSyntaxList.Values[ifinal],
                                   (b, v, s) => SetSegment(inItem, ifinal, b.Cast<TCompositeCurveSegment>(v, s)));
            }
            SetSelfIntersect(inItem,
                          inSyntaxList.Values[ioPos].GetLogicalValue());
            ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var i in base.GetReferencedItems(inItem))
            {
                yield return i;
            }

            foreach (var i in GetSegments(inItem))
            {
                yield return i;
            }
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer,
                                          TItem inItem)
        {
            foreach (var i in base.Write(writer, inItem))
            {
                yield return i;
            }

            yield return writer.GetReferenceListSyntax<TCompositeCurveSegment>(GetSegments(inItem));
            yield return writer.GeLogicalSyntax(GetSelfIntersect(inItem));
        }
    }
}
