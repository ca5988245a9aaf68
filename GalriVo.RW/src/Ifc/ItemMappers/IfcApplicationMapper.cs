/*
 * Binds the application mapper to the concrete IfcApplication and IfcOrganization item types by
 * forwarding each getter and setter to the matching property. All parsing, binding and writing
 * stay in the base mapper.
 */
using GalriVo.RW.Express;
using Items = GalriVo.RW.Ifc.Items;
using SyntaxExt = GalriVo.RW.Express.Syntaxes.SyntaxExtensions;

namespace GalriVo.RW.Ifc.ItemMappers
{
    internal class IfcApplicationMapper
        : IfcApplicationBaseMapper<Items.IfcApplication, Items.IfcOrganization>
    {
        /// <summary>
        /// Each setter stores exactly the value it is given, with no check or conversion, so the
        /// item's properties hold what the base Read extracted or the binder resolved.
        /// </summary>
        protected override void SetApplicationDeveloper (Items.IfcApplication inItem, Items.IfcOrganization inApplicationDeveloper) => inItem.ApplicationDeveloper = inApplicationDeveloper;
        protected override void SetVersion (Items.IfcApplication              inItem, string inVersion)                              => inItem.Version = inVersion;
        protected override void SetApplicationFullName (Items.IfcApplication  inItem, string inApplicationFullName)                  => inItem.ApplicationFullName = inApplicationFullName;
        protected override void SetApplicationIdentifier (Items.IfcApplication inItem, string inApplicationIdentifier)               => inItem.ApplicationIdentifier = inApplicationIdentifier;

        /// <summary>
        /// Getters return the stored properties unchanged. The base Write and GetReferencedItems
        /// read the item only through them.
        /// </summary>
        protected override Items.IfcOrganization GetApplicationDeveloper (Items.IfcApplication inItem) => inItem.ApplicationDeveloper;
        protected override string                GetVersion (Items.IfcApplication inItem) => inItem.Version;
        protected override string                GetApplicationFullName (Items.IfcApplication inItem) => inItem.ApplicationFullName;
        protected override string                GetApplicationIdentifier (Items.IfcApplication inItem) => inItem.ApplicationIdentifier;
    }
}
