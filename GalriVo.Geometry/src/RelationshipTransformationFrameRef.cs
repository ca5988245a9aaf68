namespace GalriVo.Geometry {
	using GalriVo.Base;
	using GalriVo.Base.Actions;
	using GalriVo.Base.Attributes;
	using GalriVo.Base.Context;
	using GalriVo.Base.Editables;
	using GalriVo.Base.Geometry;
	using GalriVo.Base.RW.Serializers;
	using GalriVo.Base.Types;
	using GalriVo.Geometry.Animations;
	using GalriVo.Geometry.Macros;
	using GalriVo.Geometry.Mechanisms;
	using GalriVo.Geometry.Scenes;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Runtime.Serialization;

	/// <summary>
	/// Frame reference whose frame is taken from a relationship transformation. It holds one
	/// address, the transformation, which is written, read, copied, replaced and compared by
	/// reference.
	/// </summary>
	[DataContract, KnownType("GetKnownType")]
	public sealed class RelationshipTransformationFrameRef : FrameRef, IEquatable<RelationshipTransformationFrameRef> {
		/// <summary>
		/// The Transformation modifications.
		/// </summary>
		private const PropertyModifications TransformationPM =
			PropertyModifications.Unspecified;

		/// <summary>
		/// The type identifier.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("7A5AAFD8-4399-4BA4-94E7-6ACFE83F21BA");

		/// <summary>
		/// Backing store of the Transformation value.
		/// </summary>
		private IRelationshipTransformation transformation = null;

		/// <summary>
		/// Gets or sets Transformation corresponding value.
		/// </summary>
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public IRelationshipTransformation Transformation {
			get { return transformation; }
			set { SetTransformation(value, true); }
		}

		/// <summary>
		/// Sets Transformation corresponding value.
		/// </summary>
		/// <param name="inValue">The Transformation value.</param>
		/// <param name="inManageUndoRedo">indicate if undo/redo is to be handle.</param>
		public void SetTransformation(IRelationshipTransformation inValue, bool inManageUndoRedo) {
			// Routes through SetAddress so that, when undo/redo is managed, the change can be
			// recorded. The callback raises a frame change and not a plain property change,
			// because moving the transformation moves the frame itself.
			this.SetAddress(transformation, inValue, v => {
				transformation = v;
				OnFrameChanged("Transformation");
			}, "Transformation", inManageUndoRedo);
		}

		/// <summary>
		/// Sets Transformation raw value.
		/// </summary>
		/// <param name="inValue">The Transformation value.</param>
		public void SetTransformationRaw(IRelationshipTransformation inValue) {
			// Bypasses undo/redo and raises no change notification. It is meant for loading or
			// rebuilding, where observers must not react.
			transformation = inValue;
		}

		/// <summary>
		/// Gets or sets Transformation identifier.
		/// </summary>
		[DataMember]
		public int TransformationId {
			get {
				// -1 stands for "no transformation" in the data contract. The setter hands the id
				// to ResolveAddress rather than assigning, so the link is restored from the id.
				if (transformation == null)
					return -1;
				return transformation.RefId;
			}
			set {
				ResolveAddress(value, transformation, r => transformation = (IRelationshipTransformation)r, "Transformation");
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RelationshipTransformationFrameRef"/> class.
		/// </summary>
		public RelationshipTransformationFrameRef() {
			transformation = null;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RelationshipTransformationFrameRef"/> class.
		/// </summary>
		/// <param name="inReader">The reader.</param>
		private RelationshipTransformationFrameRef(IReader inReader)
			: base(inReader) {
			// Reads through an address callback, so the field may be assigned only after other
			// objects are resolved, not during this constructor.
			inReader.ReadAddress<IRelationshipTransformation>("Transformation", this, r => transformation = r);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RelationshipTransformationFrameRef"/> class.
		/// </summary>
		/// <param name="inRelationshipTransformationFrameRef">The in relationship transformation frame ref.</param>
		public RelationshipTransformationFrameRef(RelationshipTransformationFrameRef inRelationshipTransformationFrameRef)
			: this(inRelationshipTransformationFrameRef, null) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="RelationshipTransformationFrameRef"/> class.
		/// </summary>
		/// <param name="inRelationshipTransformationFrameRef">The in relationship transformation frame ref.</param>
		/// <param name="inInfos">The in infos.</param>
		public RelationshipTransformationFrameRef(RelationshipTransformationFrameRef inRelationshipTransformationFrameRef, CopyingInfos inInfos)
			: base(inRelationshipTransformationFrameRef, inInfos) {
			// With copying infos, the transformation goes through the copy map, so a copied graph
			// points at its own copy. Without them, the copy shares the same transformation
			// instance.
			transformation = inInfos != null ? inInfos.Copy(inRelationshipTransformationFrameRef.transformation) : inRelationshipTransformationFrameRef.transformation;
		}

		#region Object members
		public override bool Equals(object obj) {
			// Equality is by type and referenced transformation identity. The hash code stays per
			// instance, so equal objects may hash differently. Hashed collections therefore behave
			// by identity.
			return Equals(obj as RelationshipTransformationFrameRef);
		}

		public override int GetHashCode() {
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}
		#endregion

		#region IFrameRef members
		/// <summary>
		/// Gets a value indicating if the instance is a basic frame reference.
		/// </summary>
		/// <value>True if the instance is a basic frame reference, false otherwise.</value>
		public override bool IsBasic {
			get { return false; }
		}

		/// <summary>
		/// Gets a value indicating if the instance is a constrains provider frame reference.
		/// </summary>
		/// <value>True if the instance is a constrains provider frame reference, false otherwise.</value>
		public override IConstrainsProvider IsConstrainsProvider {
			get { return null; }
		}

		/// <summary>
		/// Create a frame reference macro action.
		/// </summary>
		/// <param name="inPositionableSceneObject">The in positionable scene object.</param>
		/// <returns>The frame reference macro action.</returns>
		public override IFrameRefMacroAction CreateMacroAction(IPositionableSceneObject inPositionableSceneObject) {
			// This frame reference cannot be rebuilt through a macro action, so callers must not
			// ask it for one.
			throw new InvalidOperationException("Can not create IFrameRefMacroAction from RelationshipTransformationFrameRef");
		}

		/// <summary>
		/// Unreferences this instance.
		/// </summary>
		/// <param name="inManageUndoRedo">If <c>true</c>, undo/redo is managed.</param>
		public override void Unreference(bool inManageUndoRedo) {
			// Drops the own address before the base one, with the same undo/redo choice, so both
			// steps are recorded together or not at all.
			SetTransformation(null, inManageUndoRedo);
			base.Unreference(inManageUndoRedo);
		}
		#endregion

		#region Editable members
		protected override IEnumerable<IEditable> GetReferencedItems() {
			foreach (IEditable edit in base.GetReferencedItems())
				yield return edit;
			if (transformation != null)
				yield return transformation;
		}
		#endregion

		#region Frame members
		/// <summary>
		/// Gets the frame.
		/// </summary>
		/// <returns>A frame instance.</returns>
		protected override Frame GetFrame() {
			// GetFrame has no fallback. A frame is only available once a transformation is set.
			if (transformation == null)
				throw new InvalidOperationException(GetType().FullName + " : Can not get frame if Transformation is null.");
			return transformation.GetRelationshipTransformationFrame();
		}
		#endregion

		#region ISimilar members
		/// <summary>
		/// Determines whether the specified instance is similar.
		/// </summary>
		/// <param name="inOther">The in other.</param>
		/// <returns>
		/// 	<c>true</c> if the specified instance is similar; otherwise, <c>false</c>.
		/// </returns>
		public override bool IsSimilar(object inOther) {
			RelationshipTransformationFrameRef otherRelationshipTransformationFrameRef = inOther as RelationshipTransformationFrameRef;
			if (otherRelationshipTransformationFrameRef == null)
				return false;
			// Similarity compares the transformations by similarity, not identity, unlike Equals
			// below, which requires the same instance.
			if (!Editable.AreSimilar(transformation, otherRelationshipTransformationFrameRef.transformation))
				return false;
			return base.IsSimilar(otherRelationshipTransformationFrameRef);
		}
		#endregion

		#region IEquatable<RelationshipTransformationFrameRef> members
		/// <summary>
		/// Determines whether the specified <see cref="RelationshipTransformationFrameRef"/> is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="RelationshipTransformationFrameRef"/> to compare with this instance.</param>
		/// <returns>
		/// 	<c>true</c> if the specified <see cref="RelationshipTransformationFrameRef"/> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public bool Equals(RelationshipTransformationFrameRef other) {
			if (other == null)
				return false;
			if (!ReferenceEquals(transformation, other.transformation))
				return false;
			return base.Equals(other);
		}
		#endregion

		#region IEqualisable members
		/// <summary>
		/// Equalises the current instance with the parameter.
		/// </summary>
		/// <param name="inOther">The in other.</param>
		/// <returns>
		/// 	<c>true</c> if the current instance is modified, otherwise <c>false</c>.
		/// </returns>
		public override bool Equalise(object inOther) {
			RelationshipTransformationFrameRef otherRelationshipTransformationFrameRef = inOther as RelationshipTransformationFrameRef;
			if (otherRelationshipTransformationFrameRef == null)
				return false;

			bool modified = false;
			if (!ReferenceEquals(transformation, otherRelationshipTransformationFrameRef.transformation)) {
				// Goes through the public setter, so equalising is undoable and raises a frame
				// change.
				Transformation = otherRelationshipTransformationFrameRef.transformation;
				modified = true;
			}
			// Uses the non-short-circuit | so the base part is always equalised, even when this
			// level already changed.
			return modified | base.Equalise(inOther);
		}
		#endregion

		#region IKnowObject members
		/// <summary>
		/// Get all the known types for the well being of the serialization.
		/// </summary>
		/// <returns>A collection containing all the known types.</returns>
		[Preserve]
		private static IEnumerable<Type> GetKnownType() {
			// Known types come from the application context at serialization time. The context
			// must be set up before any contract serialization.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		/// <summary>
		/// Gets the type guid of this instance.
		/// </summary>
		/// <returns>The guid.</returns>
		public override Guid GetTypeIdentifier() {
			return TypeIdentifier;
		}

		/// <summary>
		/// Gets the instanciate known object delegate.
		/// </summary>
		/// <returns>The instanciate known object delegate.</returns>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() {
			return delegate { return new RelationshipTransformationFrameRef(); };
		}

		/// <summary>
		/// Gets the instanciate with reader known object delegate.
		/// </summary>
		/// <returns>The instanciate with reader known object delegate.</returns>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() {
			return delegate(IReader reader) { return new RelationshipTransformationFrameRef(reader); };
		}

		/// <summary>
		/// Get all the known types for the well being of the serialization.
		/// </summary>
		/// <returns>A collection containing all the known types.</returns>
		public override Type[] GetKnownTypes() {
			return new Type[] { typeof(RelationshipTransformationFrameRef) };
		}
		#endregion

		#region ICloneable members
		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>
		/// A new object that is a copy of this instance.
		/// </returns>
		public override object Clone() {
			// Clone passes no copying infos, so the clone shares the transformation.
			return new RelationshipTransformationFrameRef(this);
		}
		#endregion

		#region ICopyable members
		/// <summary>
		/// Copies the instance using the specified copying information.
		/// </summary>
		/// <param name="inInfos">The copy information.</param>
		/// <returns>A copy of the instance.</returns>
		public override object Copy(CopyingInfos inInfos) {
			return new RelationshipTransformationFrameRef(this, inInfos);
		}

		/// <summary>
		/// Replaces the reference.
		/// </summary>
		/// <param name="inOther">The other.</param>
		/// <param name="inInfos">The replace infos.</param>
		/// <returns>
		/// True if the instance was modified.
		/// </returns>
		public override bool Replace(object inOther, ReplacingInfos inInfos) {
			RelationshipTransformationFrameRef otherRelationshipTransformationFrameRef = inOther as RelationshipTransformationFrameRef;
			if (otherRelationshipTransformationFrameRef == null)
				return false;
			// Only the base part is replaced here. The transformation is swapped through
			// ReplaceReference.
			return base.Replace(otherRelationshipTransformationFrameRef, inInfos);
		}
		#endregion

		#region IReplaceable members
		public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos) {
			// The replacement goes through SetTransformation, so the replacing infos decide
			// undo/redo handling.
			bool replaced = inInfos.Replace(this, transformation, inOld, inNew, (v, b) => SetTransformation(v, b));

			return replaced | base.ReplaceReference(inOld, inNew, inInfos);
		}
		#endregion

		#region IWritable members
		protected override long WriteRaw(IWriter inWriter) {
			long writtenBytes = base.WriteRaw(inWriter);
			// The write order must match ReadRaw and the reader constructor: base fields first,
			// then the "Transformation" address.
			writtenBytes += inWriter.WriteAddress("Transformation", transformation);
			return writtenBytes;
		}
		#endregion

		#region IReadable members
		protected override void ReadRaw(IReader inReader) {
			base.ReadRaw(inReader);
			inReader.ReadAddress<IRelationshipTransformation>("Transformation", this, r => transformation = r);
		}
		#endregion
	}
}
