/*
 * Presentation style for points that holds a name plus a marker, marker size and marker colour of
 * caller-chosen types. Name starts as an empty string rather than null, while the three typed
 * members start null.
 */
namespace GalriVo.RW.Step.Items
{
    public class PointStyle<TMarkerSelect, TSizeSelect, TColour> : PresentationStyleSelect
        where TMarkerSelect : class
        where TSizeSelect : class
        where TColour : class
    {
        public string Name { get; set; }
        public TMarkerSelect Marker { get; set; }
        public TSizeSelect MarkerSize { get; set; }
        public TColour MarkerColour { get; set; }

        public PointStyle()
        {
            Name = string.Empty;
            Marker = default(TMarkerSelect);
            MarkerSize = default(TSizeSelect);
            MarkerColour = default(TColour);
        }
    }
}
