/*
 * Supplies the organization base mapper's six accessors by reading and writing the Id, Name and
 * Description properties of Organization directly. The base's positional id, name and description
 * strings therefore land in those properties unchanged.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    class OrganizationMapper : OrganizationBaseMapper<Organization>
    {
        /// <summary>
        /// Receives the first string value read after the base fields.
        /// </summary>
        protected override void SetId(Organization inItem, string inId)
        {
            inItem.Id = inId;
        }

        protected override void SetName(Organization inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetDescription(Organization inItem, string inDescription)
        {
            inItem.Description = inDescription;
        }

        protected override string GetId(Organization inItem)
        {
            return inItem.Id;
        }

        protected override string GetName(Organization inItem)
        {
            return inItem.Name;
        }

        protected override string GetDescription(Organization inItem)
        {
            return inItem.Description;
        }
    }
}
