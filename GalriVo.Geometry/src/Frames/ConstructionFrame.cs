/*
 * Abstract scene object for a construction frame whose geometry a subclass supplies through
 * MakeGeometry, a nullable Frame that each query calls afresh. HasFrame, HasDirection,
 * GetRelativeFrame, GetRelativeDirection and GetGoNearFrame all build on that call. When it yields
 * no value, they fall back to Frame.OXYZ, or to Point.P0 with UnitVector.VX. The default selection
 * wraps the frame in a FrameReference. Serialization adds nothing beyond the base fields.
 */
namespace GalriVo.Geometry.Frames {

	using GalriVo.Base;
	using GalriVo.Base.Attributes;
	using GalriVo.Base.Context;
	using GalriVo.Base.Documents;
	using GalriVo.Base.Editables;
	using GalriVo.Base.Geometry;
	using GalriVo.Base.Macros;
	using GalriVo.Base.RW.Serializers;
	using GalriVo.Base.Types;
	using GalriVo.Geometry.Macros;
	using GalriVo.Geometry.Providers;
	using GalriVo.Geometry.Scenes;
	using GalriVo.Geometry.UI;
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	/// <summary>
	/// Data-contract serialization finds its known types through the method named in KnownType,
	/// GetKnownType, which returns every type listed by the application's known-object factory.
	/// </summary>
	[DataContract]
	[KnownType("GetKnownType")]
	public abstract class ConstructionFrame : SceneObject, IFrameReferenceable {

		//----------------------------------------------------------------------
		public ConstructionFrame()
			: base() {
		}

		//----------------------------------------------------------------------
		protected internal ConstructionFrame(Guid inIdentifier)
			: base(inIdentifier) {
		}

		//----------------------------------------------------------------------
		protected ConstructionFrame(IReader inReader)
			: base(inReader) {
		}

		//----------------------------------------------------------------------
		public ConstructionFrame(ConstructionFrame inBasicFrameProvider)
			: this(inBasicFrameProvider, null) {
		}

		//----------------------------------------------------------------------
		public ConstructionFrame(ConstructionFrame inFrame, CopyingInfos inInfos)
			: base(inFrame, inInfos) {
		}

		//----------------------------------------------------------------------
		public ConstructionFrame(IDocument inDocument, ISceneObjectMacroAction inMacroAction)
			: base(inDocument, inMacroAction) {
		}

		//----------------------------------------------------------------------
		public override ISelection3D GenerateDefaultSelection() {
			// The default selection pairs this frame with a new FrameReference that targets this
			// same frame.
			return new FrameSelection3D(this, new FrameReference(this));
		}

		public override GeometryProviderTypes GeometryTypes {
			// A construction frame reports itself as both a frame and a layer provider;
			// FrameReference also adds the direction flag.
			get { return GeometryProviderTypes.Frame | GeometryProviderTypes.Layer; }
		}

		//----------------------------------------------------------------------
		public override Boolean IsSimilar(Object inOther) {
			// Only another ConstructionFrame can be similar; null or any other type returns false
			// before the base comparison runs.
			ConstructionFrame other = inOther as ConstructionFrame;
			if (other == null) {
				return false;
			}

			return base.IsSimilar(other);
		}

		//----------------------------------------------------------------------
		public Boolean Equals(ConstructionFrame other) {
			if (other == null) {
				return false;
			}

			return base.Equals(other);
		}

		//----------------------------------------------------------------------
		public override Boolean Equalise(Object inOther) {
			// For a non-ConstructionFrame argument this returns false without reaching the base;
			// otherwise the result is whatever base.Equalise reports, since equalised starts
			// false.
			ConstructionFrame other = inOther as ConstructionFrame;
			if (other == null) {
				return false;
			}
			Boolean equalised = false;

			return equalised |= base.Equalise(inOther);
		}

		public virtual Boolean IsSpatialMappingResult {
			get { return false; }
		}

		public Boolean HasFrame(ProvidedFrameType inFrameType) {
			// The answer depends only on whether MakeGeometry yields a value; inFrameType is not
			// consulted.
			return this.MakeGeometry().HasValue;
		}

		public Frame GetRelativeFrame(ProvidedFrameType inFrameType) {
			Frame? frame = this.MakeGeometry();
			// No geometry: callers get the Frame.OXYZ default instead of an exception.
			if (frame == null) {
				return Frame.OXYZ;
			}

			return frame.Value;
		}

		public Boolean HasDirection(ProvidedDirectionType inDirectionType) {
			return this.MakeGeometry().HasValue;
		}

		public UnitVector GetRelativeDirection(ProvidedDirectionType inDirectionType, out Point outOrigin) {
			Frame? value = this.MakeGeometry();
			// No geometry: the origin falls back to Point.P0 and the direction to UnitVector.VX.
			if (value == null) {
				outOrigin = Point.P0;
				return UnitVector.VX;
			}

			// The origin is the frame's Po for every direction type; only the returned vector
			// varies.
			outOrigin = value.Value.Po;

			// Each case picks one frame axis or its negation, e.g. NegativeY returns -Vy, the
			// frame's Y axis reversed.
			switch (inDirectionType) {
				case ProvidedDirectionType.PositiveX:
					return value.Value.Vx;

				case ProvidedDirectionType.NegativeX:
					return -value.Value.Vx;

				case ProvidedDirectionType.PositiveY:
					return value.Value.Vy;

				case ProvidedDirectionType.NegativeY:
					return -value.Value.Vy;

				case ProvidedDirectionType.PositiveZ:
					return value.Value.Vz;

				case ProvidedDirectionType.NegativeZ:
					return -value.Value.Vz;
			}

			// A direction type not covered by the switch returns VX, with outOrigin already set to
			// the frame origin.
			return UnitVector.VX;
		}

		public override Frame GetGoNearFrame(out Range3D outSize) {
			// Uses the frame for ProvidedFrameType.Unknown, so a frame without geometry goes near
			// Frame.OXYZ; the size is always reported as Range3D.Empty.
			var frame = new Frame(GetRelativeFrame(ProvidedFrameType.Unknown));
			outSize = Range3D.Empty;

			return frame;
		}

		/// <summary>
		/// Subclasses return null when no frame can be produced; each query above then maps that to
		/// its fallback value.
		/// </summary>
		protected abstract Frame? MakeGeometry();

		public abstract IMacroAction GetMacroAction();

		/// <summary>
		/// Gets the type of the known.
		/// </summary>
		[Preserve]
		private static IEnumerable<Type> GetKnownType() {
			// Named by the KnownType attribute on the class; the list comes from the current
			// application context at call time.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		public override Type[] GetKnownTypes() {
			return new Type[] {
				typeof(ConstructionFrame)
			};
		}

		/// <summary>
		/// No fields of its own are written, so the stream holds only the base data; ReadRaw
		/// mirrors this.
		/// </summary>
		protected override Int64 WriteRaw(IWriter inWriter) {
			return base.WriteRaw(inWriter);
		}

		protected override void ReadRaw(IReader inReader) {
			base.ReadRaw(inReader);
		}
	}
}
