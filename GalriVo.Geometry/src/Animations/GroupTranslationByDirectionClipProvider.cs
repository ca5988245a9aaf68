using GalriVo.Geometry.Animations.Clips;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Animations
{
	/// <summary>
	/// GroupTranslationByDirectionClipProvider class.
	/// </summary>
	public sealed class GroupTranslationByDirectionClipProvider : IClipProvider
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="GroupTranslationByDirectionClipProvider" /> class.
		/// </summary>
		public GroupTranslationByDirectionClipProvider()
		{
		}
		#endregion

		#region IClipProvider

		/// <summary>
		/// Gets the name of the clip provider.
		/// </summary>
		/// <value>
		/// The name of the clip provider.
		/// </value>
		public string ClipProviderName
		{
			get { return Resources.Animation_GroupTranslationByDirectionClip_ClipProviderName; }
		}

		/// <summary>
		/// Determines whether this instance can add the specified clip to the animation.
		/// </summary>
		/// <param name="inAnimation">The animation which can contains this clip.</param>
		/// <returns></returns>
		public bool CanAddClip(Animation inAnimation)
		{
			// This clip goes only into clip groups and cannot be added straight to an animation.
			return false;
		}
		
		/// <summary>
		/// Determines whether this instance can add a clip to the specified clip group.
		/// </summary>
		/// <param name="inClipGroup">The clip group.</param>
		/// <returns></returns>
		public bool CanAddClip(IClipGroup inClipGroup)
		{
			// Every clip group is accepted without looking at its contents.
			return true;
		}

		/// <summary>
		/// Gets the clip.
		/// </summary>
		/// <returns></returns>
		public IClip GetClip()
		{
			// A fresh clip is created on each call.
			return new GroupTranslationByDirectionClip();
		}
		#endregion

		#region Properties

		/// <summary>
		/// The unique instance of this object.
		/// </summary>
		public static readonly GroupTranslationByDirectionClipProvider Instance = new GroupTranslationByDirectionClipProvider();
		#endregion
	}
}
