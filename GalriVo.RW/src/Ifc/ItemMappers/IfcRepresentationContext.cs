/*
 * Maps IFCREPRESENTATIONCONTEXT records to IfcRepresentationContext objects and back. After the
 * inherited attributes, the generic base mapper reads two string attributes, a context identifier
 * and a context type, each at the current position, advancing it by one for each. It writes them
 * back in the same order as optional strings. The internal mapper binds those accessors to the
 * item's two properties.
 */
#nullable enable

using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.Items;
using System.Collections.Generic;

namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// Представляет класс сопоставления элементов объекта <see cref="IfcRepresentationContext"/>.
    /// </summary>
    /// <seealso cref="IfcRepresentationContextBaseMapper{TIfcRepresentationContext}" />
    internal class IfcRepresentationContextMapper : IfcRepresentationContextBaseMapper<IfcRepresentationContext>
    {
        protected override void SetContextIdentifier(IfcRepresentationContext inItem, string? inContextIdentifier)
        {
            inItem.ContextIdentifier = inContextIdentifier;
        }

        protected override void SetContextType(IfcRepresentationContext inItem, string? inContextType)
        {
            inItem.ContextType = inContextType;
        }

        protected override string? GetContextIdentifier(IfcRepresentationContext inItem)
        {
            return inItem.ContextIdentifier;
        }

        protected override string? GetContextType(IfcRepresentationContext inItem)
        {
            return inItem.ContextType;
        }
    }

    /// <summary>
    /// Представляет базовый класс для сопоставления элементов объекта <see cref="IfcRepresentationContext"/>.
    /// </summary>
    /// <typeparam name="TItem">Тип элемента.</typeparam>
    /// <seealso cref="ItemMapper{TIfcRepresentationContext}" />
    public abstract class IfcRepresentationContextBaseMapper<TItem> : ItemMapper<TItem> where TItem : class, new()
    {
        /// <summary>
        /// Both fields are string?, and Write emits them through the optional-string form, so null
        /// is an accepted value for either.
        /// </summary>
        protected abstract void SetContextIdentifier(TItem inItem, string? inContextIdentifier);

        protected abstract void SetContextType(TItem inItem, string? inContextType);

        protected abstract string? GetContextIdentifier(TItem inItem);

        protected abstract string? GetContextType(TItem inItem);

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        /// <summary>
        /// Neither attribute refers to another record, so both values are taken directly from the
        /// syntax list, no binder callback is registered, and GetReferencedItems is not overridden
        /// here.
        /// </summary>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // Identifier comes before type; the position counter is the only link between
            // attribute and field, so this order must match Write.
            SetContextIdentifier(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;

            SetContextType(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var item in base.Write(writer, inItem))
                yield return item;

            // One syntax is yielded for each field even when its value is null, which keeps the
            // positional layout that Read relies on.
            yield return writer.GetOptionalStringSyntax(GetContextIdentifier(inItem));
            yield return writer.GetOptionalStringSyntax(GetContextType(inItem));
        }

        // IFCREPRESENTATIONCONTEXT
        private static readonly string[] syntaxes = new[]
        {
            "IFCREPRESENTATIONCONTEXT"
        };
    }
}
