/*
 * Binds the UTC-offset base mapper to CoordinatedUniversalTimeOffset, with AheadOrBehind as the
 * sign type. Hour offset, optional minute offset and direction are copied straight to and from the
 * item.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
	/// <summary>
	/// The minute offset stays nullable through both accessors, so this class never turns a missing
	/// minute value into zero. Hour offset and direction are plain values.
	/// </summary>
	internal class CoordinatedUniversalTimeOffsetMapper : CoordinatedUniversalTimeOffsetBaseMapper<CoordinatedUniversalTimeOffset, AheadOrBehind>
	{
		/// <inheritdoc />
		protected override void SetHourOffset(CoordinatedUniversalTimeOffset inItem, int inHourOffset) => inItem.HourOffset = inHourOffset;

		/// <inheritdoc />
		protected override void SetMinuteOffset(CoordinatedUniversalTimeOffset inItem, int? inMinuteOffset) => inItem.MinuteOffset = inMinuteOffset;

		/// <inheritdoc />
		protected override void SetAheadOrBehind(CoordinatedUniversalTimeOffset inItem, AheadOrBehind inAheadOrBehind) => inItem.AheadOrBehind = inAheadOrBehind;

		/// <inheritdoc />
		protected override int GetHourOffset(CoordinatedUniversalTimeOffset inItem) => inItem.HourOffset;

		/// <inheritdoc />
		protected override int? GetMinuteOffset(CoordinatedUniversalTimeOffset inItem) => inItem.MinuteOffset;

		/// <inheritdoc />
		protected override AheadOrBehind GetAheadOrBehind(CoordinatedUniversalTimeOffset inItem) => inItem.AheadOrBehind;
	}
}
