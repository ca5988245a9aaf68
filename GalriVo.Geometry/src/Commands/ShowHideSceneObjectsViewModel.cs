/*
 * Holds the two lists of scene object references chosen in the show/hide dialog and unwraps them
 * into scene objects. The setters raise property change notices. The two get methods build fresh
 * lists of the referenced objects, which ShowHideSceneObjectsDialogCommand.Accept passes on to the
 * next command.
 */
using System.Collections.Generic;

using GalriVo.Base.UI.ViewModels;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Commands
{
	#region Class ShowHideSceneObjectsViewModel

	/// <summary>
	/// View model of the dialog choosing the scene objects to show and to hide.
	/// </summary>
	public sealed class ShowHideSceneObjectsViewModel : ViewModel
	{
		#region Private Fields

		private List<ISceneObjectReference> sceneObjectReferenceListToHide;

		private List<ISceneObjectReference> sceneObjectReferenceListToShow;

		#endregion

		#region Public Properties

		public List<ISceneObjectReference> SceneObjectReferenceListToHide
		{
			get { return sceneObjectReferenceListToHide; }
			set
			{
				// Reference comparison: assigning the same list instance raises no notice, and
				// edits made inside an assigned list raise none either.
				if (sceneObjectReferenceListToHide == value)
					return;

				sceneObjectReferenceListToHide = value;
				OnPropertyChanged(nameof(SceneObjectReferenceListToHide));
			}
		}

		public List<ISceneObjectReference> SceneObjectReferenceListToShow
		{
			get { return sceneObjectReferenceListToShow; }
			set
			{
				if (sceneObjectReferenceListToShow == value)
					return;

				sceneObjectReferenceListToShow = value;
				OnPropertyChanged(nameof(SceneObjectReferenceListToShow));
			}
		}

		#endregion

		#region Constructors

		public ShowHideSceneObjectsViewModel(string inTitle)
			: base(inTitle)
		{
			// Both lists start null, which the get methods pass on as null rather than as empty
			// lists.
			sceneObjectReferenceListToHide = null;
			sceneObjectReferenceListToShow = null;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Returns a new list in the same order as the references, sized up front; for example
		/// three references give three scene objects. Returns null when no hide list was assigned.
		/// </summary>
		public List<ISceneObject> GetSceneObjectsToHide()
		{
			if (sceneObjectReferenceListToHide == null)
				return null;

			List<ISceneObject> sceneObjects = new List<ISceneObject>(sceneObjectReferenceListToHide.Count);
			for (int i = 0; i < sceneObjectReferenceListToHide.Count; i++)
				sceneObjects.Add(sceneObjectReferenceListToHide[i].SceneObject);

			return sceneObjects;
		}

		/// <summary>
		/// Same as the hide method, applied to the show list.
		/// </summary>
		public List<ISceneObject> GetSceneObjectsToShow()
		{
			if (sceneObjectReferenceListToShow == null)
				return null;

			List<ISceneObject> sceneObjects = new List<ISceneObject>(sceneObjectReferenceListToShow.Count);
			for (int i = 0; i < sceneObjectReferenceListToShow.Count; i++)
				sceneObjects.Add(sceneObjectReferenceListToShow[i].SceneObject);

			return sceneObjects;
		}

		#endregion
	}

	#endregion
}
