/*
 * Connects the generic PointStyle item to the point-style base mapping by implementing each getter
 * and setter as direct property access. The generic class leaves the marker, size and colour types
 * open. The internal non-generic subclass fixes them to MarkerSelect, SizeSelect and Colour.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    /// <summary>
    /// This class shares its name with the generic one below; C# tells them apart by type-parameter
    /// count, so both can live in one namespace.
    /// </summary>
    internal class PointStyleMapper : PointStyleMapper<MarkerSelect, SizeSelect, Colour>
    {
        /// <summary>
        /// The body is empty, so only the implicit base constructor runs.
        /// </summary>
        public PointStyleMapper()
        {
        }
    }

    public class PointStyleMapper<TMarkerSelect, TSizeSelect, TColour> : PointStyleBaseMapper<PointStyle<TMarkerSelect, TSizeSelect, TColour>, TMarkerSelect, TSizeSelect, TColour>
        where TMarkerSelect : class
        where TSizeSelect : class
        where TColour : class
    {
        protected override void SetName(PointStyle<TMarkerSelect, TSizeSelect, TColour> inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetMarker(PointStyle<TMarkerSelect, TSizeSelect, TColour> inItem, TMarkerSelect inMarker)
        {
            inItem.Marker = inMarker;
        }

        protected override void SetMarkerSize(PointStyle<TMarkerSelect, TSizeSelect, TColour> inItem, TSizeSelect inMarkerSize)
        {
            inItem.MarkerSize = inMarkerSize;
        }

        protected override void SetMarkerColour(PointStyle<TMarkerSelect, TSizeSelect, TColour> inItem, TColour inMarkerColour)
        {
            inItem.MarkerColour = inMarkerColour;
        }

        protected override string GetName(PointStyle<TMarkerSelect, TSizeSelect, TColour> inItem)
        {
            return inItem.Name;
        }

        protected override TMarkerSelect GetMarker(PointStyle<TMarkerSelect, TSizeSelect, TColour> inItem)
        {
            return inItem.Marker;
        }

        protected override TSizeSelect GetMarkerSize(PointStyle<TMarkerSelect, TSizeSelect, TColour> inItem)
        {
            return inItem.MarkerSize;
        }

        protected override TColour GetMarkerColour(PointStyle<TMarkerSelect, TSizeSelect, TColour> inItem)
        {
            return inItem.MarkerColour;
        }
    }
}
