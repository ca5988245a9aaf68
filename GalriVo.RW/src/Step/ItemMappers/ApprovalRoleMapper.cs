/*
 * Connects the generic approval-role mapping to ApprovalRole by reading and writing its Name
 * property.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class ApprovalRoleMapper : ApprovalRoleBaseMapper<ApprovalRole>
    {
        protected override void SetName(ApprovalRole inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override string GetName(ApprovalRole inItem)
        {
            return inItem.Name;
        }
    }
}
