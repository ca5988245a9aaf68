/*
 * Abstract base for the keyframes, holding the time at which a frame sits. Subclasses chain their
 * constructors, comparisons, equalising, replacing and serialization to it, so Time is written and
 * read right after Editable's own data and before any subclass field. Time is compared exactly,
 * not within a tolerance. HasDuration reports no duration unless a subclass overrides it.
 */
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Animations.KeyFrames {
	public abstract class KeyFrame : Editable, IEquatable<KeyFrame> {

		private float time;
		[DataMember]
		public float Time {
			get => time;
			set => SetTime(value, true);
		}
		/// <summary>
		/// The delegate stores the time and raises a Time change with PropertyModifications.All;
		/// passing false for inManageUndoRedo leaves undo out, and SetTimeRaw just stores the
		/// number.
		/// </summary>
		public void SetTime(float inValue, bool inManageUndoRedo) {
			this.SetValue(time, inValue, delegate (float v) {
				time = v;
				OnPropertyChanged(nameof(Time), PropertyModifications.All);
			}, nameof(Time), inManageUndoRedo);
		}
		public void SetTimeRaw(float inValue) {
			time = inValue;
		}

		public KeyFrame() {
			time = 0;
		}
		public KeyFrame(float inTime) {
			time = inTime;
		}
		/// <summary>
		/// Editable's reader constructor runs first and Time is read after it; WriteRaw and ReadRaw
		/// keep the same order.
		/// </summary>
		public KeyFrame(IReader inReader) : base(inReader) {
			time = inReader.ReadFloat(nameof(Time));
		}
		public KeyFrame(KeyFrame inKeyFrame) : this(inKeyFrame, null) { }
		public KeyFrame(KeyFrame inKeyFrame, CopyingInfos inInfos) : base(inKeyFrame, inInfos) {
			time = inKeyFrame.time;
		}

		public override bool Equals(object obj) => Equals(obj as KeyFrame);
		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

		/// <summary>
		/// By default there is no duration, and outDuration is set to 0 because an out parameter
		/// must be assigned.
		/// </summary>
		public virtual bool HasDuration(out float outDuration) { outDuration = 0; return false; }

		public override bool IsSimilar(object inOther) {
			if (!(inOther is KeyFrame other))
				return false;
			if (!time.Equals(other.time))
				return false;
			return base.IsSimilar(other);
		}
		public bool Equals(KeyFrame other) {
			if (other is null)
				return false;
			if (!time.Equals(other.time))
				return false;
			return base.Equals(other);
		}
		public override bool Equalise(object inOther) {
			if (!(inOther is KeyFrame other))
				return false;

			var changed = false;
			if (!time.Equals(other.time)) { time = other.time; changed = true; }
			// The | operator keeps Editable's Equalise running even after Time has changed.
			return changed | base.Equalise(inOther);
		}

		[Preserve]
		static IEnumerable<Type> GetKnownType() => ApplicationContext.Current.KnownObjectFactory.GetAll();

		public override bool Replace(object inOther, ReplacingInfos inInfos) {
			if (!(inOther is KeyFrame other))
				return false;
			return base.Replace(other, inInfos);
		}
		protected override long WriteRaw(IWriter inWriter) {
			var n = base.WriteRaw(inWriter);
			n += inWriter.WriteFloat(nameof(Time), time);
			return n;
		}
		protected override void ReadRaw(IReader inReader) {
			base.ReadRaw(inReader);
			time = inReader.ReadFloat(nameof(Time));
		}
	}
}
