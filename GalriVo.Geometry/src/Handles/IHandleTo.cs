using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters;
using GalriVo.Base.Types;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.UI;
using System;

namespace GalriVo.Geometry.Handles
{
	/// <summary>
	/// Represents a handle for generated objects from a scene object.
	/// </summary>
	public interface IHandleTo : IHandle
	{
		/// <summary>
		/// Gets the number used in progress loading.
		/// </summary>
		int ManageProgress { get; }

		/// <summary>
		/// Gets a value indicating whether this instance is registered.
		/// </summary>
		/// <value><c>true</c> if this instance is registered; otherwise, <c>false</c>.</value>
		bool IsRegistered { get; }

		/// <summary>
		/// Gets the scene of this instance.
		/// </summary>
		/// <returns>The scene of the scene object.</returns>
		IScene Scene { get; }

        /// <summary>
        /// Gets the type of the scene object.
        /// </summary>
        /// <value>The type of the scene object.</value>
        Type SceneObjectType { get; }

        /// <summary>
        /// Gets the type of the generated object.
        /// </summary>
        /// <value>The type of the generated object.</value>
        Type GeneratedObjectType { get; }

        /// <summary>
        /// Gets scene object.
        /// </summary>
        /// <returns>The scene object.</returns>
        ISceneObject SceneObject { get; }

        /// <summary>
        /// Occurs after setting parent of scene object
        /// </summary>
        /// <param name="inChildHandleTo">The child handle to.</param>
        void AfterSetParent(IHandleTo inChildHandleTo);

        /// <summary>
        /// Gets the generated object.
        /// </summary>
        object GetGeneratedObject();

        /// <summary>
        /// Gets the generated object.
        /// </summary>
        /// <returns>An instance of a generated object.</returns>
        TObject GetGeneratedObject<TObject>() where TObject : class;

		/// <summary>
		/// Call to specify that a property has changed.
		/// </summary>
		/// <param name="inPropertyName">Name of the in property.</param>
		/// <param name="inModifications">The in modifications.</param>
		void OnPropertyChanged(string inPropertyName, PropertyModifications inModifications);

        /// <summary>
        /// Occurs when the value of a nested IReferenceable has changed.
        /// </summary>
        /// <param name="inDeepPropertyChange">The in deep property change.</param>
        /// <param name="inModifications">The in modifications.</param>
        void OnReferenceableChanged(DeepPropertyChange inDeepPropertyChange, PropertyModifications inModifications);

        /// <summary>
        /// Occurs when the value of a parameter has changed.
        /// </summary>
        /// <param name="inSender">The sender.</param>
        /// <param name="inE">The event</param>
        void OnParameterValueChanged(IParameter inSender, ParameterValueChangedEventArgs inE);

		/// <summary>
		/// Advertises when generated object has changed.
		/// </summary>
		event GeneratedObjectChangedEventHandler GeneratedObjectChanged;

		/// <summary>
		/// Advertises when a generated object contents has changed.
		/// </summary>
		event GeneratedObjectContentsChangedEventHandler GeneratedObjectContentsChanged;

        /// <summary>
        /// Occurs when generated object transform has changed.
        /// </summary>
        /// <param name="inChanges">The <c>inChanges</c> instance containing the transformation changes of the generated object.</param>
        void OnGeneratedObjectTransformChanged(GeneratedObjectTransformChanges inChanges);

		/// <summary>
		/// Occurs when rendering mode has changed.
		/// </summary>
		/// <param name="inRenderingMode">The in rendering mode.</param>
		void OnRenderingModeChanged(RenderingMode inRenderingMode);

		/// <summary>
		/// Occurs when visibility mode has changed.
		/// </summary>
		/// <param name="inVisibilityMode">The in visibility mode.</param>
		void OnVisibilityModeChanged(VisibilityMode inVisibilityMode);

		/// <summary>
		/// Occurs when XR has changed.
		/// </summary>
		/// <param name="inXRMode">The in XR mode.</param>
		void OnXRModeChanged(XRMode inXRMode);

		/// <summary>
		/// Called when a scene object has been selected on the explorer.
		/// </summary>
		/// <param name="inProviderDisplay">The in provider display.</param>
		/// <param name="inProviderReference">The in provider reference.</param>
		/// <param name="inProviderType">Type of the in provider.</param>
		/// <returns>True if the owner of this function has a property to display or hide, else false.</returns>
		bool FillProviderDisplay(IProviderDisplay inProviderDisplay, IProviderReference inProviderReference, int inProviderType);

		/// <summary>
		/// Updates meshes on the generated objects.
		/// </summary>
		void UpdateGameObjectsWithMesh(HandleContext inContext);

        /// <summary>
        /// Called when generated object gets an enable state.
        /// </summary>
        void OnGeneratedObjectEnable();

        /// <summary>
        /// Called when generated game object gets a disable state.
        /// </summary>
        void OnGeneratedObjectDisable();
	}
}
