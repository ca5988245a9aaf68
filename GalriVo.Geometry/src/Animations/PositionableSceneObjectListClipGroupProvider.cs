/*
 * Hands out positionable scene-object list clip groups from one shared instance; they can always
 * be added to an animation but never placed inside another clip group, and each GetClip call
 * returns a new group.
 */
using GalriVo.Geometry.Animations.Clips;

namespace GalriVo.Geometry.Animations {
	public sealed class PositionableSceneObjectListClipGroupProvider : IClipProvider {
		public static readonly PositionableSceneObjectListClipGroupProvider Instance = new PositionableSceneObjectListClipGroupProvider();
		public string ClipProviderName => Properties.Resources.Animation_PositionableSceneObjectListClipGroup_ClipProviderName;
		public bool CanAddClip(Animation inAnimation) => true;
		public bool CanAddClip(IClipGroup inClipGroup) => false;
		public IClip GetClip() => new PositionableSceneObjectListClipGroup();
	}
}
