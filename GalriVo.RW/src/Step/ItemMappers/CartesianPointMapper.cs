/*
 * Binds the triple mapper to CartesianPoint, storing the name, the coordinates and the count of
 * coordinates read in the item's properties. Because the count is kept, a point read with two
 * values is written back with two.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
	internal class CartesianPointMapper : CartesianPointBaseMapper<CartesianPoint>
	{
		/// <inheritdoc />
		protected override void SetName(CartesianPoint inItem, string inName) => inItem.Name = inName;

		/// <inheritdoc />
		protected override void SetValues(CartesianPoint inItem, double inX, double inY, double inZ)
		{
			// All three coordinates are assigned even when fewer were read. A missing one arrives
			// as whatever GetRealValueOrDefault returned for its absent index.
			inItem.X = inX;
			inItem.Y = inY;
			inItem.Z = inZ;
		}

		/// <inheritdoc />
		protected override string GetName(CartesianPoint inItem) => inItem.Name;

		/// <inheritdoc />
		protected override double GetX(CartesianPoint inItem) => inItem.X;

		/// <inheritdoc />
		protected override double GetY(CartesianPoint inItem) => inItem.Y;

		/// <inheritdoc />
		protected override double GetZ(CartesianPoint inItem) => inItem.Z;

		/// <inheritdoc />
		protected override int GetValueCount(CartesianPoint inItem) => inItem.ValueCount;

		/// <inheritdoc />
		protected override void SetValueCount(CartesianPoint inItem, int inValueCount) => inItem.ValueCount = inValueCount;
	}
}
