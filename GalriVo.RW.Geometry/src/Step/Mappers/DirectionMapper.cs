/*
 * Maps STEP directions onto UnitVectorRef objects by building a UnitVector from the three
 * components. A zero direction, or one whose construction throws DivideByZeroException, is stored
 * as UnitVector.NULL instead of failing. Writing returns the stored components and an empty name.
 */
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Geometry;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.ItemMappers;
using System.Runtime.CompilerServices;

namespace GalriVo.RW.Geometry.Step.Mappers
{
	internal class DirectionMapper : DirectionBaseMapper<UnitVectorRef>
	{
		protected override void SetName(UnitVectorRef inItem, string inName) => inItem.SetUserNameRaw(inName);

		protected override void SetValues(UnitVectorRef inItem, double inX, double inY, double inZ)
		{
			// Each component is compared with zero within tolerance, so (0, 0, 0), or a vector
			// whose components are all near zero, never reaches the UnitVector constructor.
			if (inX.EqualsWithTolFast(0) && inY.EqualsWithTolFast(0) && inZ.EqualsWithTolFast(0))
			{
				inItem.SetUnitVectorRaw(UnitVector.NULL);
				return;
			}
			UnitVector uv;
			try
			{
				uv = new UnitVector(inX, inY, inZ);
			}
			catch(System.DivideByZeroException)
			{
				uv = UnitVector.NULL;
			}
			
			inItem.SetUnitVectorRaw(uv);
		}

		protected override string GetName(UnitVectorRef inItem) => string.Empty;

		protected override double GetX(UnitVectorRef inItem) => inItem.UnitVector.X;

		protected override double GetY(UnitVectorRef inItem) => inItem.UnitVector.Y;

		protected override double GetZ(UnitVectorRef inItem) => inItem.UnitVector.Z;
	}
}
