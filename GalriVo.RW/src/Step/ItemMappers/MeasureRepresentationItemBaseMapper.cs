/*
 * Reads and writes MEASURE_REPRESENTATION_ITEM items by adding two references to the
 * representation-item mapping: a measure value and a unit. Read resolves both through binder
 * callbacks, and Write emits both as reference syntaxes in the order value then unit. Subclasses
 * supply the storage hooks.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class MeasureRepresentationItemBaseMapper<TItem, TMeasureValue, TUnit> : RepresentationItemMapper<TItem>
                          where TItem : class, new()
                          where TMeasureValue : class
                          where TUnit : class
    {
        private static readonly string[] syntaxes = new string[] { "MEASURE_REPRESENTATION_ITEM" };
        protected abstract void SetValueComponent(TItem inItem, TMeasureValue inValueComponent);
        protected abstract void SetUnitComponent(TItem inItem, TUnit inUnitComponent);
        protected abstract TMeasureValue GetValueComponent(TItem inItem);
        protected abstract TUnit GetUnitComponent(TItem inItem);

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
            // Both attributes go through the binder, and ioPos advances after each. From a start
            // of k, the value is at k, the unit at k+1, and ioPos ends at k+2.
            inBinder.BindValue(inSyntaxList.Values[ioPos],
                               (b, v, s) => SetValueComponent(inItem, b.Cast<TMeasureValue>(v, s)));
            ioPos++;
            inBinder.BindValue(inSyntaxList.Values[ioPos],
                               (b, v, s) => SetUnitComponent(inItem, b.Cast<TUnit>(v, s)));
            ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var i in base.GetReferencedItems(inItem))
            {
                yield return i;
            }
            // Only the unit component is listed; the value component is not yielded here.
            yield return GetUnitComponent(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer,
                                          TItem inItem)
        {
            foreach (var i in base.Write(writer, inItem))
            {
                yield return i;
            }

            // The value reference is written with an extra true argument that the unit reference
            // does not get. The order of these two must match Read.
            yield return writer.GetReferenceSyntax<TMeasureValue>(GetValueComponent(inItem), true);
            yield return writer.GetReferenceSyntax<TUnit>(GetUnitComponent(inItem));
        }
    }
}
