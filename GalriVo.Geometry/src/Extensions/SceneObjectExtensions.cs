using GalriVo.Geometry.Scenes;
using System;

namespace GalriVo.Geometry.Extensions
{
	/// <summary>
	/// Looks up a direct child of a scene object by its Guid identifier.
	/// </summary>
	public static class SceneObjectExtensions
	{
		/// <summary>
		/// Returns null for a null parent or when no child matches. The first match is cast to
		/// TSceneObject, and a child of another type also yields null.
		/// </summary>
		public static TSceneObject GetChildByIdentifier<TSceneObject>(this ISceneObject inSceneObject, Guid inIdentifier) where TSceneObject : class, ISceneObject
		{
			if (inSceneObject == null)
				return default(TSceneObject);
			for (int i = 0; i < inSceneObject.ChildrenCount; i++)
			{
				ISceneObject lSceneObject = inSceneObject.GetChild(i);
				if (lSceneObject.Identifier == inIdentifier)
					return lSceneObject as TSceneObject;
			}
			return default(TSceneObject);
		}
	}
}
