using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
	/// <summary>
	/// Binds the triple mapper to Direction; all three components are set together, and a two-value
	/// record keeps its count, so it is written back without Z.
	/// </summary>
	internal class DirectionMapper : DirectionBaseMapper<Direction>
	{
		/// <inheritdoc />
		protected override void SetName(Direction inItem, string inName) => inItem.Name = inName;

		/// <inheritdoc />
		protected override void SetValues(Direction inItem, double inX, double inY, double inZ)
		{
			inItem.X = inX;
			inItem.Y = inY;
			inItem.Z = inZ;
		}

		/// <inheritdoc />
		protected override string GetName(Direction inItem) => inItem.Name;

		/// <inheritdoc />
		protected override double GetX(Direction inItem) => inItem.X;

		/// <inheritdoc />
		protected override double GetY(Direction inItem) => inItem.Y;

		/// <inheritdoc />
		protected override double GetZ(Direction inItem) => inItem.Z;

		/// <inheritdoc />
		protected override int GetValueCount(Direction inItem) => inItem.ValueCount;

		/// <inheritdoc />
		protected override void SetValueCount(Direction inItem, int inValueCount) => inItem.ValueCount = inValueCount;
	}
}
