using GalriVo.Geometry.Meshes.Browsers;
using GalriVo.Geometry.Scenes;
using System;

namespace GalriVo.Geometry.UI
{
	/// <summary>
	/// Represents an hit in a 3D view.
	/// </summary>
	public struct Hit
	{
		/// <summary>
		/// A void <see cref="Hit"/>.
		/// </summary>
		public static readonly Hit Void = default(Hit);
		
		/// <summary>
		/// The point on the display in view coordinates.
		/// </summary>
		public Base.Geometry.PointF DisplayPoint;

		/// <summary>
		/// The normal of the hit on the display in view coordinates.
		/// </summary>
		public Base.Geometry.VectorF DisplayNormal;

		/// <summary>
		/// The point on the hit in object coordinates.
		/// </summary>
		public Base.Geometry.PointF Point;
		
		/// <summary>
		/// The normal of the hit in object coordinates.
		/// </summary>
		public Base.Geometry.VectorF Normal;

		/// <summary>
		/// The distance of the hit from the camera.
		/// </summary>
		public float Distance;

		/// <summary>
		/// The used hand.
		/// </summary>
		public Hand UsedHand;
		
		/// <summary>
		/// The hit scene object.
		/// </summary>
		public ISceneObject HitSceneObject;
		
		/// <summary>
		/// The reference of the hit object.
		/// </summary>
		public Base.Editables.IReference HitObjectReference;

        /// <summary>
        /// The browser if 3D view support it.
        /// </summary>
        public MeshBrowser Browser;
        /// <summary>
        /// Additional browse results in case of the Browser return a null result
        /// </summary>
        public MeshBrowser[] AdditionalBrowsers;
        /// <summary>
        /// Index of triangle hit
        /// </summary>
        public int TriangleIndex;

		/// <summary>
		/// Gets the scene of the hit scene object.
		/// </summary>
		/// <returns>The scene.</returns>
		public IScene GetScene()
		{
			// A void hit or an object without a handle yields a null scene rather than throwing.
			if(HitSceneObject == null) return null;
			if(HitSceneObject.Handle == null) return null;
			return HitSceneObject.Handle.Scene;
		}
	}
}
