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
	using GalriVo.Geometry.Representations;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Runtime.Serialization;

	/// <summary>
	/// Defines an item defined transformation.
	/// </summary>
	[DataContract, KnownType("GetKnownType")]
	public class ItemDefinedTransformation : Referenceable, IRelationshipTransformation, IEquatable<ItemDefinedTransformation> {
		/// <summary>
		/// The TransformItem1 modifications.
		/// </summary>
		private const PropertyModifications TransformItem1PM =
			PropertyModifications.Unspecified;

		/// <summary>
		/// The TransformItem2 modifications.
		/// </summary>
		private const PropertyModifications TransformItem2PM =
			PropertyModifications.Unspecified;

		/// <summary>
		/// The IsVisible modifications.
		/// </summary>
		private const PropertyModifications IsVisiblePM =
			PropertyModifications.Unspecified;

		/// <summary>
		/// The type identifier.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("A5DB8D35-8DF8-496A-AC27-F559AF9BEDE7");

		/// <summary>
		/// Backing store of the TransformItem1 value.
		/// </summary>
		private IRepresentationItem transformItem1 = null;

		/// <summary>
		/// Backing store of the TransformItem2 value.
		/// </summary>
		private IRepresentationItem transformItem2 = null;

		/// <summary>
		/// Backing store of the IsVisible value.
		/// </summary>
		private bool isVisible = true;

		/// <summary>
		/// Gets or sets TransformItem1 corresponding value.
		/// </summary>
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public IRepresentationItem TransformItem1 {
			get { return transformItem1; }
			set { SetTransformItem1(value, true); }
		}

		/// <summary>
		/// Sets TransformItem1 corresponding value.
		/// </summary>
		/// <param name="inValue">The TransformItem1 value.</param>
		/// <param name="inManageUndoRedo">indicate if undo/redo is to be handle.</param>
		public void SetTransformItem1(IRepresentationItem inValue, bool inManageUndoRedo) {
			// Both item setters raise OnPropertyChanged and go through SetAddress for optional
			// undo/redo. The Raw variants skip both.
			this.SetAddress(transformItem1, inValue, v => {
				transformItem1 = v;
				OnPropertyChanged("TransformItem1", PropertyModifications.Unspecified);
			}, "TransformItem1", inManageUndoRedo);
		}

		/// <summary>
		/// Sets TransformItem1 raw value.
		/// </summary>
		/// <param name="inValue">The TransformItem1 value.</param>
		public void SetTransformItem1Raw(IRepresentationItem inValue) {
			transformItem1 = inValue;
		}

		/// <summary>
		/// Gets or sets TransformItem1 identifier.
		/// </summary>
		[DataMember]
		public int TransformItem1Id {
			get {
				if (transformItem1 == null)
					return -1;
				return transformItem1.RefId;
			}
			set {
				// An id of -1 means "no item". ResolveAddress restores the link from the id after
				// loading.
				ResolveAddress(value, transformItem1, r => transformItem1 = (IRepresentationItem)r, "TransformItem1");
			}
		}

		/// <summary>
		/// Gets or sets TransformItem2 corresponding value.
		/// </summary>
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public IRepresentationItem TransformItem2 {
			get { return transformItem2; }
			set { SetTransformItem2(value, true); }
		}

		/// <summary>
		/// Sets TransformItem2 corresponding value.
		/// </summary>
		/// <param name="inValue">The TransformItem2 value.</param>
		/// <param name="inManageUndoRedo">indicate if undo/redo is to be handle.</param>
		public void SetTransformItem2(IRepresentationItem inValue, bool inManageUndoRedo) {
			this.SetAddress(transformItem2, inValue, v => {
				transformItem2 = v;
				OnPropertyChanged("TransformItem2", PropertyModifications.Unspecified);
			}, "TransformItem2", inManageUndoRedo);
		}

		/// <summary>
		/// Sets TransformItem2 raw value.
		/// </summary>
		/// <param name="inValue">The TransformItem2 value.</param>
		public void SetTransformItem2Raw(IRepresentationItem inValue) {
			transformItem2 = inValue;
		}

		/// <summary>
		/// Gets or sets TransformItem2 identifier.
		/// </summary>
		[DataMember]
		public int TransformItem2Id {
			get {
				if (transformItem2 == null)
					return -1;
				return transformItem2.RefId;
			}
			set {
				ResolveAddress(value, transformItem2, r => transformItem2 = (IRepresentationItem)r, "TransformItem2");
			}
		}

		/// <summary>
		/// Gets or sets IsVisible corresponding value.
		/// </summary>
		[DataMember(EmitDefaultValue = true)]
		[DefaultValue(true)]
		public bool IsVisible {
			get { return isVisible; }
			set { SetIsVisible(value, true); }
		}

		/// <summary>
		/// Sets IsVisible corresponding value.
		/// </summary>
		/// <param name="inValue">The IsVisible value.</param>
		/// <param name="inManageUndoRedo">indicate if undo/redo is to be handle.</param>
		public void SetIsVisible(bool inValue, bool inManageUndoRedo) {
			this.SetValue(isVisible, inValue, v => {
				isVisible = v;
				OnPropertyChanged("IsVisible", PropertyModifications.Unspecified);
			}, "IsVisible", inManageUndoRedo);
		}

		/// <summary>
		/// Sets IsVisible raw value.
		/// </summary>
		/// <param name="inValue">The IsVisible value.</param>
		public void SetIsVisibleRaw(bool inValue) {
			isVisible = inValue;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ItemDefinedTransformation"/> class.
		/// </summary>
		public ItemDefinedTransformation() {
			transformItem1 = null;
			transformItem2 = null;
			isVisible = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ItemDefinedTransformation"/> class.
		/// </summary>
		/// <param name="inTransformItem1">The TransformItem1.</param>
		/// <param name="inTransformItem2">The TransformItem2.</param>
		public ItemDefinedTransformation(IRepresentationItem inTransformItem1, IRepresentationItem inTransformItem2) {
			// Assigns directly, so construction records no undo step and raises no change.
			transformItem1 = inTransformItem1;
			transformItem2 = inTransformItem2;
			isVisible = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ItemDefinedTransformation"/> class.
		/// </summary>
		/// <param name="inReader">The reader.</param>
		protected ItemDefinedTransformation(IReader inReader)
			: base(inReader) {
			inReader.ReadAddress<IRepresentationItem>("TransformItem1", this, r => transformItem1 = r);
			inReader.ReadAddress<IRepresentationItem>("TransformItem2", this, r => transformItem2 = r);
			// Files older than 1.0.69 carry no IsVisible entry. Reading one from them would
			// misread the stream, so such files load as visible.
			if (inReader.FileVersion.IsBefore(1, 0, 69))
				isVisible = true;
			else
				isVisible = inReader.ReadBool("IsVisible");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ItemDefinedTransformation"/> class.
		/// </summary>
		/// <param name="inItemDefinedTransformation">The in item defined transformation.</param>
		public ItemDefinedTransformation(ItemDefinedTransformation inItemDefinedTransformation)
			: this(inItemDefinedTransformation, null) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="ItemDefinedTransformation"/> class.
		/// </summary>
		/// <param name="inItemDefinedTransformation">The in item defined transformation.</param>
		/// <param name="inInfos">The in infos.</param>
		public ItemDefinedTransformation(ItemDefinedTransformation inItemDefinedTransformation, CopyingInfos inInfos)
			: base(inItemDefinedTransformation, inInfos) {
			// A null second item is kept as null instead of going through Copy. The first item is
			// passed to Copy even when null.
			transformItem1 = inInfos != null ? inInfos.Copy(inItemDefinedTransformation.transformItem1) : inItemDefinedTransformation.transformItem1;
			transformItem2 = inInfos != null && inItemDefinedTransformation.transformItem2 != null ? inInfos.Copy(inItemDefinedTransformation.transformItem2) : inItemDefinedTransformation.transformItem2;
			isVisible = inItemDefinedTransformation.isVisible;
		}

		#region Object members
		public override bool Equals(object obj) {
			return Equals(obj as ItemDefinedTransformation);
		}

		public override int GetHashCode() {
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}
		#endregion

		#region IReferenceable members
		/// <summary>
		/// Unreferences this instance.
		/// </summary>
		/// <param name="inManageUndoRedo">If <c>true</c>, undo/redo is managed.</param>
		public override void Unreference(bool inManageUndoRedo) {
			SetTransformItem1(null, inManageUndoRedo);
			SetTransformItem2(null, inManageUndoRedo);
			base.Unreference(inManageUndoRedo);
		}
		#endregion

		#region Editable members
		protected override IEnumerable<IEditable> GetReferencedItems() {
			foreach (IEditable edit in base.GetReferencedItems())
				yield return edit;
			if (transformItem1 != null)
				yield return transformItem1;
			if (transformItem2 != null)
				yield return transformItem2;
		}
		#endregion

		#region IRelationshipTransformation members
		/// <summary>
		/// Gets the relationship transformation frame.
		/// </summary>
		/// <returns>The relationship transformation frame.</returns>
		public Frame GetRelationshipTransformationFrame() {
			// A missing item counts as the world frame OXYZ. With both items null, the result is
			// OXYZ relative to OXYZ.
			Frame f1 = transformItem1 != null ? transformItem1.GetItemDefinedTransformationFrame() : Frame.OXYZ;
			Frame f2 = transformItem2 != null ? transformItem2.GetItemDefinedTransformationFrame() : Frame.OXYZ;
			// The order matters: swapping the items gives the inverse relation, which is why
			// Reverse exists.
			return f1.ToRelative(f2);
		}

		/// <summary>
		/// Reverses the two items.
		/// </summary>
		public void Reverse() {
			IRepresentationItem tmp = transformItem1;
			// Uses the public setters, so reversal is two undoable steps with two change
			// notifications. The old first item is kept in tmp because the first assignment
			// overwrites it.
			TransformItem1 = transformItem2;
			TransformItem2 = tmp;
		}

		/// <summary>
		/// Reverses the two items raw.
		/// </summary>
		public void ReverseRaw() {
			// Swaps the fields with no undo record and no notification.
			IRepresentationItem tmp = transformItem1;
			transformItem1 = transformItem2;
			transformItem2 = tmp;
		}

		/// <summary>
		/// Gets the source.
		/// </summary>
		/// <returns>The source.</returns>
		public IRepresentationItem GetSource() {
			return transformItem1;
		}

		/// <summary>
		/// Gets the destination.
		/// </summary>
		/// <returns>The destination.</returns>
		public IRepresentationItem GetDestination() {
			return transformItem2;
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
			ItemDefinedTransformation otherItemDefinedTransformation = inOther as ItemDefinedTransformation;
			if (otherItemDefinedTransformation == null)
				return false;
			if (!Editable.AreSimilar(transformItem1, otherItemDefinedTransformation.transformItem1))
				return false;
			if (!Editable.AreSimilar(transformItem2, otherItemDefinedTransformation.transformItem2))
				return false;
			// Visibility is part of both similarity and equality.
			if (isVisible != otherItemDefinedTransformation.isVisible)
				return false;
			return base.IsSimilar(otherItemDefinedTransformation);
		}
		#endregion

		#region IEquatable<ItemDefinedTransformation> members
		/// <summary>
		/// Determines whether the specified <see cref="ItemDefinedTransformation"/> is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="ItemDefinedTransformation"/> to compare with this instance.</param>
		/// <returns>
		/// 	<c>true</c> if the specified <see cref="ItemDefinedTransformation"/> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public bool Equals(ItemDefinedTransformation other) {
			if (other == null)
				return false;
			if (!ReferenceEquals(transformItem1, other.transformItem1))
				return false;
			if (!ReferenceEquals(transformItem2, other.transformItem2))
				return false;
			if (isVisible != other.isVisible)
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
			ItemDefinedTransformation otherItemDefinedTransformation = inOther as ItemDefinedTransformation;
			if (otherItemDefinedTransformation == null)
				return false;

			bool modified = false;
			if (!ReferenceEquals(transformItem1, otherItemDefinedTransformation.transformItem1)) {
				// Each differing field is set through its public setter, so equalising is
				// undoable.
				TransformItem1 = otherItemDefinedTransformation.transformItem1;
				modified = true;
			}
			if (!ReferenceEquals(transformItem2, otherItemDefinedTransformation.transformItem2)) {
				TransformItem2 = otherItemDefinedTransformation.transformItem2;
				modified = true;
			}
			if (isVisible != otherItemDefinedTransformation.isVisible) {
				IsVisible = otherItemDefinedTransformation.isVisible;
				modified = true;
			}
			// The non-short-circuit | makes sure the base is always equalised.
			return modified | base.Equalise(inOther);
		}
		#endregion

		#region ICopyable members
		/// <summary>
		/// Replaces the reference.
		/// </summary>
		/// <param name="inOther">The other.</param>
		/// <param name="inInfos">The replace infos.</param>
		/// <returns>
		/// True if the instance was modified.
		/// </returns>
		public override bool Replace(object inOther, ReplacingInfos inInfos) {
			ItemDefinedTransformation otherItemDefinedTransformation = inOther as ItemDefinedTransformation;
			if (otherItemDefinedTransformation == null)
				return false;
			return base.Replace(otherItemDefinedTransformation, inInfos);
		}
		#endregion

		#region IReplaceable members
		public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos) {
			bool replaced = inInfos.Replace(this, transformItem1, inOld, inNew, (v, b) => SetTransformItem1(v, b));
			// Uses |= so both items are checked for replacement, even when the first one already
			// matched.
			replaced |= inInfos.Replace(this, transformItem2, inOld, inNew, (v, b) => SetTransformItem2(v, b));
			return replaced | base.ReplaceReference(inOld, inNew, inInfos);
		}
		#endregion

		#region IKnowObject members
		/// <summary>
		/// Get all the known types for the well being of the serialization.
		/// </summary>
		/// <returns>A collection containing all the known types.</returns>
		[Preserve]
		private static IEnumerable<Type> GetKnownType() {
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
			return delegate { return new ItemDefinedTransformation(); };
		}

		/// <summary>
		/// Gets the instanciate with reader known object delegate.
		/// </summary>
		/// <returns>The instanciate with reader known object delegate.</returns>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() {
			return delegate(IReader reader) { return new ItemDefinedTransformation(reader); };
		}

		/// <summary>
		/// Get all the known types for the well being of the serialization.
		/// </summary>
		/// <returns>A collection containing all the known types.</returns>
		public override Type[] GetKnownTypes() {
			return new Type[] { typeof(ItemDefinedTransformation) };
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
			return new ItemDefinedTransformation(this);
		}
		#endregion

		#region ICopyable members
		/// <summary>
		/// Copies the instance using the specified copying information.
		/// </summary>
		/// <param name="inInfos">The copy information.</param>
		/// <returns>A copy of the instance.</returns>
		public override object Copy(CopyingInfos inInfos) {
			return new ItemDefinedTransformation(this, inInfos);
		}
		#endregion

		#region IWritable members
		protected override long WriteRaw(IWriter inWriter) {
			long writtenBytes = base.WriteRaw(inWriter);
			// The field order here must match ReadRaw and the reader constructor: items 1 and 2,
			// then IsVisible.
			writtenBytes += inWriter.WriteAddress("TransformItem1", transformItem1);
			writtenBytes += inWriter.WriteAddress("TransformItem2", transformItem2);
			writtenBytes += inWriter.WriteBool("IsVisible", isVisible);
			return writtenBytes;
		}
		#endregion

		#region IReadable members
		protected override void ReadRaw(IReader inReader) {
			base.ReadRaw(inReader);
			inReader.ReadAddress<IRepresentationItem>("TransformItem1", this, r => transformItem1 = r);
			inReader.ReadAddress<IRepresentationItem>("TransformItem2", this, r => transformItem2 = r);
			// Kept identical to the reader constructor so both loading paths handle old files the
			// same way.
			if (inReader.FileVersion.IsBefore(1, 0, 69))
				isVisible = true;
			else
				isVisible = inReader.ReadBool("IsVisible");
		}
		#endregion
	}
}
