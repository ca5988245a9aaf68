using System.Collections.Generic;
using GalriVo.Base.Extensions;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// An <see cref="ItemMapper{T}"/> for IFCPRODUCTREPRESENTATION.
    /// </summary>
    public abstract class IfcProductRepresentationBaseMapper<TItem, TIfcRepresentation> : ItemMapper<TItem> where TItem : class, new() where TIfcRepresentation : class
    {
        /// <summary>
        /// Sets the Name attribute.
        /// </summary>
        protected abstract void SetName(TItem inItem, string inName);

        /// <summary>
        /// Sets the Description attribute.
        /// </summary>
        protected abstract void SetDescription(TItem inItem, string inDescription);

        /// <summary>
        /// Sets all the Representations.
        /// </summary>
        protected abstract void SetRepresentations(TItem inItem, List<TIfcRepresentation> inRepresentations);

        /// <summary>
        /// Sets an item in the Representations collection.
        /// </summary>
        protected abstract void SetRepresentation(TItem inItem, int inIndix, TIfcRepresentation inRepresentation);

        /// <summary>
        /// Gets the Name attribute.
        /// </summary>
        protected abstract string GetName(TItem inItem);

        /// <summary>
        /// Gets the Description attribute.
        /// </summary>
        protected abstract string GetDescription(TItem inItem);

        /// <summary>
        /// Gets all the Representations.
        /// </summary>
        // ReSharper disable once ReturnTypeCanBeEnumerable.Global
        protected abstract List<TIfcRepresentation> GetRepresentations(TItem inItem);

        /// <summary>
        /// Reads the instance from syntax list.
        /// </summary>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            SetName(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ++ioPos;

            SetDescription(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ++ioPos;

            var representationsSyntaxList = inSyntaxList.Values[ioPos].GetValueList();
            ++ioPos;
            // The list is pre-sized and assigned before binding, so each indexed SetRepresentation
            // fills an existing slot regardless of resolution order.
            var representations = representationsSyntaxList.Values.Count.NewList<TIfcRepresentation>();
            SetRepresentations(inItem, representations);
            for (var i = 0; i < representationsSyntaxList.Values.Count; i++)
            {
                // Copies the loop index so that each deferred callback keeps its own slot and not
                // the final loop value.
                var index = i;
                inBinder.BindValue(representationsSyntaxList.Values[index], (b, v, s) => SetRepresentation(inItem, index, b.Cast<TIfcRepresentation>(v, s)));
            }

        }

        /// <summary>
        /// Gets a list of referenced items which should not be modified.
        /// </summary>
        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var referencedItem in base.GetReferencedItems(inItem))
            {
                yield return referencedItem;
            }

            // Yields every element of the list, including slots whose binding has not set a value.
            foreach (var representation in GetRepresentations(inItem))
            {
                yield return representation;
            }
        }

        /// <summary>
        /// Write the instance and gets syntax.
        /// </summary>
        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }

            yield return writer.GetOptionalStringSyntax(GetName(inItem));
            yield return writer.GetOptionalStringSyntax(GetDescription(inItem));
            yield return writer.GetReferenceListSyntax(GetRepresentations(inItem));
        }
    }
}
