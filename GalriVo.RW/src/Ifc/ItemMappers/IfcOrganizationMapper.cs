/*
 * Connects the organization mapper to IfcOrganization, IfcActorRole and IfcAddress by forwarding
 * each accessor to the matching property. All parsing, binding and writing stay in the base class.
 */
using System.Collections.Generic;
using GalriVo.Base.Extensions;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using Items = GalriVo.RW.Ifc.Items;
using SyntaxExt = GalriVo.RW.Express.Syntaxes.SyntaxExtensions;

namespace GalriVo.RW.Ifc.ItemMappers
{
    internal class IfcOrganizationMapper : IfcOrganizationBaseMapper<Items.IfcOrganization, Items.IfcActorRole, Items.IfcAddress>
    {
        protected override void SetIdentification (Items.IfcOrganization inItem, string inIdentification)       => inItem.Identification = inIdentification;
        protected override void SetName (Items.IfcOrganization            inItem, string inName)                => inItem.Name = inName;
        protected override void SetDescription (Items.IfcOrganization     inItem, string inDescription)         => inItem.Description = inDescription;
        /// <summary>
        /// SetRoles and SetAddresses replace the whole list, possibly with null. SetRole and
        /// SetAddress then write into it by index, so they need a list already set with a slot at
        /// inIndix.
        /// </summary>
        protected override void SetRoles (Items.IfcOrganization           inItem, List   <Items.IfcActorRole> inRoles) => inItem.Roles = inRoles;
        protected override void SetRole (Items.IfcOrganization            inItem, int    inIndix, Items.IfcActorRole inRole) => inItem.Roles[inIndix] = inRole;
        protected override void SetAddresses (Items.IfcOrganization               inItem, List <Items.IfcAddress> inAddresses) => inItem.Addresses = inAddresses;
        protected override void SetAddress (Items.IfcOrganization                 inItem, int inIndix, Items.IfcAddress inAddress) => inItem.Addresses[inIndix] = inAddress;

        protected override string GetIdentification (Items.IfcOrganization      inItem) => inItem.Identification;
        protected override string GetName (Items.IfcOrganization                inItem) => inItem.Name;
        protected override string GetDescription (Items.IfcOrganization         inItem) => inItem.Description;
        /// <summary>
        /// Getters hand back the stored lists themselves, null included, so any caller must check
        /// for null before iterating, as the base GetReferencedItems does.
        /// </summary>
        protected override List <Items.IfcActorRole> GetRoles (Items.IfcOrganization inItem) => inItem.Roles;
        protected override List <Items.IfcAddress> GetAddresses (Items.IfcOrganization inItem) => inItem.Addresses;
    }
}
