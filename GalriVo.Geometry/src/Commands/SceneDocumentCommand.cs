/*
 * Gates a command on the current document being a scene document whose scene holds at least a
 * minimum number of assemblies and of shapes. The constructors subscribe to the store's
 * current-document event. Each document change moves the scene PropertyChanged subscription from
 * the previous scene to the new one and calls Evaluate. Evaluate recounts, stores one pass/fail
 * flag per minimum and raises OnCanExecuteChanged only when a flag flips. CanExecute combines the
 * flags with the base check, and matching scene property changes call Evaluate again.
 */
using System;
using System.ComponentModel;
using System.Linq;

using GalriVo.Base.Commands;
using GalriVo.Base.Documents;
using GalriVo.Geometry.ArFeatures;
using GalriVo.Geometry.Documents;

namespace GalriVo.Geometry.Commands
{
	#region Class SceneDocumentCommand

	/// <summary>
	/// Base class of the commands which can only be executed when the current document is a scene document
	/// holding enough assemblies and shapes.
	/// </summary>
	public abstract class SceneDocumentCommand : Command
	{
		#region Private Fields

		/// <summary>
		/// Result of the last assembly count check; written only by Evaluate and read by
		/// CanExecute.
		/// </summary>
		private bool numberOfAssembliesRequiredInSceneOk;

		/// <summary>
		/// Result of the last shape count check, kept the same way as the assembly flag.
		/// </summary>
		private bool numberOfShapesRequiredInSceneOk;

		#endregion

		#region Protected Properties

		/// <summary>
		/// Gets or sets the minimum number of assemblies required in the scene, or null if none is required.
		/// </summary>
		protected int? NumberOfAssembliesRequiredInScene { get; set; }

		/// <summary>
		/// Gets or sets the minimum number of shapes required in the scene, or null if none is required.
		/// </summary>
		protected int? NumberOfShapesRequiredInScene { get; set; }

		#endregion

		#region Constructors

		protected SceneDocumentCommand(string inIdentifier, string inCategory = null)
			: base(inIdentifier, inCategory)
		{
			// Both flags start false, so the evaluation below reports a change whenever the
			// current scene already meets a minimum. Both minimums default to one. Changing them
			// later takes effect only at the next evaluation, which runs on a document change or a
			// matching scene property change.
			numberOfAssembliesRequiredInSceneOk = false;
			numberOfShapesRequiredInSceneOk = false;
			NumberOfAssembliesRequiredInScene = 1;
			NumberOfShapesRequiredInScene = 1;
			DocumentsStore.Current.CurrentDocumentChanged += OnCurrentDocumentChanged;
			// Observes the current scene and evaluates, as a document change does.
			OnCurrentDocumentChanged(this, new CurrentDocumentChangedEventArgs(null, DocumentsStore.Current.CurrentDocument));
		}

