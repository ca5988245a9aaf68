/*
 * Declares a scene object contract that combines many inherited interfaces and adds one member
 * returning an IClip.
 */
using GalriVo.Base.Editables;
using GalriVo.Base.Parameters;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using System.ComponentModel;

namespace GalriVo.Geometry.Animations.Clips
{
	public interface IAnimationProvider : ISceneObject, IReferenceable, IEditable, IParametersContainer, INotifyPropertyChanged, IViewProvider, IViewModelProvider, IUndoable, IValidatable, GalriVo.Base.Types.ICloneable, IEqualisable, ISimilar, ICopyable, IReplaceable, IDisplayable, IWritable, IKnownObject, IReadable, IUnitDependent, ITitleProvider, IDescriptionProvider, IPositioningFrameProvider, IWarningsProvider, IGoNearFrameProvider
	{
		/// <summary>
		/// The signature takes no arguments and leaves open whether a shared or new clip comes
		/// back, and whether null is allowed.
		/// </summary>
		IClip GetClip();
	}
}
