/*
 * Connects the calendar-date base mapper to CalendarDate by copying year, month and day to and
 * from its integer properties. No range check happens here, so whatever integer the base mapper
 * passes, such as month 13, is stored as given.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
	internal class CalendarDateMapper : CalendarDateBaseMapper<CalendarDate>
	{
		/// <inheritdoc />
		protected override void SetYear(CalendarDate inItem, int inYear) => inItem.Year = inYear;

		/// <inheritdoc />
		protected override void SetMonth(CalendarDate inItem, int inMonth) => inItem.Month = inMonth;

		/// <inheritdoc />
		protected override void SetDay(CalendarDate inItem, int inDay) => inItem.Day = inDay;

		/// <inheritdoc />
		protected override int GetYear(CalendarDate inItem) => inItem.Year;

		/// <inheritdoc />
		protected override int GetMonth(CalendarDate inItem) => inItem.Month;

		/// <inheritdoc />
		protected override int GetDay(CalendarDate inItem) => inItem.Day;
	}
}
