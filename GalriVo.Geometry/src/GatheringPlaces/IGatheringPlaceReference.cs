using GalriVo.Base.Editables;
using GalriVo.Base.Types;
using System.ComponentModel;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.UndoRedo;

namespace GalriVo.Geometry.GatheringPlaces
{
    /// <summary>
    /// Represent a reference to a gathering place for an element.
    /// </summary>
    public interface IGatheringPlaceReference : ICopyable, IWritable, IReadable, ICloneable, IEqualisable, IReference, INotifyPropertyChanged, ISimilar, IReplaceable, IKnownObject
    {
        /// <summary>
        /// Gets the gathering place.
        /// </summary>
        /// <value>The gathering place.</value>
        IGatheringPlace GatheringPlace { get; }
    }
}
