/*
 * Binds the local-time base mapper to LocalTime. Hour, minute and second components map to the
 * Hours, Minutes and Seconds properties, and the zone maps to the CoordinatedUniversalTimeOffset
 * property. Seconds stay a double, so a fractional value such as 12.5 passes through read and
 * write unchanged.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
	internal class LocalTimeMapper : LocalTimeBaseMapper<LocalTime, CoordinatedUniversalTimeOffset>
	{
		/// <inheritdoc />
		protected override void SetHourComponent(LocalTime inItem, int inHourComponent) => inItem.Hours = inHourComponent;

		/// <inheritdoc />
		protected override void SetMinuteComponent(LocalTime inItem, int inMinuteComponent) => inItem.Minutes = inMinuteComponent;

		/// <inheritdoc />
		protected override void SetSecondComponent(LocalTime inItem, double inSecondComponent) => inItem.Seconds = inSecondComponent;

		/// <inheritdoc />
		protected override void SetZone(LocalTime inItem, CoordinatedUniversalTimeOffset inZone) => inItem.CoordinatedUniversalTimeOffset = inZone;

		/// <inheritdoc />
		protected override int GetHourComponent(LocalTime inItem) => inItem.Hours;

		/// <inheritdoc />
		protected override int GetMinuteComponent(LocalTime inItem) => inItem.Minutes;

		/// <inheritdoc />
		protected override double GetSecondComponent(LocalTime inItem) => inItem.Seconds;

		/// <inheritdoc />
		protected override CoordinatedUniversalTimeOffset GetZone(LocalTime inItem) => inItem.CoordinatedUniversalTimeOffset;
	}
}
