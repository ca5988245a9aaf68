/*
 * Connects the project mapper to the IfcProject item, each override turning one abstract accessor
 * into a read or write of the matching property. It has the same accessors as
 * IfcProjectLibraryMapper; the item type, the keyword from its base and the access level differ.
 * Being public, it can be created from outside its assembly.
 */
using System.Collections.Generic;
using GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// プロジェクトを表すクラス
    /// </summary>
    public class IfcProjectMapper : IfcProjectBaseMapper<IfcProject, IfcOwnerHistory, IfcRepresentationContext, IfcUnitAssignment>
    {
        protected override void SetGlobalId(IfcProject inItem, string inGlobalId) => inItem.GlobalId = inGlobalId;
        protected override void SetOwnerHistory(IfcProject inItem, IfcOwnerHistory inOwnerHistory) => inItem.OwnerHistory = inOwnerHistory;
        protected override void SetName(IfcProject inItem, string inName) => inItem.Name = inName;
        protected override void SetDescription(IfcProject inItem, string inDescription) => inItem.Description = inDescription;
        protected override void SetObjectType(IfcProject inItem, string inObjectType) => inItem.ObjectType = inObjectType;
        protected override void SetLongName(IfcProject inItem, string inLongName) => inItem.LongName = inLongName;
        protected override void SetPhase(IfcProject inItem, string inPhase) => inItem.Phase = inPhase;

        protected override void SetRepresentationContexts(IfcProject inItem, List<IfcRepresentationContext> inRepresentationContexts)
            => inItem.RepresentationContexts = inRepresentationContexts;

        /// <summary>
        /// Assigns into an existing slot, so SetRepresentationContexts must run first with a list
        /// of at least inIndix + 1 entries; for example, index 2 needs three entries or the indexer
        /// throws.
        /// </summary>
        protected override void SetRepresentationContext(IfcProject inItem, int inIndix, IfcRepresentationContext inRepresentationContext)
            => inItem.RepresentationContexts[inIndix] = inRepresentationContext;

        /// <summary>
        /// Units in context are one reference, not a list, so a single setter covers them.
        /// </summary>
        protected override void SetUnitsInContext(IfcProject inItem, IfcUnitAssignment inUnitsInContext) => inItem.UnitsInContext = inUnitsInContext;

        /// <summary>
        /// Each getter returns the property exactly as stored, pairing with the setter of the same
        /// attribute above.
        /// </summary>
        protected override string GetGlobalId(IfcProject inItem) => inItem.GlobalId;
        protected override IfcOwnerHistory GetOwnerHistory(IfcProject inItem) => inItem.OwnerHistory;
        protected override string GetName(IfcProject inItem) => inItem.Name;
        protected override string GetDescription(IfcProject inItem) => inItem.Description;
        protected override string GetObjectType(IfcProject inItem) => inItem.ObjectType;
        protected override string GetLongName(IfcProject inItem) => inItem.LongName;
        protected override string GetPhase(IfcProject inItem) => inItem.Phase;

        protected override List<IfcRepresentationContext> GetRepresentationContexts(IfcProject inItem)
            => inItem.RepresentationContexts;

        protected override IfcUnitAssignment GetUnitsInContext(IfcProject inItem) => inItem.UnitsInContext;
    }
}
