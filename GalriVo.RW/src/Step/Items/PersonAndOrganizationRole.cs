/*
 * Internal role item with no members beyond its representation base.
 */
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.Items
{
    internal class PersonAndOrganizationRole :
        RepresentationItem,
        DescriptionAttributeSelect
    {
        public PersonAndOrganizationRole() : base()
        {
        }
    }
}
