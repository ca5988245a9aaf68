/*
 * Connects the generic approval mapping to the Approval item class, with ApprovalStatus as the
 * status type. Each override only copies Status or Level between the item and the base mapper,
 * which owns the keyword and the attribute order.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class ApprovalMapper : ApprovalBaseMapper<Approval, ApprovalStatus> {
        protected override void SetStatus(Approval inItem, ApprovalStatus inStatus)
        {
            inItem.Status = inStatus;
        }

        protected override void SetLevel(Approval inItem, string inLevel)
        {
            inItem.Level = inLevel;
        }

        protected override ApprovalStatus GetStatus(Approval inItem)
        {
            return inItem.Status;
        }

        protected override string GetLevel(Approval inItem)
        {
            return inItem.Level;
        }
    }
}
