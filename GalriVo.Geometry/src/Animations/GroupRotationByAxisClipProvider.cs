using GalriVo.Geometry.Animations.Clips;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Animations
{
	/// <summary>
	/// GroupRotationByAxisClipProvider class.
	/// </summary>
	public sealed class GroupRotationByAxisClipProvider : IClipProvider
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="GroupRotationByAxisClipProvider" /> class.
		/// </summary>
		public GroupRotationByAxisClipProvider()
		{
		}
		#endregion

		#region IClipProvider

		/// <summary>
		/// Gets the clip provider name.
		/// </summary>
		/// <value>
		/// The clip provider name.
		/// </value>
		public string ClipProviderName
		{
			get { return Resources.Animation_GroupRotationByAxisClip_ClipProviderName; }
		}

		/// <summary>
		/// Determines whether this instance can add the specified clip to the animation.
		/// </summary>
		/// <param name="inAnimation">The animation which can contains this clip.</param>
		/// <returns></returns>
		public bool CanAddClip(Animation inAnimation)
		{
			// This clip can only be added inside a clip group, never directly to an animation.
			return false;
		}
		
		/// <summary>
		/// Determines whether this instance can add a clip to the specified clip group.
		/// </summary>
		/// <param name="inClipGroup">The clip group.</param>
		/// <returns></returns>
		public bool CanAddClip(IClipGroup inClipGroup)
		{
			// Any clip group is accepted, and the group is not inspected.
			return true;
		}

		/// <summary>
		/// Gets the clip.
		/// </summary>
		/// <returns></returns>
		public IClip GetClip()
		{
			// Each call returns a new clip, so callers never share one instance.
			return new GroupRotationByAxisClip();
		}
		#endregion

		#region Properties

		/// <summary>
		/// The unique instance of this object.
		/// </summary>
		public static readonly GroupRotationByAxisClipProvider Instance = new GroupRotationByAxisClipProvider();
		#endregion
	}
}
