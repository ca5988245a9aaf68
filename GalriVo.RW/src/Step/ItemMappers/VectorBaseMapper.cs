/*
 * Maps VECTOR records as two attributes after those of RepresentationItemMapper: a reference to a
 * direction and a real length. Read binds the direction and then reads the length, Write emits
 * them in the same order, and GetReferencedItems adds the direction to the base references.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class VectorBaseMapper<TItem, TDirection> : RepresentationItemMapper<TItem>
      where TItem : class, new()
      where TDirection : class

    {
        private static readonly string[] syntaxes = { "VECTOR" };

        public override string[] GetSyntaxes()
            => syntaxes;

        protected override string GetSyntax(TItem inItem)
            => syntaxes[0];

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            // The direction is set through a binder callback that casts the bound value to
            // TDirection, while the length is assigned directly.
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetDirection(inItem, b.Cast<TDirection>(v, s)));
            ioPos++;
            // Example: with the direction at p, ioPos is p + 1 after the increment, so the length
            // comes from p + 1 and ioPos ends at p + 2.
            SetLength(inItem, inSyntaxList.Values[ioPos++].GetRealValue());
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var att in base.GetReferencedItems(inItem))
                yield return att;
            yield return GetDirection(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var att in base.Write(writer, inItem))
                yield return att;
            yield return writer.GetReferenceSyntax<TDirection>(GetDirection(inItem));
            yield return writer.GetRealSyntax(GetLength(inItem));
        }

        protected abstract void SetDirection(TItem inItem, TDirection inDirection);
        protected abstract void SetLength(TItem inItem, double inLength);

        protected abstract TDirection GetDirection(TItem inItem);
        protected abstract double GetLength(TItem inItem);
    }
}
