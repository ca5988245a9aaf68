/*
 * Keyframe holding a double value at a time inherited from KeyFrame. Comparison, similarity and
 * equalising test Value within a tolerance rather than for exact equality, then defer to the base
 * class. Serialization writes and reads Time from the base first and Value after it. The type
 * identifier and creation delegates let the known-object factory build instances, either empty or
 * from a reader.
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
	[DebuggerDisplay("DoubleKeyFrame Value={Value}")]
	public class DoubleKeyFrame : KeyFrame, IEquatable<DoubleKeyFrame> {
		private static readonly Guid TypeIdentifier = new Guid("9AFD32BB-7E46-4E9F-BC4F-394FF26972FB");

		private double value;
		[DataMember]
		public double Value {
			get => value;
			// Setting the property records undo/redo; SetValue with false passes undo management
			// off, and SetValueRaw only stores the number.
			set => SetValue(value, true);
		}
		public void SetValue(double inValue, bool inManageUndoRedo) {
			// The delegate stores the number and raises a Value change with
			// PropertyModifications.All.
			this.SetValue(value, inValue, delegate (double v) {
				value = v;
				OnPropertyChanged(nameof(Value), PropertyModifications.All);
			}, nameof(Value), inManageUndoRedo);
		}
		public void SetValueRaw(double inValue) {
			value = inValue;
		}


		/// <summary>Default constructor. Use build to initialize internal value</summary>
		public DoubleKeyFrame() {
			value = 0;
		}
		public DoubleKeyFrame(float inTime, double inValue) : base(inTime) {
			value = inValue;
		}
		public DoubleKeyFrame(IReader inReader) : base(inReader) {
			value = inReader.ReadDouble(nameof(Value));
		}
		/// <summary>Clone constructor. Called using reflection</summary>
		public DoubleKeyFrame(DoubleKeyFrame inDoubleKeyFrame) : this(inDoubleKeyFrame, null) { }
		public DoubleKeyFrame(DoubleKeyFrame inDoubleKeyFrame, CopyingInfos inInfos) : base(inDoubleKeyFrame, inInfos) {
			value = inDoubleKeyFrame.value;
		}

		public override bool Equals(object obj) => Equals(obj as DoubleKeyFrame);
		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

		public override bool IsSimilar(object inOther) {
			if (!(inOther is DoubleKeyFrame other))
				return false;
			// Values within EqualsWithTol's tolerance count as equal, so a tiny difference neither
			// fails this test nor triggers a copy in Equalise.
			if (!value.EqualsWithTol(other.value))
				return false;
			return base.IsSimilar(other);
		}
		public bool Equals(DoubleKeyFrame other) {
			if (other is null)
				return false;
			if (!value.EqualsWithTol(other.value))
				return false;
			return base.Equals(other);
		}
		public override bool Equalise(object inOther) {
			if (!(inOther is DoubleKeyFrame other))
				return false;

			var changed = false;
			// Only a value outside the tolerance is copied and reported as a change; | keeps the
			// base Equalise running for Time.
			if (!value.EqualsWithTol(other.value)) { value = other.value; changed = true; }
			return changed | base.Equalise(inOther);
		}

		[Preserve]
		static IEnumerable<Type> GetKnownType() => ApplicationContext.Current.KnownObjectFactory.GetAll();
		public override Guid GetTypeIdentifier() => TypeIdentifier;
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() => delegate () { return new DoubleKeyFrame(); };
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() => delegate (IReader reader) { return new DoubleKeyFrame(reader); };
		public override Type[] GetKnownTypes() => new[] { typeof(DoubleKeyFrame) };
		public override object Clone() => new DoubleKeyFrame(this);
		/// <summary>
		/// Copy passes the copying infos on to the base copy constructor; Clone passes null.
		/// </summary>
		public override object Copy(CopyingInfos inInfos) => new DoubleKeyFrame(this, inInfos);

		public override bool Replace(object inOther, ReplacingInfos inInfos) {
			if (!(inOther is DoubleKeyFrame other))
				return false;
			return base.Replace(other, inInfos);
		}

		protected override long WriteRaw(IWriter inWriter) {
			var n = base.WriteRaw(inWriter);
			// Value is written after the base fields; ReadRaw and the reader constructor read in
			// the same order.
			n += inWriter.WriteDouble(nameof(Value), value);
			return n;
		}
		protected override void ReadRaw(IReader inReader) {
			base.ReadRaw(inReader);
			value = inReader.ReadDouble(nameof(Value));
		}
	}
}
