/*
 * Extends a sub-item mapping with one extra attribute, a reference to the parameter unit, which is
 * read and written after the base attributes. The item is registered under
 * GEOMETRIC_REPRESENTATION_CONTEXT_WITH_PARAMETER, while GetMainSyntax reports
 * REPRESENTATION_CONTEXT for any item. Subclasses supply the pair of unit accessors that Read,
 * GetReferencedItems and Write all share.
 */
using System.Collections.Generic;
using System.Linq;

using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class GeometricRepresentationContextWithParameterBaseMapper<TItem, TMainItem, TUnit>
        : SubItemMapper<TItem, TMainItem>
        where TItem : class, new()
        where TMainItem : class
        where TUnit : class
    {
        private static readonly string[] syntaxes = new[] { "GEOMETRIC_REPRESENTATION_CONTEXT_WITH_PARAMETER" };

        protected abstract void SetParameterUnit(TItem inItem, TUnit inParameterUnit);

        protected abstract TUnit GetParameterUnit(TItem inItem);

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        /// <summary>
        /// The argument is ignored, so the same main keyword comes back for every item.
        /// </summary>
        public override string GetMainSyntax(object inItem)
        {
            return "REPRESENTATION_CONTEXT";
        }

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            // The base runs first and advances ioPos past its own attributes, so the unit is taken
            // from the next value.
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // The reference is resolved through the binder, whose callback casts the bound value
            // to TUnit before storing it.
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) =>
            {
                SetParameterUnit(inItem, b.Cast<TUnit>(v, s));
            });

            ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var eBaseItem in base.GetReferencedItems(inItem))
                yield return eBaseItem;

            yield return GetParameterUnit(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var eBaseSyntax in base.Write(writer, inItem))
                yield return eBaseSyntax;

            // Uses the optional-reference form for the unit.
            yield return writer.GetOptionalReferenceSyntax<TUnit>(GetParameterUnit(inItem));
        }
    }
}
