/*
 * Keyframe that moves something along a referenced direction by a signed distance at a given time.
 * The direction is held as a reference to a direction provider and ties into the editable
 * reference machinery. It is reported through the referenced-item lists, cleared by Unreference,
 * copied or cloned with the frame, and serialized as a reference after Time and before Value.
 * GetAbsoluteTranslation combines the resolved direction and the distance into one vector.
 */
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Providers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Animations.KeyFrames {
	[DebuggerDisplay("TranslationByDirectionKeyFrame Value={Value}")]
	public class TranslationByDirectionKeyFrame : KeyFrame, IEquatable<TranslationByDirectionKeyFrame> {
		private static readonly Guid TypeIdentifier = new Guid("88C82344-E919-48E7-8D8E-B205A951DCF0");
		/// <summary>
		/// Direction changes are raised, registered and read back with Update1, whereas Value
		/// changes use All.
		/// </summary>
		private const PropertyModifications DirectionPM = PropertyModifications.Update1;

		private IDirectionProviderReference directionRef;
		private double value;

		/// <summary>
		/// Not a data member; the direction is persisted through WriteRaw's WriteReference.
		/// </summary>
		[IgnoreEntityFramework, IgnoreDataMember]
		public IDirectionProviderReference Direction {
			get => directionRef;
			set => SetDirectionRef(value, true); }
		/// <summary>
		/// Stores the reference with no undo entry or notification, unlike SetDirectionRef.
		/// </summary>
		public void SetDirectionRaw(IDirectionProviderReference inValue) {
			directionRef = inValue;
		}
		public void SetDirectionRef(IDirectionProviderReference inValue, bool inManageUndoRedo) {
			// SetReference is given DirectionPM, and the delegate raises the Direction change with
			// the same modification flag.
			this.SetReference(directionRef, inValue, delegate (IDirectionProviderReference v) {
				directionRef = v;
				OnPropertyChanged(nameof(Direction), DirectionPM);
			}, nameof(Direction), DirectionPM, inManageUndoRedo);
		}

		[DataMember]
		public double Value {
			get => value;
			set => SetValue(value, true);
		}
		public void SetValue(double inValue, bool inManageUndoRedo) {
			this.SetValue(value, inValue, delegate (double v) {
				value = v;
				OnPropertyChanged(nameof(Value), PropertyModifications.All);
			}, nameof(Value), inManageUndoRedo);
		}
		public void SetValueRaw(double inValue) {
			value = inValue;
		}

		/// <summary>Default constructor. Use build to initialize internal value</summary>
		public TranslationByDirectionKeyFrame() {
			directionRef = null;
			value = 0;
		}
		public TranslationByDirectionKeyFrame(float inTime, double inValue) : base(inTime) {
			directionRef = null;
			value = inValue;
		}
		public TranslationByDirectionKeyFrame(IReader inReader) : base(inReader) {
			// The reader gets this frame as owner along with DirectionPM, the same flag used when
			// the reference is set; the direction is read before Value, matching WriteRaw.
			directionRef = inReader.ReadReference<IDirectionProviderReference>(nameof(Direction), this, DirectionPM);
			value = inReader.ReadDouble(nameof(Value));
		}
		/// <summary>Clone constructor. Called using reflection</summary>
		public TranslationByDirectionKeyFrame(TranslationByDirectionKeyFrame inTranslationByDirectionKeyFrame) : this(inTranslationByDirectionKeyFrame, null) { }
		public TranslationByDirectionKeyFrame(TranslationByDirectionKeyFrame inTranslationByDirectionKeyFrame, CopyingInfos inInfos) : base(inTranslationByDirectionKeyFrame, inInfos) {
			// With no copying infos, as from Clone, the reference is cloned with this frame as its
			// new owner; otherwise it is copied under the infos. A null reference stays null
			// either way.
			if (inInfos is null)
				directionRef = inTranslationByDirectionKeyFrame.directionRef == null ? null : (IDirectionProviderReference)inTranslationByDirectionKeyFrame.directionRef.Clone(this);
			else
				directionRef = inTranslationByDirectionKeyFrame.directionRef is null ? null : (IDirectionProviderReference)inTranslationByDirectionKeyFrame.directionRef.Copy(inInfos);
			value = inTranslationByDirectionKeyFrame.value;
		}

		public override bool Equals(object obj) => Equals(obj as TranslationByDirectionKeyFrame);
		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

		/// <summary>
		/// Drops the direction through the undo-aware setter before the base class unreferences.
		/// </summary>
		public override void Unreference(bool inManageUndoRedo) {
			SetDirectionRef(null, inManageUndoRedo);
			base.Unreference(inManageUndoRedo);
		}

		public Vector GetAbsoluteTranslation() {
			if (directionRef is null)
				return Vector.V0;
			// The direction vector is scaled by the distance, so direction (1, 0, 0) with value -2
			// gives (-2, 0, 0); the point output is discarded.
			return directionRef.GetAbsoluteDirection(ProvidedDirectionType.Unknown, out Point _) * value;
		}

		/// <summary>
		/// Base items come first, then whatever the direction reference points to; with no
		/// direction, only the base items appear.
		/// </summary>
		protected override IEnumerable<IEditable> GetReferencedItems() {
			foreach (var item in base.GetReferencedItems())
				yield return item;
			if (!(directionRef is null))
				foreach (var i in directionRef.ReferencedItems)
					yield return i;
		}
		protected override IEnumerable<ByReference> GetByReferenceItems() {
			foreach (var item in base.GetByReferenceItems())
				yield return item;

			// Each item the direction points to is tagged with the Direction property name and
			// DirectionPM.
			if (!(directionRef is null))
				foreach (var i in directionRef.ReferencedItems)
					yield return new ByReference(i, nameof(Direction), DirectionPM);
		}

		public override bool IsSimilar(object inOther) {
			if (!(inOther is TranslationByDirectionKeyFrame other))
				return false;
			// Similarity checks the direction with AreSimilar, whereas Equals compares it with
			// Equals.
			if (!AreSimilar(directionRef, other.directionRef))
				return false;
			if (!value.EqualsWithTol(other.value))
				return false;
			return base.IsSimilar(other);
		}
		public bool Equals(TranslationByDirectionKeyFrame other) {
			if (other is null)
				return false;
			if (!Equals(directionRef, other.directionRef))
				return false;
			if (!value.EqualsWithTol(other.value))
				return false;
			return base.Equals(other);
		}
		public override bool Equalise(object inOther) {
			if (!(inOther is TranslationByDirectionKeyFrame other))
				return false;

			var changed = false;
			// The direction goes through the undo-aware Direction setter, while the value is
			// assigned straight to the field.
			if (!Equals(directionRef, other.directionRef)) { Direction = other.directionRef; changed = true; }
			if (!value.EqualsWithTol(other.value)) { value = other.value; changed = true; }
			return changed | base.Equalise(inOther);
		}

		[Preserve]
		static IEnumerable<Type> GetKnownType() => ApplicationContext.Current.KnownObjectFactory.GetAll();
		public override Guid GetTypeIdentifier() => TypeIdentifier;
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() => delegate () { return new TranslationByDirectionKeyFrame(); };
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() => delegate (IReader reader) { return new TranslationByDirectionKeyFrame(reader); };
		public override Type[] GetKnownTypes() => new[] { typeof(TranslationByDirectionKeyFrame) };
		public override object Clone() => new TranslationByDirectionKeyFrame(this);
		public override object Copy(CopyingInfos inInfos) => new TranslationByDirectionKeyFrame(this, inInfos);

		public override bool Replace(object inOther, ReplacingInfos inInfos) {
			if (!(inOther is TranslationByDirectionKeyFrame other))
				return false;
			var changed = false;
			// Replacement is delegated to the existing reference; with no direction, only the base
			// replace runs.
			if (!(directionRef is null))
				changed |= directionRef.Replace(other.directionRef, inInfos);
			return changed | base.Replace(other, inInfos);
		}

		protected override long WriteRaw(IWriter inWriter) {
			var n = base.WriteRaw(inWriter);
			// The order is Time from the base, then the direction reference, then Value; ReadRaw
			// and the reader constructor read in the same order.
			n += inWriter.WriteReference(nameof(Direction), directionRef);
			n += inWriter.WriteDouble(nameof(Value), value);
			return n;
		}
		protected override void ReadRaw(IReader inReader) {
			base.ReadRaw(inReader);
			directionRef = inReader.ReadReference<IDirectionProviderReference>(nameof(Direction), this, DirectionPM);
			value = inReader.ReadDouble(nameof(Value));
		}
	}
}
