/*
 * Time of day as hours, minutes and fractional seconds, with an optional UTC offset that starts
 * null.
 */
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.Items
{
    public class LocalTime :
        RepresentationItem
    {
        public CoordinatedUniversalTimeOffset CoordinatedUniversalTimeOffset { get; set; }
        public int Hours { get; set; }
        public int Minutes { get; set; }
        public double Seconds { get; set; }

        public LocalTime() : base()
        {
            CoordinatedUniversalTimeOffset = null;
            Hours = 0;
            Minutes = 0;
            Seconds = 0.0;
        }
    }
}
