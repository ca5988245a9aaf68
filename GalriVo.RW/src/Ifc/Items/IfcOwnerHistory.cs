/*
 * Records an item's owning user and application, its state and change action, its last modifier,
 * and its creation and last-change dates. Every reference member starts null and the nullable
 * members start without a value.
 */
namespace GalriVo.RW.Ifc.Items
{
    public sealed class IfcOwnerHistory
    {
        public IfcPersonAndOrganization OwningUser { get; set; }
        public IfcApplication OwningApplication { get; set; }
        public IfcStateEnum? State { get; set; }
        public IfcChangeActionEnum? ChangeAction { get; set; }
        public int? LastModifiedDate { get; set; }
        public IfcPersonAndOrganization LastModifyingUser { get; set; }
        public IfcApplication LastModifyingApplication { get; set; }
        /// <summary>
        /// CreationDate is not nullable and starts at 0, unlike LastModifiedDate.
        /// </summary>
        public int CreationDate { get; set; }

        public IfcOwnerHistory()
        {
            this.OwningUser = null;
            this.OwningApplication = null;
            this.State = default(IfcStateEnum?);
            this.ChangeAction = default(IfcChangeActionEnum?);
            this.LastModifiedDate = default(int?);
            this.LastModifyingUser = null;
            this.LastModifyingApplication = null;
            this.CreationDate = default(int);
        }
    }
}
