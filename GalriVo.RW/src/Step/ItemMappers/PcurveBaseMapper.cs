/*
 * Maps a parameter-space curve as two references that follow the inherited curve fields: the basis
 * surface, then a definitional representation that gives the curve. Read binds each reference in
 * that order and advances the position once per attribute. GetReferencedItems and Write defer to
 * the base first and then emit the same two values in the same order, so reading and writing stay
 * aligned.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    using System.Collections.Generic;
    using GalriVo.RW.Express;
    using GalriVo.RW.Express.Syntaxes;
    using GalriVo.RW.Step.Items;

    public abstract class PcurveBaseMapper<TItem, TSurface, TDefinitionalRepresentation> : CurveMapper<TItem>
        where TItem : class, new()
        where TSurface : class
        where TDefinitionalRepresentation : class
    {
        private static readonly string[] syntaxes = new[] { "PCURVE" };

        protected abstract void SetBasisSurface(TItem inItem, TSurface inBasisSurface);
        
        protected abstract void SetReferenceToCurve(TItem inItem, TDefinitionalRepresentation inReferenceToCurve);
        
        protected abstract TSurface GetBasisSurface(TItem inItem);
        
        protected abstract TDefinitionalRepresentation GetReferenceToCurve(TItem inItem);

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

            // Both attributes are references, so neither is decoded here; the binder hands each
            // callback a value, and the cast to the expected type happens inside the callback.
            inBinder.BindValue(inSyntaxList.Values[ioPos],
                (b, v, s) =>
                {
                    this.SetBasisSurface(inItem, b.Cast<TSurface>(v, s)); 
                });
            // The position moves on at once. With the base ending at 2, the surface is read at 2,
            // the representation at 3, and ioPos ends at 4.
            ioPos++;
            
            inBinder.BindValue(inSyntaxList.Values[ioPos],
                (b, v, s) =>
                {
                    this.SetReferenceToCurve(inItem, b.Cast<TDefinitionalRepresentation>(v, s)); 
                });
            ioPos++;
        }
        
        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var referencedItem in base.GetReferencedItems(inItem))
            {
                yield return referencedItem;
            }

            // Reported in the same order they are written below, surface first.
            yield return GetBasisSurface(inItem);
            yield return GetReferenceToCurve(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }

            yield return writer.GetReferenceSyntax<TSurface>(GetBasisSurface(inItem));
            yield return writer.GetReferenceSyntax<TDefinitionalRepresentation>(GetReferenceToCurve(inItem));
        }
    }
}
