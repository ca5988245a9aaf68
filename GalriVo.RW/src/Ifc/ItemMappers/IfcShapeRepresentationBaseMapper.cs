/*
 * Maps IFC shape representations, which share the shape model's four-attribute layout of context,
 * identifier, type and items. IfcShapeRepresentationBaseMapper inherits reading, writing and
 * reference listing unchanged and only replaces the keyword with IFCSHAPEREPRESENTATION. The
 * generic IfcShapeRepresentationMapper forwards each accessor to the matching property of
 * IfcShapeRepresentation, and the internal mapper fixes the item type to IfcRepresentationItem.
 */
using System.Collections.Generic;

using GalriVo.Base.Extensions;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// Closed form for callers that do not supply an item type argument.
    /// </summary>
    internal class IfcShapeRepresentationMapper : IfcShapeRepresentationMapper<IfcRepresentationItem>{}

    public class IfcShapeRepresentationMapper<TIfcRepresentationItem> : IfcShapeRepresentationBaseMapper<IfcShapeRepresentation<IfcRepresentationContext, TIfcRepresentationItem>, IfcRepresentationContext, TIfcRepresentationItem> 
        where TIfcRepresentationItem : class
    {
        protected override void SetContextOfItems(IfcShapeRepresentation<IfcRepresentationContext, TIfcRepresentationItem> inItem, IfcRepresentationContext inContextOfItems)
        {
            inItem.ContextOfItems = inContextOfItems;
        }
        protected override void SetRepresentationIdentifier(IfcShapeRepresentation<IfcRepresentationContext, TIfcRepresentationItem> inItem, string inRepresentationIdentifier)
        {
            inItem.RepresentationIdentifier = inRepresentationIdentifier;
        }
        protected override void SetRepresentationType(IfcShapeRepresentation<IfcRepresentationContext, TIfcRepresentationItem> inItem, string inRepresentationType)
        {
            inItem.RepresentationType = inRepresentationType;
        }
        protected override void SetItems(IfcShapeRepresentation<IfcRepresentationContext, TIfcRepresentationItem> inItem, List<TIfcRepresentationItem> inRepresentationItems)
        {
            inItem.Items = inRepresentationItems;
        }
        /// <summary>
        /// Index write into the list that SetItems installed during the inherited Read.
        /// </summary>
        protected override void SetItem(IfcShapeRepresentation<IfcRepresentationContext, TIfcRepresentationItem> inItem, int inIndix, TIfcRepresentationItem inRepresentationItem)
        {
            inItem.Items[inIndix] = inRepresentationItem;
        }
        protected override IfcRepresentationContext GetContextOfItems(IfcShapeRepresentation<IfcRepresentationContext, TIfcRepresentationItem> inItem)
        {
            return inItem.ContextOfItems;
        }
        protected override string GetRepresentationIdentifier(IfcShapeRepresentation<IfcRepresentationContext, TIfcRepresentationItem> inItem)
        {
            return inItem.RepresentationIdentifier;
        }
        protected override string GetRepresentationType(IfcShapeRepresentation<IfcRepresentationContext, TIfcRepresentationItem> inItem)
        {
            return inItem.RepresentationType;
        }
        protected override List<TIfcRepresentationItem> GetItems(IfcShapeRepresentation<IfcRepresentationContext, TIfcRepresentationItem> inItem)
        {
            return inItem.Items;
        }
    }
    
    /// <summary>
    /// Both overrides report IFCSHAPEREPRESENTATION in place of the inherited IFCSHAPEMODEL, so
    /// reading and writing use the same keyword.
    /// </summary>
    public abstract class IfcShapeRepresentationBaseMapper<TItem, TIfcRepresentationContext, TIfcRepresentationItem> : IfcShapeModelBaseMapper<TItem, TIfcRepresentationContext, TIfcRepresentationItem> 
        where TItem : class, new()
        where TIfcRepresentationContext : class
        where TIfcRepresentationItem : class
    {
        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }
        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        /// <summary>
        /// Single-entry keyword array; GetSyntax returns entry 0.
        /// </summary>
        private static readonly string[] syntaxes = new string[] { "IFCSHAPEREPRESENTATION" };
    }
}
