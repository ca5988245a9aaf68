/*
 * Maps MANIFOLD_SOLID_BREP entities, which add one attribute, a reference to an outer closed
 * shell, after the attributes handled by GeometricRepresentationItemMapper. The abstract base
 * reads that reference through the binder, reports it as a referenced item and writes it back as a
 * reference. The generic concrete mapper stores it in ManifoldSolidBrep<TClosedShell>.Outer, and
 * the internal non-generic mapper fixes the shell type to ClosedShell.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ManifoldSolidBrepBaseMapper<TItem, TClosedShell> : GeometricRepresentationItemMapper<TItem>
        where TItem : class, new()
        where TClosedShell : class
    {
        private static readonly string[] syntaxes = {"MANIFOLD_SOLID_BREP"};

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
            // The outer shell arrives by way of the binder callback, which casts the resolved
            // value to TClosedShell before SetOuter runs.
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetOuter(inItem, b.Cast<TClosedShell>(v, s)));
            ioPos++;
        }
        
        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var e in base.GetReferencedItems(inItem))
                yield return e;
            yield return GetOuter(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var item in base.Write(writer, inItem))
                yield return item;
            // Written as a reference in the same slot Read consumes, directly after the base
            // attributes.
            yield return writer.GetReferenceSyntax(GetOuter(inItem));
        }

        protected abstract void SetOuter(TItem inItem, TClosedShell inOuter);

        protected abstract TClosedShell GetOuter(TItem inItem);
    }
    
    internal class ManifoldSolidBrepMapper : ManifoldSolidBrepMapper<ClosedShell>
    { }

    /// <summary>
    /// The name accessors override members declared further up the mapper hierarchy; Outer is the
    /// only attribute this layer adds.
    /// </summary>
    public class ManifoldSolidBrepMapper<TClosedShell> : ManifoldSolidBrepBaseMapper<ManifoldSolidBrep<TClosedShell>, TClosedShell>
        where TClosedShell : class
    {
        protected override void SetName(ManifoldSolidBrep<TClosedShell> inItem, string inName)
        {
            inItem.Name = inName;
        }
        
        protected override void SetOuter(ManifoldSolidBrep<TClosedShell> inItem, TClosedShell inOuter)
        {
            inItem.Outer = inOuter;
        }

        protected override string GetName(ManifoldSolidBrep<TClosedShell> inItem)
        {
            return inItem.Name;
        }

        protected override TClosedShell GetOuter(ManifoldSolidBrep<TClosedShell> inItem)
        {
            return inItem.Outer;
        }
    }
}
