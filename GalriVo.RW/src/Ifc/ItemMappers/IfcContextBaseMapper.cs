/*
 * Maps a context entity between Express syntax and a typed item by adding five attributes after
 * the object-definition ones: object type, long name, phase, a list of representation contexts and
 * a unit assignment. Read, GetReferencedItems and Write each run their base version first, so the
 * inherited attributes come before these in both the shared position counter and the output
 * stream. Subclasses supply the storage through the abstract getters and setters, while this class
 * fixes the order and syntax form of each attribute.
 */
namespace GalriVo.RW.Ifc.ItemMappers
{
    using System.Collections.Generic;
    using Base.Extensions;
    using Express;
    using Express.Syntaxes;

    public abstract class IfcContextBaseMapper<TItem, TIfcOwnerHistory, TIfcRepresentationContext, TIfcUnitAssignment> : IfcObjectDefinitionBaseMapper<TItem, TIfcOwnerHistory> where TItem : class, new() where TIfcOwnerHistory : class where TIfcRepresentationContext : class where TIfcUnitAssignment : class
    {
        protected abstract void SetObjectType(TItem inItem, string inObjectType);

        protected abstract void SetLongName(TItem inItem, string inLongName);

        protected abstract void SetPhase(TItem inItem, string inPhase);

        protected abstract void SetRepresentationContexts(TItem inItem, List<TIfcRepresentationContext> inRepresentationContexts);

        protected abstract void SetRepresentationContext(TItem inItem, int inIndix, TIfcRepresentationContext inRepresentationContext);

        protected abstract void SetUnitsInContext(TItem inItem, TIfcUnitAssignment inUnitsInContext);

        protected abstract string GetObjectType(TItem inItem);

        protected abstract string GetLongName(TItem inItem);

        protected abstract string GetPhase(TItem inItem);

        protected abstract List<TIfcRepresentationContext> GetRepresentationContexts(TItem inItem);

        protected abstract TIfcUnitAssignment GetUnitsInContext(TItem inItem);

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            // The base mapper consumes the inherited attributes and leaves ioPos on the first
            // attribute this class owns; each step below reads at ioPos and then advances it by
            // one.
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            SetObjectType(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ++ioPos;

            SetLongName(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ++ioPos;

            SetPhase(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ++ioPos;

            var representationContextsSyntaxList = inSyntaxList.Values[ioPos].GetValueList();
            ++ioPos;
            // The list is attached to the item before any binding so each callback can fill its
            // own slot; with zero contexts it stays empty and no binding is requested.
            var representationContexts = representationContextsSyntaxList.Values.Count.NewList<TIfcRepresentationContext>();
            SetRepresentationContexts(inItem, representationContexts);
            for (int i = 0; i < representationContextsSyntaxList.Values.Count; i++)
            {
                // A for-loop variable is shared across iterations, so each lambda captures its own
                // copy; with three contexts the callbacks fill slots 0, 1 and 2 instead of all
                // seeing the final value 3.
                int indix = i;
                inBinder.BindValue(representationContextsSyntaxList.Values[indix], (b, v, s) => SetRepresentationContext(inItem, indix, b.Cast<TIfcRepresentationContext>(v, s)));
            }

            // The unit assignment is a single reference, resolved through the binder callback in
            // the same way as each list element.
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetUnitsInContext(inItem, b.Cast<TIfcUnitAssignment>(v, s)));
            ++ioPos;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var referencedItem in base.GetReferencedItems(inItem))
            {
                yield return referencedItem;
            }

            foreach (var representationContext in GetRepresentationContexts(inItem))
            {
                yield return representationContext;
            }

            // The order mirrors Read: inherited references, then each representation context, then
            // the unit assignment.
            yield return GetUnitsInContext(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }

            // Object type, long name and phase are written as optional strings. The write order
            // must match the order Read consumes.
            yield return writer.GetOptionalStringSyntax(GetObjectType(inItem));
            yield return writer.GetOptionalStringSyntax(GetLongName(inItem));
            yield return writer.GetOptionalStringSyntax(GetPhase(inItem));
            yield return writer.GetReferenceListSyntax(GetRepresentationContexts(inItem));
            yield return writer.GetReferenceSyntax(GetUnitsInContext(inItem));
        }
    }
}
