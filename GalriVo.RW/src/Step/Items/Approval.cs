/*
 * Approval records: an Approval has a status and a level, and link items tie it to a date and time
 * or to a person and organization in a role. The link classes only hold references. Every
 * reference starts null, and nothing here requires it to be set.
 */
namespace GalriVo.RW.Step.Items
{
    public class Approval : Item
    {
        public ApprovalStatus Status { get; set; }
        public string Level { get; set; }

        public Approval() : base()
        {
            Status = null;
            Level = null;
        }
    }

    public class ApprovalDateTime : Item
    {
        public DateAndTime DateTime { get; set; }
        public Approval DatedApproval { get; set; }

        /// <summary>
        /// No base constructor is named here, but C# still runs Item's parameterless constructor
        /// first.
        /// </summary>
        public ApprovalDateTime()
        {
            DateTime = null;
            DatedApproval = null;
        }
    }

    /// <summary>
    /// It also implements DateAndTimeItem, so this link can itself take a date and time.
    /// </summary>
    public class ApprovalPersonOrganization : Item, DateAndTimeItem
    {
        public PersonAndOrganization PersonOrganization { get; set; }
        public Approval AuthorizedApproval { get; set; }
        public ApprovalRole Role { get; set; }

        public ApprovalPersonOrganization() : base()
        {
            PersonOrganization = null;
            AuthorizedApproval = null;
            Role = null;
        }
    }

    public class ApprovalRole :
        RepresentationItem,
        DescriptionAttributeSelect
    {
        public ApprovalRole() : base()
        {
        }
    }

    public class ApprovalStatus :
        RepresentationItem,
        DateAndTimeItem
    {
        public ApprovalStatus() : base()
        {
        }
    }
}
