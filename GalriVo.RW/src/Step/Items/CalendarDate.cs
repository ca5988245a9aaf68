/*
 * Date held as plain year, month and day integers; all three default to 0 and are not validated.
 */
namespace GalriVo.RW.Step.Items
{
    public class CalendarDate :
        Item
    {
        public int Year { get; set; }
        public int Month { get; set; }
        public int Day { get; set; }

        public CalendarDate() : base()
        {
            Year = 0;
            Month = 0;
            Day = 0;
        }
    }
}
