/*
 * Maps IFCCOLOURRGB entities. The colour-specification mapper handles the name, and this level
 * adds three real components. Read parses red, green and blue from consecutive slots and stores
 * them with one SetRGB call. Write emits the components in the same order after the inherited
 * syntax. IfcColourRgbMapper implements the accessors against the Red, Green and Blue properties.
 */
using System;
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers
{
    public abstract class IfcColourRgbBaseMapper<TItem> : IfcColourSpecificationBaseMapper<TItem>
        where TItem : class, new()
    {
        private static readonly string[] syntaxes = new string[] { "IFCCOLOURRGB" };

        /// <summary>
        /// Receives all three components together, and only after Read has parsed all of them.
        /// </summary>
        protected abstract void SetRGB(TItem inItem, Double inR, Double inG, Double inB);

        protected abstract Double GetR(TItem inItem);
        protected abstract Double GetG(TItem inItem);
        protected abstract Double GetB(TItem inItem);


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
            // Components are positional. For example, if ioPos is 1 after the name, red, green and
            // blue are read from slots 1, 2 and 3, and ioPos ends at 4.
            Double r = inSyntaxList.Values[ioPos].GetRealValue(); ioPos++;
            Double g = inSyntaxList.Values[ioPos].GetRealValue(); ioPos++;
            Double b = inSyntaxList.Values[ioPos].GetRealValue(); ioPos++;
            SetRGB(inItem, r, g, b);
        }

        /// <summary>
        /// The output order must match Read: the inherited attributes first, then red, green and
        /// blue, each written as a real.
        /// </summary>
        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (Syntax syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }
            yield return writer.GetRealSyntax(GetR(inItem));
            yield return writer.GetRealSyntax(GetG(inItem));
            yield return writer.GetRealSyntax(GetB(inItem));
        }
    }

    /// <summary>
    /// Concrete mapper for IfcColourRgb. The name accessors satisfy the colour-specification base,
    /// and the component accessors map to Red, Green and Blue.
    /// </summary>
    class IfcColourRgbMapper : IfcColourRgbBaseMapper<IfcColourRgb>
    {
        protected override void SetName(IfcColourRgb inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetRGB(IfcColourRgb inItem, double inR, double inG, double inB)
        {
            inItem.Red = inR;
            inItem.Green = inG;
            inItem.Blue = inB;
        }

        protected override string GetName(IfcColourRgb inItem)
        {
            return inItem.Name;
        }

        protected override double GetR(IfcColourRgb inItem)
        {
            return inItem.Red;
        }

        protected override double GetG(IfcColourRgb inItem)
        {
            return inItem.Green;
        }

        protected override double GetB(IfcColourRgb inItem)
        {
            return inItem.Blue;
        }
    }
}
