/*
 * Turns a 3D hit into a toggled selection. MakeSelection checks that the hit's scene object and
 * reference have the types this maker handles. It then asks the subclass to build a selection and
 * passes it to a predicate. If the predicate agrees, it builds the selection again and reverses it
 * in the current view's selection manager. The predicate comes from the constructor used: a
 * caller's delegate, a decorator, or a default that only rejects null. A copy shares the
 * original's predicate, decorator and scene-object sets.
 */
#region

using System.Collections.Generic;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.UI;
using GalriVo.Base.Editables;

#endregion

namespace GalriVo.Geometry.SelectionsMakers
{
	public abstract class SelectionMaker<TSelectedObject, TReference, TSelection> : ISelectionMaker
		where TSelectedObject : class, ISceneObject
		where TReference : class, IReference
		where TSelection : class, ISelection3D
	{
		/// <summary>
		/// Consulted in MakeSelection before anything is applied; returning false drops the hit.
		/// </summary>
		protected readonly CreateSelectionFromHitDelegate<TSelection> CreateSelectionFromHit;
		private readonly ISelectionMakerDecorator<TSelection> decorator;
		private SelectionColor color = SelectionColor.First;
		/// <summary>
		/// These three filters and the custom check are held and copied for callers; MakeSelection
		/// here does not consult them.
		/// </summary>
		private HashSet<ISceneObject> acceptedSceneObjects;
		private HashSet<ISceneObject> rejectedSceneObjects;
		private SceneObjectAttributes rejectedAttributesFilter;
		private System.Func<ISceneObject, bool> customSceneObjectCheckMethod;

		public abstract SelectionMaker<TSelectedObject, TReference, TSelection> Clone();

		public abstract Highlight3DTopologyFilters AcceptedTopologies { get; }

		protected SelectionMaker()
		{
			this.CreateSelectionFromHit = new CreateSelectionFromHitDelegate<TSelection>(this.CanCreateSelectionFromHit);
			this.decorator = null;
			this.acceptedSceneObjects = null;
			this.rejectedSceneObjects = null;
			this.rejectedAttributesFilter = SceneObjectAttributes.None;
			this.customSceneObjectCheckMethod = null;
		}

		protected SelectionMaker(CreateSelectionFromHitDelegate<TSelection> inCreateSelectionFromHitDelegate)
		{
			// A null delegate falls back to the default check, so the field is never null on this
			// path.
			this.CreateSelectionFromHit = (inCreateSelectionFromHitDelegate == null) ? new CreateSelectionFromHitDelegate<TSelection>(this.CanCreateSelectionFromHit) : inCreateSelectionFromHitDelegate;
			this.decorator = null;
			this.acceptedSceneObjects = null;
			this.rejectedSceneObjects = null;
			this.rejectedAttributesFilter = SceneObjectAttributes.None;
			this.customSceneObjectCheckMethod = null;
		}

		protected SelectionMaker(ISelectionMakerDecorator<TSelection> inDecorator)
		{
			// inDecorator must not be null, since its method is bound here; the custom check
			// method is left at its default null.
			this.CreateSelectionFromHit = new CreateSelectionFromHitDelegate<TSelection>(inDecorator.CanCreateSelectionFromHit);
			this.decorator = inDecorator;
			this.acceptedSceneObjects = null;
			this.rejectedSceneObjects = null;
			this.rejectedAttributesFilter = SceneObjectAttributes.None;
		}

		protected SelectionMaker(SelectionMaker<TSelectedObject, TReference, TSelection> inSelectionMaker)
		{
			// Field values are copied directly, so both makers share the same delegate, decorator
			// and HashSet instances.
			this.color = inSelectionMaker.color;
			this.CreateSelectionFromHit = inSelectionMaker.CreateSelectionFromHit;
			this.decorator = inSelectionMaker.decorator;
			this.acceptedSceneObjects = inSelectionMaker.AcceptedSceneObjects;
			this.rejectedSceneObjects = inSelectionMaker.rejectedSceneObjects;
			this.rejectedAttributesFilter = inSelectionMaker.RejectedAttributesFilter;
			this.customSceneObjectCheckMethod = inSelectionMaker.CustomSceneObjectCheckMethod;
		}

		ISelectionMaker ISelectionMaker.Clone()
		{
			// Forwards to the typed Clone, so the subclass decides the concrete copy.
			return this.Clone();
		}

		public SelectionColor Color
		{
			get { return this.color; }
			set { this.color = value; }
		}

		public HashSet<ISceneObject> AcceptedSceneObjects
		{
			get { return this.acceptedSceneObjects; }
			set { this.acceptedSceneObjects = value; }
		}

		public HashSet<ISceneObject> RejectedSceneObjects
		{
			get { return this.rejectedSceneObjects; }
			set { this.rejectedSceneObjects = value; }
		}

		public SceneObjectAttributes RejectedAttributesFilter
		{
			get { return this.rejectedAttributesFilter; }
			set { this.rejectedAttributesFilter = value; }
		}

		public System.Func<ISceneObject, bool> CustomSceneObjectCheckMethod
		{
			get { return customSceneObjectCheckMethod; }
			set { customSceneObjectCheckMethod = value; }
		}

		public virtual void MakeSelection(Hit inHit)
		{
			// A hit with no reference, or with a scene object or reference of another type, is
			// ignored silently.
			if (inHit.HitObjectReference == null)
				return;

			if (!(inHit.HitSceneObject is TSelectedObject selectedObject))
				return;

			if (!(inHit.HitObjectReference is TReference reference))
				return;

			
			// This selection is used only by the predicate; CreateSelection builds a fresh one for
			// the selection manager.
			TSelection selection = this.GenerateSelection(inHit, selectedObject, reference);
			if (selection == null)
				return;

			if (!this.CreateSelectionFromHit(inHit, selection))
				return;

			this.CreateSelection(inHit, selectedObject, reference);
		}

		public abstract TSelection GenerateSelection(Hit inHit, TSelectedObject inSceneObject, TReference inReference);

		protected virtual void CreateSelection(Hit inHit, TSelectedObject inSceneObject, TReference inReference)
		{
			// Reverse receives a newly generated selection, so the toggle works on the object and
			// reference rather than on the instance checked above.
			View3DContext.Current.Selection3dManager.Reverse(GenerateSelection(inHit, inSceneObject, inReference));
		}

		private bool CanCreateSelectionFromHit(Hit inHit, TSelection inSelection)
		{
			// Default predicate: any non-null selection may be applied.
			return inSelection != null;
		}
	}
}