		public SceneDocumentCommand(SceneDocumentCommand inSceneDocumentCommand)
			: base(inSceneDocumentCommand)
		{
			// The flags are reset rather than copied, then evaluated against the current scene.
			numberOfAssembliesRequiredInSceneOk = false;
			numberOfShapesRequiredInSceneOk = false;
			// The minimums are copied from the source command, so the copy is judged by the same
			// thresholds.
			NumberOfAssembliesRequiredInScene = inSceneDocumentCommand.NumberOfAssembliesRequiredInScene;
			NumberOfShapesRequiredInScene = inSceneDocumentCommand.NumberOfShapesRequiredInScene;
			DocumentsStore.Current.CurrentDocumentChanged += OnCurrentDocumentChanged;
			// Observes the current scene and evaluates, as a document change does.
			OnCurrentDocumentChanged(this, new CurrentDocumentChangedEventArgs(null, DocumentsStore.Current.CurrentDocument));
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// True only when the base allows execution and both the assembly and shape checks passed
		/// at the last evaluation.
		/// </summary>
		public override bool CanExecute(object inParameter)
		{
			if (!base.CanExecute(inParameter))
				return false;

			return numberOfAssembliesRequiredInSceneOk && numberOfShapesRequiredInSceneOk;
		}

		#endregion

		#region Private Methods

		private void Evaluate()
		{
			bool changed = false;

			ISceneDocument sceneDocument = DocumentsStore.Current.CurrentDocument as ISceneDocument;
			// Without a scene document or a scene, both flags are cleared, and the change notice
			// is raised only if one of them was set.
			if (sceneDocument == null || sceneDocument.Scene == null)
			{
				if (numberOfAssembliesRequiredInSceneOk)
				{
					changed = true;
					numberOfAssembliesRequiredInSceneOk = false;
				}

				if (numberOfShapesRequiredInSceneOk)
				{
					changed = true;
					numberOfShapesRequiredInSceneOk = false;
				}

				if (changed)
					OnCanExecuteChanged();

				return;
			}

			var scene = sceneDocument.Scene;

			if (NumberOfAssembliesRequiredInScene.HasValue)
			{
				// AR environments count as assemblies, and null lists count as zero; for example
				// no assemblies and two environments give 2, which meets a minimum of 1.
				int assemblyCount = scene.AssemblyList != null ? scene.AssemblyList.Count : 0;
				assemblyCount += scene.ArEnvironmentList != null ? scene.ArEnvironmentList.Count : 0;

				bool assembliesOk = assemblyCount >= NumberOfAssembliesRequiredInScene.Value;
				if (numberOfAssembliesRequiredInSceneOk != assembliesOk)
				{
					changed = true;
					numberOfAssembliesRequiredInSceneOk = assembliesOk;
				}
			}
			else if (!numberOfAssembliesRequiredInSceneOk)
			{
				// A null minimum means no requirement, so the flag is forced true.
				changed = true;
				numberOfAssembliesRequiredInSceneOk = true;
			}

			if (NumberOfShapesRequiredInScene.HasValue)
			{
				// Only the last AR environment contributes planes and meshes to the shape count.
				IArEnvironment lastEnvironment = scene.ArEnvironmentList != null && scene.ArEnvironmentList.Count > 0
					? scene.ArEnvironmentList.Last()
					: null;

				// For example no shapes, one spatial mapping result and a last environment with
				// three plane shapes and no meshes give 4, which meets a minimum of 1.
				int shapeCount = scene.ShapeList != null ? scene.ShapeList.Count : 0;
				shapeCount += scene.SpatialMappingResultList != null ? scene.SpatialMappingResultList.Count : 0;
				shapeCount += lastEnvironment != null && lastEnvironment.Planes != null ? lastEnvironment.Planes.ShapesCount : 0;
				shapeCount += lastEnvironment != null && lastEnvironment.Meshes != null ? lastEnvironment.Meshes.ShapesCount : 0;

				bool shapesOk = shapeCount >= NumberOfShapesRequiredInScene.Value;
				if (numberOfShapesRequiredInSceneOk != shapesOk)
				{
					changed = true;
					numberOfShapesRequiredInSceneOk = shapesOk;
				}
			}
			else if (!numberOfShapesRequiredInSceneOk)
			{
				changed = true;
				numberOfShapesRequiredInSceneOk = true;
			}

			// Listeners are notified once per evaluation, however many flags flipped.
			if (changed)
				OnCanExecuteChanged();
		}

		private void OnCurrentDocumentChanged(object sender, CurrentDocumentChangedEventArgs inE)
		{
			ISceneDocument previousDocument = inE.PreviousDocument as ISceneDocument;
			// The old scene is unhooked and the new one hooked, so only the current scene's
			// changes trigger a new evaluation.
			if (previousDocument != null && previousDocument.Scene != null)
                previousDocument.Scene.PropertyChanged -= OnScenePropertyChanged;

			ISceneDocument currentDocument = inE.CurrentDocument as ISceneDocument;
			if (currentDocument != null && currentDocument.Scene != null)
                currentDocument.Scene.PropertyChanged += OnScenePropertyChanged;

			Evaluate();
		}

		/// <summary>
		/// Re-evaluates only for property names tied to a minimum that is set; any other name is
		/// ignored.
		/// </summary>
		private void OnScenePropertyChanged(object sender, PropertyChangedEventArgs inE)
		{
			// Only these named properties trigger a new evaluation.
			if (NumberOfAssembliesRequiredInScene.HasValue && string.Equals(inE.PropertyName, "AssemblyList", StringComparison.Ordinal))
			{
				Evaluate();
				return;
			}

			if (NumberOfShapesRequiredInScene.HasValue && (string.Equals(inE.PropertyName, "ShapeList", StringComparison.Ordinal)
				|| string.Equals(inE.PropertyName, "SpatialMappingResultList", StringComparison.Ordinal)))
			{
				Evaluate();
				return;
			}

			// ArEnvironmentList changes re-evaluate when a shape minimum is set, because the last
			// environment's planes and meshes feed the shape count.
			if (NumberOfShapesRequiredInScene.HasValue && string.Equals(inE.PropertyName, "ArEnvironmentList", StringComparison.Ordinal))
				Evaluate();
		}

		#endregion
	}

	#endregion
}
