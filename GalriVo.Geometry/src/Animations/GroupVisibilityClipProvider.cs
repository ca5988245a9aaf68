/*
 * Hands out group-visibility clips from one shared instance; they cannot go straight into an
 * animation, only into a clip group.
 */
using GalriVo.Geometry.Animations.Clips;

namespace GalriVo.Geometry.Animations {
	public sealed class GroupVisibilityClipProvider : IClipProvider {
		public static readonly GroupVisibilityClipProvider Instance = new GroupVisibilityClipProvider();

		public string ClipProviderName => Properties.Resources.Animation_GroupVisibilityClip_ClipProviderName;
		public bool CanAddClip(Animation inAnimation) => false;
		/// <summary>
		/// An empty group returns true, and a group already holding a GroupVisibilityClip anywhere
		/// in its list returns false, so a group ends up with at most one.
		/// </summary>
		public bool CanAddClip(IClipGroup inClipGroup) {
			for (int i = 0; i < inClipGroup.ClipList.Count; i++) {
				if (inClipGroup.ClipList[i] is GroupVisibilityClip)
					return false;
			}
			return true;
		}
		public IClip GetClip() => new GroupVisibilityClip();
	}
}
