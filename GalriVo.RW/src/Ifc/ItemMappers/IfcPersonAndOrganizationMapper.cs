/*
 * Stores the person-and-organization attributes directly in the matching properties of
 * IfcPersonAndOrganization, and fixes the person, organization and role types.
 */
using System;
using System.Collections.Generic;
using GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers
{
    class IfcPersonAndOrganizationMapper
        : IfcPersonAndOrganizationBaseMapper<IfcPersonAndOrganization, IfcPerson, IfcOrganization, IfcActorRole>
    {
        protected override void SetThePerson(IfcPersonAndOrganization inItem, IfcPerson inThePerson)
        {
            inItem.ThePerson = inThePerson;
        }
        protected override void SetTheOrganization(IfcPersonAndOrganization inItem, IfcOrganization inTheOrganization)
        {
            inItem.TheOrganization = inTheOrganization;
        }
        /// <summary>
        /// Also receives null when the roles list is omitted, and that null replaces any existing
        /// Roles.
        /// </summary>
        protected override void SetRoles(IfcPersonAndOrganization inItem, List<IfcActorRole> inRoles)
        {
            inItem.Roles = inRoles;
        }
        /// <summary>
        /// Assigns by index, so Roles must be the list passed to SetRoles and must have a slot at
        /// inIndix; otherwise the List indexer throws ArgumentOutOfRangeException.
        /// </summary>
        protected override void SetRole(IfcPersonAndOrganization inItem, Int32 inIndix, IfcActorRole inRole)
        {
            inItem.Roles[inIndix] = inRole;
        }
        protected override IfcPerson GetThePerson(IfcPersonAndOrganization inItem)
        {
            return inItem.ThePerson;
        }
        protected override IfcOrganization GetTheOrganization(IfcPersonAndOrganization inItem)
        {
            return inItem.TheOrganization;
        }
        protected override List<IfcActorRole> GetRoles(IfcPersonAndOrganization inItem)
        {
            return inItem.Roles;
        }
    }
}
