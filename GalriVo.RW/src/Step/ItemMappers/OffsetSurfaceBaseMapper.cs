/*
 * Maps an offset surface as three attributes that follow the inherited surface fields: a reference
 * to the basis surface, a real distance and a boolean self-intersect flag. Read and Write each
 * defer to the base first and then handle these in that same order, so the read position and the
 * written syntax stay aligned. Changing the order in one of them means changing it in the other.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    using System.Collections.Generic;
    using GalriVo.RW.Express;
    using GalriVo.RW.Express.Syntaxes;
    using GalriVo.RW.Step.Items;

    public abstract class OffsetSurfaceBaseMapper<TItem, TSurface> : SurfaceMapper<TItem>
        where TItem : class, new()
        where TSurface : class
    {
        private static readonly string[] syntaxes = new[] { "OFFSET_SURFACE" };

        protected abstract void SetBasisSurface(TItem inItem, TSurface inBasisSurface);
        
        protected abstract void SetDistance(TItem inItem, double inDistance);
        
        protected abstract void SetSelfIntersect(TItem inItem, bool inSelfIntersect);
        
        protected abstract TSurface GetBasisSurface(TItem inItem);
        
        protected abstract double GetDistance(TItem inItem);
        
        protected abstract bool GetSelfIntersect(TItem inItem);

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

            // The basis surface is a reference that goes through the binder, whose callback casts
            // the value it is given; ioPos moves on whether or not that callback has run yet.
            inBinder.BindValue(inSyntaxList.Values[ioPos],
                (b, v, s) =>
                {
                    this.SetBasisSurface(inItem, b.Cast<TSurface>(v, s)); 
                });
            ioPos++;
            
            // For example, if the base leaves ioPos at 2, the basis surface is read from 2, the
            // distance from 3 and the flag from 4, and ioPos ends at 5.
            this.SetDistance(inItem, inSyntaxList.Values[ioPos].GetRealValue());
            ioPos++;
            
            this.SetSelfIntersect(inItem, inSyntaxList.Values[ioPos].GetBooleanValue());
            ioPos++;
        }
        
        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var referencedItem in base.GetReferencedItems(inItem))
            {
                yield return referencedItem;
            }

            yield return GetBasisSurface(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }

            yield return writer.GetReferenceSyntax<TSurface>(GetBasisSurface(inItem));
            yield return writer.GetRealSyntax(GetDistance(inItem));
            // Unlike the nullable flag of the composite curves, this flag is a plain bool, so a
            // written offset surface carries either true or false.
            yield return writer.GetBooleanSyntax(GetSelfIntersect(inItem));
        }
    }
}
