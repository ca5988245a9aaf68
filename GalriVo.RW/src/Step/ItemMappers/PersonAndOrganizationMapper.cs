/*
 * Implements the four accessors PersonAndOrganizationBaseMapper needs for PersonAndOrganization
 * items, with Person and Organization as the referenced types. Each setter writes the property it
 * names and each getter reads it back unchanged, so the base mapper's read, write and reference
 * listing all see the same two values.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    using Items;

    class PersonAndOrganizationMapper : PersonAndOrganizationBaseMapper<PersonAndOrganization,
        Person, Organization>
    {
        protected override void SetPerson(PersonAndOrganization inItem, Person inPerson)
        {
            inItem.Person = inPerson;
        }

        protected override void SetOrganization(PersonAndOrganization inItem,
            Organization inOrganization)
        {
            inItem.Organization = inOrganization;
        }

        protected override Person GetPerson(PersonAndOrganization inItem)
        {
            return inItem.Person;
        }

        protected override Organization GetOrganization(PersonAndOrganization inItem)
        {
            return inItem.Organization;
        }
    }
}
