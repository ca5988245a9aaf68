/*
 * Reads and writes COLOUR_RGB items as three real numbers that follow the attributes handled by
 * the ColourSpecificationMapper base. Derived mappers supply the four abstract accessors, which
 * move the numbers in and out of the item type. Read and Write must keep the same red, green, blue
 * order, or a written item would read back with its channels swapped.
 */
using System.Collections.Generic;
using GalriVo.RW.Step.Items;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ColourRgbBaseMapper<TItem> : ColourSpecificationMapper<TItem>
        where TItem : class, new()
    {
        static readonly string[] syntaxes = new [] { "COLOUR_RGB" };

        protected abstract void SetRGB(TItem inItem, double inR, double inG, double inB);
        protected abstract double GetR(TItem inItem);
        protected abstract double GetG(TItem inItem);
        protected abstract double GetB(TItem inItem);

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

            // The base consumes its values first. If it leaves ioPos at p, red comes from p, green
            // from p+1 and blue from p+2, and ioPos ends at p+3.
            var r = inSyntaxList.Values[ioPos].GetRealValue(); ioPos++;
            var g = inSyntaxList.Values[ioPos].GetRealValue(); ioPos++;
            var b = inSyntaxList.Values[ioPos].GetRealValue(); ioPos++;
            SetRGB(inItem, r, g, b);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
                yield return syntax;

            // These are emitted after the base syntaxes, in the same order that Read consumes
            // them.
            yield return writer.GetRealSyntax(GetR(inItem));
            yield return writer.GetRealSyntax(GetG(inItem));
            yield return writer.GetRealSyntax(GetB(inItem));
        }
    }
}
