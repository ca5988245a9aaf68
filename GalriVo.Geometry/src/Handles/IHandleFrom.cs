using GalriVo.Base.Types;
using GalriVo.Geometry.Scenes;
using System;

namespace GalriVo.Geometry.Handles
{
	/// <summary>
	/// Represents a handle using objects instead of scene objects.
	/// </summary>
	public interface IHandleFrom : IHandle
	{
		/// <summary>
		/// Gets the type of the scene object.
		/// </summary>
		/// <value>The type of the scene object.</value>
		Type SceneObjectType { get; }

        /// <summary>
        /// Gets the generator object.
        /// </summary>
        Type GeneratorObjectType { get; }

        /// <summary>
        /// Adds this generated object handle to the specified scene.
        /// </summary>
        /// <param name="inScene">The in scene.</param>
        bool AddInScene(Scene inScene);
	}
}
