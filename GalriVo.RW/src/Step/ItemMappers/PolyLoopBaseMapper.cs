/*
 * Maps POLY_LOOP, whose added attribute is a list of point references. Read sizes a new list from
 * the number of listed values and attaches it to the item. It then binds each entry and stores it
 * at the matching index. Write emits all points as one reference list after the base syntaxes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

using GalriVo.Base.Extensions;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class PolyLoopBaseMapper<TItem, TCartesianPoint> : LoopMapper<TItem>
        where TItem : class, new()
        where TCartesianPoint : class
    {
        private static readonly string[] syntaxes = new[] { "POLY_LOOP" };

        protected abstract void SetPoints(TItem inItem, List<TCartesianPoint> inEdges);
        protected abstract void SetPoint(TItem inItem, int inIndix, TCartesianPoint inEdge);

        protected abstract List<TCartesianPoint> GetPoints(TItem inItem);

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

            var coPoints = inSyntaxList.Values[ioPos].GetValueList();
            ioPos++;

            var liPoints = ListExtensions.NewList<TCartesianPoint>(coPoints.Values.Count);
            // The list is handed to the item before any binding, so each callback writes by index
            // into the list the item already holds.
            SetPoints(inItem, liPoints);

            for (int i = 0; i < coPoints.Values.Count; i++)
            {
                // The index is copied on each pass because a lambda captures the variable itself,
                // not its value. If the binder invokes the callbacks after the loop, capturing the
                // shared counter i would give every one of them its final value.
                var liI = i;
                inBinder.BindValue(coPoints.Values[i], (b, v, s) =>
                {
                    SetPoint(inItem, liI, b.Cast<TCartesianPoint>(v, s));
                });
            }
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var eBaseItem in base.GetReferencedItems(inItem))
                yield return eBaseItem;

            foreach (var eCartesianPoint in GetPoints(inItem))
                yield return eCartesianPoint;
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var eBaseSyntax in base.Write(writer, inItem))
                yield return eBaseSyntax;

            yield return writer.GetReferenceListSyntax(GetPoints(inItem));
        }
    }
}
