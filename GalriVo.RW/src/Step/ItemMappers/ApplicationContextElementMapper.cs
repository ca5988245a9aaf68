/*
 * Binds the generic application-context-element base mapper to the concrete
 * ApplicationContextElement item, with ApplicationContext as the frame-of-reference type. Each
 * override only reads or assigns one property.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
	internal class ApplicationContextElementMapper : ApplicationContextElementBaseMapper<ApplicationContextElement, ApplicationContext>
	{
		/// <inheritdoc />
		protected override void SetName(ApplicationContextElement inItem, string inName) => inItem.Name = inName;

		/// <inheritdoc />
		protected override void SetFrameOfReference(ApplicationContextElement inItem, ApplicationContext inFrameOfReference) => inItem.FrameOfReference = inFrameOfReference;

		/// <inheritdoc />
		protected override string GetName(ApplicationContextElement inItem) => inItem.Name;

		/// <inheritdoc />
		protected override ApplicationContext GetFrameOfReference(ApplicationContextElement inItem) => inItem.FrameOfReference;
	}
}
