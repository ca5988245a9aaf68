/*
 * Stores the ambient reflectance directly on a SurfaceStyleReflectanceAmbient item, using one
 * setter and its matching getter.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
	internal class SurfaceStyleReflectanceAmbientMapper :
		SurfaceStyleReflectanceAmbientBaseMapper<SurfaceStyleReflectanceAmbient>
	{
		protected override void SetAmbientReflectance(SurfaceStyleReflectanceAmbient inItem, double inAmbientReflectance) =>
			inItem.AmbientReflectance = inAmbientReflectance;

		protected override double GetAmbientReflectance(SurfaceStyleReflectanceAmbient inItem) =>
			inItem.AmbientReflectance;
	}
}
