/*
 * Binds the product-definition-context base mapper to ProductDefinitionContext, with
 * ApplicationContext as the frame type. Name, frame of reference and life-cycle stage are copied
 * directly. The frame uses the same ApplicationContext type as ApplicationContextElementMapper, so
 * both kinds of item can refer to one context object.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
	internal class ProductDefinitionContextMapper : ProductDefinitionContextBaseMapper<ProductDefinitionContext, ApplicationContext>
	{
		/// <inheritdoc />
		protected override void SetName(ProductDefinitionContext inItem, string inName) => inItem.Name = inName;

		/// <inheritdoc />
		protected override void SetFrameOfReference(ProductDefinitionContext inItem, ApplicationContext inFrameOfReference) => inItem.FrameOfReference = inFrameOfReference;

		/// <inheritdoc />
		protected override void SetLifeCycleStage(ProductDefinitionContext inItem, string inLifeCycleStage) => inItem.LifeCycleStage = inLifeCycleStage;

		/// <inheritdoc />
		protected override string GetName(ProductDefinitionContext inItem) => inItem.Name;

		/// <inheritdoc />
		protected override ApplicationContext GetFrameOfReference(ProductDefinitionContext inItem) => inItem.FrameOfReference;

		/// <inheritdoc />
		protected override string GetLifeCycleStage(ProductDefinitionContext inItem) => inItem.LifeCycleStage;
	}
}
