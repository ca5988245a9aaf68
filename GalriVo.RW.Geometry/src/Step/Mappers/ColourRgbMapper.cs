/*
 * Maps STEP colour_rgb entities onto Color values. Reading sets the red, green and blue components
 * together in one call, and writing returns them one by one with an empty name.
 */
using GalriVo.Base.Geometry;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.ItemMappers;

namespace GalriVo.RW.Geometry.Step.Mappers
{
	internal class ColourRgbMapper : ColourRgbBaseMapper<Color>
	{
		protected override void SetName(Color inItem, string inName)
		{ }

		protected override void SetRGB(Color inItem, double inR, double inG, double inB) => inItem.Set(inR, inG, inB);

		protected override string GetName(Color inItem) => string.Empty;

		protected override double GetR(Color inItem) => inItem.R;

		protected override double GetG(Color inItem) => inItem.G;

		protected override double GetB(Color inItem) => inItem.B;
	}
}
