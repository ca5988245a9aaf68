using GalriVo.Geometry.Animations.Clips;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Animations
{
	/// <summary>
	/// AudioFileClipProvider class.
	/// </summary>
	public sealed class AudioFileClipProvider : IClipProvider
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="AudioFileClipProvider" /> class.
		/// </summary>
		public AudioFileClipProvider()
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
			get { return Resources.Animation_AudioFileClip_ClipProviderName; }
		}

		/// <summary>
		/// Determines whether this instance can add the specified clip to the animation.
		/// </summary>
		/// <param name="inAnimation">The animation which can contains this clip.</param>
		/// <returns></returns>
		public bool CanAddClip(Animation inAnimation)
		{
			// The opposite of the group clip providers: audio clips go at animation level only.
			return true;
		}
		
		/// <summary>
		/// Determines whether this instance can add a clip to the specified clip group.
		/// </summary>
		/// <param name="inClipGroup">The clip group.</param>
		/// <returns></returns>
		public bool CanAddClip(IClipGroup inClipGroup)
		{
			// Audio clips are refused inside any clip group.
			return false;
		}

		/// <summary>
		/// Gets the clip.
		/// </summary>
		/// <returns></returns>
		public IClip GetClip()
		{
			// Each call creates a separate clip.
			return new AudioFileClip();
		}
		#endregion

		#region Properties

		/// <summary>
		/// The unique instance of this object.
		/// </summary>
		public static readonly AudioFileClipProvider Instance = new AudioFileClipProvider();
		#endregion
	}
}
