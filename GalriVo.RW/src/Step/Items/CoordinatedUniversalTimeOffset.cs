/*
 * Time zone offset given as hours, optional minutes and an AheadOrBehind direction.
 */
namespace GalriVo.RW.Step.Items
{
    public class CoordinatedUniversalTimeOffset :
        RepresentationItem
    {
        public int HourOffset { get; set; }
        /// <summary>
        /// Nullable, so an offset can be given in whole hours with no minute part.
        /// </summary>
        public int? MinuteOffset { get; set; }
        public AheadOrBehind AheadOrBehind { get; set; }

        /// <summary>
        /// Passes an empty name to the base instead of using its parameterless constructor.
        /// </summary>
        public CoordinatedUniversalTimeOffset()
            : base(string.Empty)
        {
            HourOffset = 0;
            MinuteOffset = null;
            AheadOrBehind = AheadOrBehind.Exact;
        }
    }
}
