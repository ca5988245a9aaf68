/*
 * Boolean keyframe that adds a duration in seconds, layered on BoolKeyFrame so that Time, Value
 * and Duration are each handled by their own level. Comparison, equalising, copying and
 * serialization handle Duration here and then call into BoolKeyFrame, which handles Value before
 * KeyFrame handles Time. The stream therefore holds Time, Value and Duration in that order.
 * HasDuration reports the duration only while the value is true.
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
	[DebuggerDisplay("DurationBoolKeyFrame Value={Value} Duration={DurationToString}")]
	public class DurationBoolKeyFrame : BoolKeyFrame, IEquatable<DurationBoolKeyFrame> {
		private static readonly Guid TypeIdentifier = new Guid("CBDFF75B-5B68-437B-BE59-A095AE12D089");

		private float duration;
		[DataMember]
		public float Duration {
			get => duration;
			// Goes through undo/redo management; SetDurationRaw stores the number with no
			// notification.
			set => SetDuration(value, true);
		}
		public void SetDuration(float inValue, bool inManageUndoRedo) {
			this.SetValue(duration, inValue, delegate (float v) {
				duration = v;
				OnPropertyChanged(nameof(Duration), PropertyModifications.All);
			}, nameof(Duration), inManageUndoRedo);
		}
		public void SetDurationRaw(float inValue) {
			duration = inValue;
		}

		/// <summary>
		/// Formats the seconds as hours, minutes and seconds, so 90.5 becomes 00:01:30; the days
		/// part is not shown, so 90000 seconds (one day and one hour) reads 01:00:00.
		/// </summary>
		public string DurationToString => TimeSpan.FromSeconds(Duration).ToString(@"hh\:mm\:ss");

		/// <summary>Default constructor. Use build to initialize internal value</summary>
		public DurationBoolKeyFrame() {
			duration = 0;
		}
		public DurationBoolKeyFrame(float inTime, bool inValue, float inDuration) : base(inTime, inValue) {
			duration = inDuration;
		}
		public DurationBoolKeyFrame(IReader inReader) : base(inReader) {
			// The BoolKeyFrame reader constructor has already read Time and Value, so Duration
			// comes last, matching WriteRaw.
			duration = inReader.ReadFloat(nameof(Duration));
		}
		/// <summary>Clone constructor. Called using reflection</summary>
		public DurationBoolKeyFrame(DurationBoolKeyFrame inDurationBoolKeyFrame) : this(inDurationBoolKeyFrame, null) { }
		public DurationBoolKeyFrame(DurationBoolKeyFrame inDurationBoolKeyFrame, CopyingInfos inInfos) : base(inDurationBoolKeyFrame, inInfos) {
			duration = inDurationBoolKeyFrame.duration;
		}

		public override bool Equals(object obj) => Equals(obj as DurationBoolKeyFrame);
		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

		/// <summary>
		/// A false value hides the stored duration: Value true with duration 2.5 gives true and
		/// 2.5, while Value false gives false and 0 whatever duration holds.
		/// </summary>
		public override bool HasDuration(out float outDuration) { outDuration = Value ? duration : 0; return Value; }

		public override bool IsSimilar(object inOther) {
			if (!(inOther is DurationBoolKeyFrame other))
				return false;
			// Duration is compared within a tolerance, while BoolKeyFrame compares Value exactly
			// and KeyFrame compares Time exactly.
			if (!duration.EqualsWithTol(other.duration))
				return false;
			return base.IsSimilar(other);
		}
		public bool Equals(DurationBoolKeyFrame other) {
			if (other is null)
				return false;
			if (!duration.EqualsWithTol(other.duration))
				return false;
			return base.Equals(other);
		}
		public override bool Equalise(object inOther) {
			if (!(inOther is DurationBoolKeyFrame other))
				return false;

			var changed = false;
			if (!duration.EqualsWithTol(other.duration)) { duration = other.duration; changed = true; }
			// The | operator is used instead of || so that BoolKeyFrame and KeyFrame still
			// equalise Value and Time after Duration has changed.
			return changed | base.Equalise(inOther);
		}

		[Preserve]
		static IEnumerable<Type> GetKnownType() => ApplicationContext.Current.KnownObjectFactory.GetAll();
		public override Guid GetTypeIdentifier() => TypeIdentifier;
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() => delegate () { return new DurationBoolKeyFrame(); };
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() => delegate (IReader reader) { return new DurationBoolKeyFrame(reader); };
		public override Type[] GetKnownTypes() => new[] { typeof(DurationBoolKeyFrame) };
		public override object Clone() => new DurationBoolKeyFrame(this);
		public override object Copy(CopyingInfos inInfos) => new DurationBoolKeyFrame(this, inInfos);

		public override bool Replace(object inOther, ReplacingInfos inInfos) {
			if (!(inOther is DurationBoolKeyFrame other))
				return false;
			return base.Replace(other, inInfos);
		}

		protected override long WriteRaw(IWriter inWriter) {
			var n = base.WriteRaw(inWriter);
			n += inWriter.WriteFloat(nameof(Duration), duration);
			return n;
		}
		protected override void ReadRaw(IReader inReader) {
			base.ReadRaw(inReader);
			duration = inReader.ReadFloat(nameof(Duration));
		}
	}
}
