/*
 * Pairs a CalendarDate with a LocalTime; both references start null.
 */
namespace GalriVo.RW.Step.Items
{
    public class DateAndTime : Item
    {
        public CalendarDate CalendarDate { get; set; }
        public LocalTime LocalTime { get; set; }

        public DateAndTime() : base()
        {
            CalendarDate = null;
            LocalTime = null;
        }
    }
}
