/*
 * Binds the person-and-organization-role base mapper to PersonAndOrganizationRole, storing and
 * returning the name through the item's Name property without change.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
	internal class PersonAndOrganizationRoleMapper : PersonAndOrganizationRoleBaseMapper<PersonAndOrganizationRole>
	{
		/// <inheritdoc />
		protected override void SetName(PersonAndOrganizationRole inItem, string inName) => inItem.Name = inName;

		/// <inheritdoc />
		protected override string GetName(PersonAndOrganizationRole inItem) => inItem.Name;
	}
}
