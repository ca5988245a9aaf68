/*
 * Reads and writes VERTEX_LOOP records, whose only added attribute is a single vertex reference
 * that follows the loop-level attributes of the base. Read binds that reference through the
 * binder, Write emits it as a reference syntax, and GetReferencedItems yields the vertex after the
 * base items.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class VertexLoopBaseMapper<TItem, TVertex> : LoopMapper<TItem>
        where TItem : class, new()
        where TVertex : class
    {
        private static readonly string[] syntaxes = { "VERTEX_LOOP" };

        protected abstract void SetLoopVertex(TItem inItem, TVertex inLoopVertex);
        protected abstract TVertex GetLoopVertex(TItem inItem);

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
            // The vertex is set in the binder's callback rather than at once, but ioPos moves past
            // the slot immediately.
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetLoopVertex(inItem, b.Cast<TVertex>(v, s))); ioPos++;
        }

        /// <summary>
        /// The vertex is yielded even when it is null.
        /// </summary>
        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var o in base.GetReferencedItems(inItem))
                yield return o;
            yield return GetLoopVertex(inItem);
        }

        /// <summary>
        /// The single reference follows whatever the base writes, in the slot Read consumes.
        /// </summary>
        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var o in base.Write(writer, inItem))
                yield return o;

            yield return writer.GetReferenceSyntax<TVertex>(GetLoopVertex(inItem));
        }
    }
}
