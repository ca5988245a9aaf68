/*
 * Binds the vector base mapper to Vector, with Direction as the direction type. Name, direction
 * and length are copied straight to and from the item's properties, so the direction is the same
 * Direction type that the direction mapper reads.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
	internal class VectorMapper : VectorBaseMapper<Vector, Direction>
	{
		/// <inheritdoc />
		protected override void SetName(Vector inItem, string inName) => inItem.Name = inName;

		/// <inheritdoc />
		protected override void SetDirection(Vector inItem, Direction inDirection) => inItem.Direction = inDirection;

		/// <inheritdoc />
		protected override void SetLength(Vector inItem, double inLength) => inItem.Length = inLength;

		/// <inheritdoc />
		protected override string GetName(Vector inItem) => inItem.Name;

		/// <inheritdoc />
		protected override Direction GetDirection(Vector inItem) => inItem.Direction;

		/// <inheritdoc />
		protected override double GetLength(Vector inItem) => inItem.Length;
	}
}
