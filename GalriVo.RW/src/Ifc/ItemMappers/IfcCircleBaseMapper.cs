/*
 * Maps circle items for the IFCCIRCLE syntax by extending the conic mapper with one trailing real
 * value, the radius, which subclasses store and fetch through SetRadius and GetRadius. Read and
 * Write both handle the base attributes first and the radius last, so the order is the same in
 * both directions.
 */
using System.Collections.Generic;

using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Ifc.ItemMappers
{
    public abstract class IfcCircleBaseMapper<TItem, TAxis2Placement> :
        IfcConicBaseMapper<TItem, TAxis2Placement>
        where TItem : class, new()
        where TAxis2Placement : class
    {
        protected abstract void SetRadius(
            TItem inItem,
            double inRadius);
        protected abstract double GetRadius(TItem inItem);

        public override string[] GetSyntaxes() => syntaxes;

        private static readonly string[] syntaxes = new[] { "IFCCIRCLE" };
        protected override string GetSyntax(TItem inItem) => syntaxes[0];

        protected override void Read(
            string inSyntax,
            IBinder inBinder,
            SyntaxList inSyntaxList,
            TItem inItem,
            ref int ioPos,
            bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            // Because the base read runs first, ioPos already points past the conic attributes
            // here; advancing it afterward leaves the shared cursor on whatever follows the
            // radius.
            this.SetRadius(inItem, inSyntaxList.Values[ioPos].GetRealValue());
            ioPos++;
        }

        protected override IEnumerable<Syntax> Write(
            IExpressWriter writer,
            TItem inItem)
        {
            foreach (var vSyntax in base.Write(writer, inItem))
                yield return vSyntax;
            yield return writer.GetRealSyntax(this.GetRadius(inItem));
        }
    }
}
