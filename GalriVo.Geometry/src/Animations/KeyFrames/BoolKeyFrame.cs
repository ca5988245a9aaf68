/*
 * Keyframe holding a boolean at a time inherited from KeyFrame. It plugs into the known-object
 * factory through its type identifier and creation delegates. It round-trips through a reader and
 * writer, with the base writing Time first and Value following. Cloning, copying, comparison and
 * equalising each check Value before deferring to the base class.
 */
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Animations.KeyFrames {
	[DebuggerDisplay("BoolKeyFrame Value={Value}")]
	public class BoolKeyFrame : KeyFrame, IEquatable<BoolKeyFrame> {
		private static readonly Guid TypeIdentifier = new Guid("BEC27E4A-FB0C-4932-838C-CDF2B67ECA55");

		private bool value;
		[DataMember]
		public bool Value {
			get => value;
			// Assigning the property goes through undo/redo management; SetValue with false turns
			// undo management off, and SetValueRaw only stores the field.
			set => SetValue(value, true);
		}
		public void SetValue(bool inValue, bool inManageUndoRedo) {
			// The delegate applies the change: it stores the new value and raises a change
			// notification for Value with PropertyModifications.All.
			this.SetValue(value, inValue, delegate (bool v) {
				value = v;
				OnPropertyChanged(nameof(Value), PropertyModifications.All);
			}, nameof(Value), inManageUndoRedo);
		}
		public void SetValueRaw(bool inValue) {
			value = inValue;
		}

		/// <summary>Default constructor. Use build to initialize internal value</summary>
		public BoolKeyFrame() {
			value = false;
		}
		public BoolKeyFrame(bool inValue) {
			value = inValue;
		}
		public BoolKeyFrame(float inTime, bool inValue) : base(inTime) {
			value = inValue;
		}
		/// <summary>
		/// The base reader constructor reads Time first, so Value has to be read after it, in the
		/// order WriteRaw writes them.
		/// </summary>
		public BoolKeyFrame(IReader inReader) : base(inReader) {
			value = inReader.ReadBool(nameof(Value));
		}
		/// <summary>Clone constructor. Called using reflection</summary>
		public BoolKeyFrame(BoolKeyFrame inBoolKeyFrame) : this(inBoolKeyFrame, null) { }
		public BoolKeyFrame(BoolKeyFrame inBoolKeyFrame, CopyingInfos inInfos) : base(inBoolKeyFrame, inInfos) {
			value = inBoolKeyFrame.value;
		}

		public override bool Equals(object obj) => Equals(obj as BoolKeyFrame);
		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

		public override bool IsSimilar(object inOther) {
			if (!(inOther is BoolKeyFrame other))
				return false;
			if (!value.Equals(other.value))
				return false;
			return base.IsSimilar(other);
		}
		public bool Equals(BoolKeyFrame other) {
			if (other is null)
				return false;
			if (!value.Equals(other.value))
				return false;
			return base.Equals(other);
		}
		public override bool Equalise(object inOther) {
			if (!(inOther is BoolKeyFrame other))
				return false;

			var changed = false;
			if (!value.Equals(other.value)) { value = other.value; changed = true; }
			// The non-short-circuit | makes the base Equalise run and copy Time even when Value
			// has already changed; true means either level changed.
			return changed | base.Equalise(inOther);
		}

		[Preserve]
		static IEnumerable<Type> GetKnownType() => ApplicationContext.Current.KnownObjectFactory.GetAll();
		public override Guid GetTypeIdentifier() => TypeIdentifier;
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() => delegate () { return new BoolKeyFrame(); };
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() => delegate (IReader reader) { return new BoolKeyFrame(reader); };
		public override Type[] GetKnownTypes() => new[] { typeof(BoolKeyFrame) };
		/// <summary>
		/// Clone goes through the copy constructor with null copying infos, while Copy passes its
		/// infos on to the base.
		/// </summary>
		public override object Clone() => new BoolKeyFrame(this);
		public override object Copy(CopyingInfos inInfos) => new BoolKeyFrame(this, inInfos);

		public override bool Replace(object inOther, ReplacingInfos inInfos) {
			if (!(inOther is BoolKeyFrame other))
				return false;
			return base.Replace(other, inInfos);
		}

		protected override long WriteRaw(IWriter inWriter) {
			var n = base.WriteRaw(inWriter);
			// Keys come from nameof, so renaming the property also renames the stored key.
			n += inWriter.WriteBool(nameof(Value), value);
			return n;
		}
		protected override void ReadRaw(IReader inReader) {
			base.ReadRaw(inReader);
			value = inReader.ReadBool(nameof(Value));
		}
	}
}
