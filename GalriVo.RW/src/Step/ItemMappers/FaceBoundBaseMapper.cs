/*
 * Reads and writes FACE_BOUND records: a loop reference followed by an orientation flag, after
 * whatever the topological base handles. Derived mappers reuse Read, Write and GetReferencedItems
 * and may replace only the keyword, as the face-outer-bound mapper does.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class FaceBoundBaseMapper<TItem, TLoop> : TopologicalRepresentationItemMapper<TItem>
        where TItem : class, new()
        where TLoop : class
    {
        private static readonly string[] syntaxes = { "FACE_BOUND" };

        protected abstract void SetBound(TItem inItem, TLoop inBound);
        protected abstract void SetOrientation(TItem inItem, bool inOrientation);
        protected abstract TLoop GetBound(TItem inItem);
        protected abstract bool GetOrientation(TItem inItem);

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        /// <summary>
        /// The loop is set later through the binder callback, while the orientation is read at once
        /// from the next slot as a boolean.
        /// </summary>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetBound(inItem, b.Cast<TLoop>(v, s))); ioPos++;
            SetOrientation(inItem, inSyntaxList.Values[ioPos].GetBooleanValue()); ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var o in base.GetReferencedItems(inItem))
                yield return o;
            yield return GetBound(inItem);
        }

        /// <summary>
        /// Emits the loop reference and then the orientation flag, the slot order Read expects.
        /// </summary>
        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var o in base.Write(writer, inItem))
                yield return o;

            yield return writer.GetReferenceSyntax<TLoop>(GetBound(inItem));
            yield return writer.GetBooleanSyntax(GetOrientation(inItem));
        }
    }
}
