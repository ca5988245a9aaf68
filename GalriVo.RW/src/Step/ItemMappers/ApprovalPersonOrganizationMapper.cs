/*
 * Supplies the field accessors that ApprovalPersonOrganizationBaseMapper calls for
 * ApprovalPersonOrganization items, with PersonAndOrganization, Approval and ApprovalRole as its
 * three slot types. Each setter stores its argument in the matching property and each getter
 * returns that property unchanged, so a value set while reading is the one later written.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    using Items;

    /// <summary>
    /// The type arguments must match ApprovalPersonOrganization's property types, because every
    /// accessor below passes values straight to and from those properties.
    /// </summary>
    internal class ApprovalPersonOrganizationMapper : ApprovalPersonOrganizationBaseMapper<ApprovalPersonOrganization,
        PersonAndOrganization, Approval, ApprovalRole>
    {
        protected override void SetPersonOrganization(ApprovalPersonOrganization inItem,
            PersonAndOrganization inPersonOrganization)
        {
            inItem.PersonOrganization = inPersonOrganization;
        }

        protected override void SetAuthorizedApproval(ApprovalPersonOrganization inItem,
            Approval inAuthorizedApproval)
        {
            inItem.AuthorizedApproval = inAuthorizedApproval;
        }

        protected override void SetRole(ApprovalPersonOrganization inItem, ApprovalRole inRole)
        {
            inItem.Role = inRole;
        }

        protected override PersonAndOrganization GetPersonOrganization(ApprovalPersonOrganization inItem)
        {
            return inItem.PersonOrganization;
        }

        protected override Approval GetAuthorizedApproval(ApprovalPersonOrganization inItem)
        {
            return inItem.AuthorizedApproval;
        }

        protected override ApprovalRole GetRole(ApprovalPersonOrganization inItem)
        {
            return inItem.Role;
        }
    }
}
