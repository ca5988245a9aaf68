/*
 * Binds the approval-status base mapper to ApprovalStatus. The name passes unchanged to and from
 * the item's Name property.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
	internal class ApprovalStatusMapper : ApprovalStatusBaseMapper<ApprovalStatus>
	{
		/// <inheritdoc />
		protected override void SetName(ApprovalStatus inItem, string inName) => inItem.Name = inName;

		/// <inheritdoc />
		protected override string GetName(ApprovalStatus inItem) => inItem.Name;
	}
}
