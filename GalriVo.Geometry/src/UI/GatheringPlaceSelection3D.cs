using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;

using GalriVo.Geometry.GatheringPlaces;      

namespace GalriVo.Geometry.UI
{
    /// <summary>
    /// Defines a selection of type <see cref="IGatheringPlace"/>.
    /// </summary>
    public class GatheringPlaceSelection3D : Selection3D<IGatheringPlace, IGatheringPlaceReference>
    {
        /// <summary>
        /// Gets the gatheringPlace reference.
        /// </summary>
        public IGatheringPlaceReference GatheringPlaceReference => Reference;

        /// <summary>
        /// Ctor.
        /// </summary>
        public GatheringPlaceSelection3D(IGatheringPlace inItem, IGatheringPlaceReference inReference, SelectionColor inColor)
            : base(inItem, inReference, inColor)
        {
        }
    }
}
