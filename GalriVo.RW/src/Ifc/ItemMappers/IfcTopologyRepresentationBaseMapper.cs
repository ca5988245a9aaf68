/*
 * Maps IFC topology representations using the shape model's layout of context reference,
 * identifier, type and item list. IfcTopologyRepresentationBaseMapper inherits all reading,
 * writing and reference listing and only supplies the IFCTOPOLOGYREPRESENTATION keyword. The
 * generic IfcTopologyRepresentationMapper forwards each accessor to the matching property of
 * IfcTopologyRepresentation, with IfcRepresentationContext as the context type.
 */
using System.Collections.Generic;

using GalriVo.Base.Extensions;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// The item type stays generic here, so callers must supply TIfcRepresentationItem.
    /// </summary>
    public class IfcTopologyRepresentationMapper<TIfcRepresentationItem> : IfcTopologyRepresentationBaseMapper<IfcTopologyRepresentation<IfcRepresentationContext, TIfcRepresentationItem>, IfcRepresentationContext, TIfcRepresentationItem> 
        where TIfcRepresentationItem : class
    {
        protected override void SetContextOfItems(IfcTopologyRepresentation<IfcRepresentationContext, TIfcRepresentationItem> inItem, IfcRepresentationContext inContextOfItems)
        {
            inItem.ContextOfItems = inContextOfItems;
        }
        protected override void SetRepresentationIdentifier(IfcTopologyRepresentation<IfcRepresentationContext, TIfcRepresentationItem> inItem, string inRepresentationIdentifier)
        {
            inItem.RepresentationIdentifier = inRepresentationIdentifier;
        }
        protected override void SetRepresentationType(IfcTopologyRepresentation<IfcRepresentationContext, TIfcRepresentationItem> inItem, string inRepresentationType)
        {
            inItem.RepresentationType = inRepresentationType;
        }
        protected override void SetItems(IfcTopologyRepresentation<IfcRepresentationContext, TIfcRepresentationItem> inItem, List<TIfcRepresentationItem> inRepresentationItems)
        {
            inItem.Items = inRepresentationItems;
        }
        /// <summary>
        /// Writes by index into the list SetItems installed; the binder callbacks registered in the
        /// inherited Read call it once per list element.
        /// </summary>
        protected override void SetItem(IfcTopologyRepresentation<IfcRepresentationContext, TIfcRepresentationItem> inItem, int inIndix, TIfcRepresentationItem inRepresentationItem)
        {
            inItem.Items[inIndix] = inRepresentationItem;
        }
        protected override IfcRepresentationContext GetContextOfItems(IfcTopologyRepresentation<IfcRepresentationContext, TIfcRepresentationItem> inItem)
        {
            return inItem.ContextOfItems;
        }
        protected override string GetRepresentationIdentifier(IfcTopologyRepresentation<IfcRepresentationContext, TIfcRepresentationItem> inItem)
        {
            return inItem.RepresentationIdentifier;
        }
        protected override string GetRepresentationType(IfcTopologyRepresentation<IfcRepresentationContext, TIfcRepresentationItem> inItem)
        {
            return inItem.RepresentationType;
        }
        protected override List<TIfcRepresentationItem> GetItems(IfcTopologyRepresentation<IfcRepresentationContext, TIfcRepresentationItem> inItem)
        {
            return inItem.Items;
        }
    }

    public abstract class IfcTopologyRepresentationBaseMapper<TItem, TIfcRepresentationContext, TIfcRepresentationItem> : IfcShapeModelBaseMapper<TItem, TIfcRepresentationContext, TIfcRepresentationItem> 
        where TItem : class, new()
        where TIfcRepresentationContext : class
        where TIfcRepresentationItem : class
    {
        /// <summary>
        /// Both overrides report the topology keyword in place of the inherited IFCSHAPEMODEL,
        /// keeping reading and writing on the same name.
        /// </summary>
        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }
        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        private static readonly string[] syntaxes = new string[] { "IFCTOPOLOGYREPRESENTATION" };
    }
}
