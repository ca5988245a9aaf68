/*
 * Links one Person with one Organization; the item can be used in description, name and date-time
 * selects.
 */
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.Items
{
    public class PersonAndOrganization :
        Item,
        DescriptionAttributeSelect, DateAndTimeItem, NameAttributeSelect
    {
        public Person Person { get; set; }
        public Organization Organization { get; set; }

        public PersonAndOrganization() : base()
        {
            this.Person = null;
            this.Organization = null;
        }
    }
}
