/*
 * Adds a position attribute, a reference typed as TAxis2Placement3D, after the attributes that
 * SurfaceMapper reads and writes. It declares no keyword of its own, so GetSyntaxes still returns
 * SURFACE unless a subclass overrides it. Read binds the position, GetReferencedItems adds it to
 * the base references, and Write emits it last as a reference syntax.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ElementarySurfaceMapper<TItem, TAxis2Placement3D> : SurfaceMapper<TItem>
        where TItem : class, new()
        where TAxis2Placement3D : class
    {
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetPosition(inItem, b.Cast<TAxis2Placement3D>(v, s)));
            // Advancing here consumes exactly the one position value, which leaves ioPos on the
            // first attribute a subclass reads.
            ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var att in base.GetReferencedItems(inItem))
                yield return att;
            yield return GetPosition(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var att in base.Write(writer, inItem))
                yield return att;
            yield return writer.GetReferenceSyntax<TAxis2Placement3D>(GetPosition(inItem));
        }

        protected abstract void SetPosition(TItem inItem, TAxis2Placement3D inPosition);
        protected abstract TAxis2Placement3D GetPosition(TItem inItem);
    }
}
