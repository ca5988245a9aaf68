/*
 * Connects the project library mapper to the IfcProjectLibrary item, turning each abstract setter
 * and getter of the mapper chain into one property access on the item. The base mappers call the
 * setters while reading values and the getters while writing them. The class has no access
 * modifier, so it is internal to its assembly, unlike IfcProjectMapper.
 */
using System.Collections.Generic;
using GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// プロジェクトライブラリを扱うクラス
    /// </summary>
    class IfcProjectLibraryMapper : IfcProjectLibraryBaseMapper<IfcProjectLibrary, IfcOwnerHistory, IfcRepresentationContext, IfcUnitAssignment>
    {
        protected override void SetGlobalId(IfcProjectLibrary inItem, string inGlobalId) => inItem.GlobalId = inGlobalId;
        protected override void SetOwnerHistory(IfcProjectLibrary inItem, IfcOwnerHistory inOwnerHistory) => inItem.OwnerHistory = inOwnerHistory;
        protected override void SetName(IfcProjectLibrary inItem, string inName) => inItem.Name = inName;
        protected override void SetDescription(IfcProjectLibrary inItem, string inDescription) => inItem.Description = inDescription;
        protected override void SetObjectType(IfcProjectLibrary inItem, string inObjectType) => inItem.ObjectType = inObjectType;
        protected override void SetLongName(IfcProjectLibrary inItem, string inLongName) => inItem.LongName = inLongName;
        protected override void SetPhase(IfcProjectLibrary inItem, string inPhase) => inItem.Phase = inPhase;

        protected override void SetRepresentationContexts(IfcProjectLibrary inItem, List<IfcRepresentationContext> inRepresentationContexts)
            => inItem.RepresentationContexts = inRepresentationContexts;

        /// <summary>
        /// Assigns into an existing slot of RepresentationContexts, so SetRepresentationContexts
        /// must already have installed a list long enough for inIndix; a shorter list makes the
        /// indexer throw.
        /// </summary>
        protected override void SetRepresentationContext(IfcProjectLibrary inItem, int inIndix, IfcRepresentationContext inRepresentationContext)
            => inItem.RepresentationContexts[inIndix] = inRepresentationContext;

        /// <summary>
        /// The unit assignment is a single reference rather than a list, so it has one setter and
        /// no indexed form.
        /// </summary>
        protected override void SetUnitsInContext(IfcProjectLibrary inItem, IfcUnitAssignment inUnitsInContext) => inItem.UnitsInContext = inUnitsInContext;

        /// <summary>
        /// The getters mirror the setters one to one, returning each property as the item holds it.
        /// </summary>
        protected override string GetGlobalId(IfcProjectLibrary inItem) => inItem.GlobalId;
        protected override IfcOwnerHistory GetOwnerHistory(IfcProjectLibrary inItem) => inItem.OwnerHistory;
        protected override string GetName(IfcProjectLibrary inItem) => inItem.Name;
        protected override string GetDescription(IfcProjectLibrary inItem) => inItem.Description;
        protected override string GetObjectType(IfcProjectLibrary inItem) => inItem.ObjectType;
        protected override string GetLongName(IfcProjectLibrary inItem) => inItem.LongName;
        protected override string GetPhase(IfcProjectLibrary inItem) => inItem.Phase;

        protected override List<IfcRepresentationContext> GetRepresentationContexts(IfcProjectLibrary inItem)
            => inItem.RepresentationContexts;

        protected override IfcUnitAssignment GetUnitsInContext(IfcProjectLibrary inItem) => inItem.UnitsInContext;
    }
}
