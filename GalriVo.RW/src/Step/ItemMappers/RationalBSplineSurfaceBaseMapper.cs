/*
 * Reads and writes the weights part of a rational B-spline surface, a grid of real numbers carried
 * as one value in the entity's syntax list. Reading runs the SubItemMapper base step first and
 * then consumes one value at the shared position ioPos. Writing yields the base syntaxes first and
 * then the weights, so reading and writing follow the same order. Subclasses only supply how the
 * weights are stored on the item.
 */
using System;
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    /// <summary>
    /// RationalBSplineSurface mapper base class.
    /// </summary>
    /// <typeparam name="TItem">SubItem type.</typeparam>
    /// <typeparam name="TMainItem">Main item type.</typeparam>
    public abstract class RationalBSplineSurfaceBaseMapper<TItem, TMainItem> : SubItemMapper<TItem, TMainItem>
        where TItem : class, new() where  TMainItem : class 
    {
        /// <summary>
        /// Holds the one syntax this mapper handles. GetSyntax reports entry 0 whatever item it is
        /// given.
        /// </summary>
        private static readonly String[] syntaxes = { "RATIONAL_B_SPLINE_SURFACE" };

        public override String[] GetSyntaxes()
        {
            return RationalBSplineSurfaceBaseMapper<TItem, TMainItem>.syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return RationalBSplineSurfaceBaseMapper<TItem, TMainItem>.syntaxes[0];
        }

        /// <summary>
        /// The sub item reports B_SPLINE_SURFACE as its main syntax, regardless of the item passed
        /// in.
        /// </summary>
        public override String GetMainSyntax(object inItem)
        {
            return "B_SPLINE_SURFACE";
        }

        protected override void Read(String inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref Int32 ioPos, Boolean inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            // When only syntax data is wanted and the current record belongs to another syntax,
            // the weights are skipped and ioPos stays where the base step left it.
            if (inOnlySyntaxData && !String.Equals(inSyntax, RationalBSplineSurfaceBaseMapper<TItem, TMainItem>.syntaxes[0], StringComparison.Ordinal))
            {
                return;
            }

            this.ReadSyntax(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos);
        }

        private void ReadSyntax(String inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref Int32 ioPos)
        {
            // Reads exactly one value as a list of real lists and moves ioPos past it. For
            // example, entering at position 4 reads Values[4] and leaves ioPos at 5 for the next
            // reader.
            List<List<Double>> _weightsData = inSyntaxList.Values[ioPos].GetRealListList();
            ioPos++;
            SetWeightsData(inItem, _weightsData);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (Syntax _writtenSyntax in base.Write(writer, inItem))
            {
                yield return _writtenSyntax;
            }

            foreach (Syntax _writtenSyntax in WriteSyntax(writer, inItem))
            {
                yield return _writtenSyntax;
            }
        }

        /// <summary>
        /// Yields a single syntax, which matches the single value that ReadSyntax consumes.
        /// </summary>
        protected override IEnumerable<Syntax> WriteSyntax(IExpressWriter writer, TItem inItem)
        {
            yield return writer.GetRealListListSyntax(GetWeightsData(inItem));
        }

        /// <summary>
        /// Sets the weights data.
        /// </summary>
        /// <param name="inItem">The item.</param>
        /// <param name="inWeightsData">The weights data.</param>
        protected abstract void SetWeightsData(TItem inItem, List<List<Double>> inWeightsData);


        /// <summary>
        /// Gets the weights data.
        /// </summary>
        /// <param name="inItem">The item.</param>
        /// <returns>The weights data.</returns>
        protected abstract List<List<Double>> GetWeightsData(TItem inItem);
    }
}
