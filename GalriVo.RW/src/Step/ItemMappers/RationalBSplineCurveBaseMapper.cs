/*
 * Reads and writes the rational part of a B-spline curve as a sub-item of a main B_SPLINE_CURVE
 * record, holding just a list of real weights. Read lets the SubItemMapper base go first, then
 * either skips or reads the weights list at ioPos. Write yields the base syntaxes and then those
 * of WriteSyntax, which emits the weights.
 */
using System.Collections.Generic;

using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class RationalBSplineCurveBaseMapper<TItem, TMainItem>
        : SubItemMapper<TItem, TMainItem>
        where TItem : class, new()
        where TMainItem : class
    {
        private static readonly string[] syntaxes = { "RATIONAL_B_SPLINE_CURVE" };
        protected abstract void SetWeightsData(TItem inItem, List<double> inWeightsData);

        protected abstract List<double> GetWeightsData(TItem inItem);

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        /// <summary>
        /// Answers B_SPLINE_CURVE for any item; inItem is not inspected.
        /// </summary>
        public override string GetMainSyntax(object inItem)
        {
            return "B_SPLINE_CURVE";
        }

        protected override void Read(
            string inSyntax,
            IBinder inBinder,
            SyntaxList inSyntaxList,
            TItem inItem,
            ref int ioPos,
            bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // With inOnlySyntaxData set, weights are read only when the name is exactly
            // RATIONAL_B_SPLINE_CURVE by an ordinal, case-sensitive match; for B_SPLINE_CURVE the
            // method returns and ioPos stays where the base left it.
            if (inOnlySyntaxData && !string.Equals(inSyntax, syntaxes[0], System.StringComparison.Ordinal))
            {
                return;
            }

            ReadSyntax(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos);
        }

        private void ReadSyntax(
            string inSyntax,
            IBinder inBinder,
            SyntaxList inSyntaxList,
            TItem inItem,
            ref int ioPos)
        {
            List<double> weightsData = inSyntaxList.Values[ioPos].GetRealList();
            // The weights are one list value, so ioPos grows by one however many weights it holds.
            ioPos++;

            SetWeightsData(inItem, weightsData);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (Syntax syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }

            foreach (Syntax syntax in WriteSyntax(writer, inItem))
            {
                yield return syntax;
            }
        }

        protected override IEnumerable<Syntax> WriteSyntax(IExpressWriter writer, TItem inItem)
        {
            yield return writer.GetRealListSyntax(GetWeightsData(inItem));
        }
    }
}
