/*
 * Sealed, serializable reference to an IFrameReferenceable scene object, held as the base class's
 * Target. Its frame queries pass straight through to the target. HasFrame checks for a target
 * first, GetRelativeFrame asks the target directly, and GetAbsoluteFrame maps that relative frame
 * through the target's AbsoluteDisplayPositioningFrame. Equality, similarity, equalising and
 * replacing accept only another FrameReference and otherwise defer to the base.
 */
namespace GalriVo.Geometry.Frames {

	using GalriVo.Base;
	using GalriVo.Base.Attributes;
	using GalriVo.Base.Context;
	using GalriVo.Base.Editables;
	using GalriVo.Base.Geometry;
	using GalriVo.Base.RW.Serializers;
	using GalriVo.Base.Types;
	using GalriVo.Geometry.Providers;
	using GalriVo.Geometry.Scenes;
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	/// <summary>
	/// FrameReference
	/// </summary>
	[DataContract]
	[KnownType("GetKnownType")]
	public sealed class FrameReference : BaseSceneObjectReference<IFrameReferenceable>, IFrameReference, IEquatable<FrameReference>, IFrameProviderReference {

		/// <summary>
		/// TypeIdentifier
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("099DB7C2-1675-47E4-8F54-64BB6F3D72AC");

		//----------------------------------------------------------------------
		public FrameReference()
			: base() {
		}

		//----------------------------------------------------------------------
		public FrameReference(IFrameReferenceable inSceneObject)
			: base(inSceneObject) {
		}

		//----------------------------------------------------------------------
		private FrameReference(IReader inReader)
			: base(inReader) {
		}

		//----------------------------------------------------------------------
		public FrameReference(FrameReference inFrameReference)
			: base(inFrameReference) {
		}

		//----------------------------------------------------------------------
		public FrameReference(FrameReference inFrameReference, CopyingInfos inInfos)
			: base(inFrameReference, inInfos) {
		}

		//----------------------------------------------------------------------
		public override Boolean Equals(Object obj) {
			// A null or non-FrameReference argument becomes null, which the typed Equals rejects.
			return Equals(obj as FrameReference);
		}

		//----------------------------------------------------------------------
		public override Int32 GetHashCode() {
			// The hash comes from the base, matching the base comparison Equals defers to.
			return base.GetHashCode();
		}

		//----------------------------------------------------------------------
		public override Boolean IsSimilar(Object inOther) {
			// Only another FrameReference can be similar; the comparison itself is the base's.
			FrameReference other = inOther as FrameReference;
			if (other == null) {
				return false;
			}

			return base.IsSimilar(other);
		}

		//----------------------------------------------------------------------
		public Boolean Equals(FrameReference other) {
			if (other == null) {
				return false;
			}

			return base.Equals(other);
		}

		//----------------------------------------------------------------------
		public override Boolean Equalise(Object inOther) {
			FrameReference other = inOther as FrameReference;
			// Any other type returns false without reaching the base Equalise.
			if (other == null) {
				return false;
			}

			return base.Equalise(inOther);
		}

		/// <summary>
		/// Gets the type of the known.
		/// </summary>
		[Preserve]
		private static IEnumerable<Type> GetKnownType() {
			// Named by the KnownType attribute; the list comes from the current application
			// context at call time.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		public override Guid GetTypeIdentifier() {
			// Fixed Guid identifying the FrameReference type, distinct from the macro action's.
			return TypeIdentifier;
		}

		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() {
			return delegate {
				// Factory delegate producing a reference with no target set by this class.
				return new FrameReference();
			};
		}

		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() {
			return delegate (IReader reader) {
				// Factory delegate that reaches the private reader constructor, the only way
				// outside code builds a reference from a reader.
				return new FrameReference(reader);
			};
		}

		public override Type[] GetKnownTypes() {
			return new Type[] {
				typeof(FrameReference)
			};
		}

		public override Object Clone() {
			// Goes through the copy constructor without copying infos.
			return new FrameReference(this);
		}

		public override Object Copy(CopyingInfos inInfos) {
			return new FrameReference(this, inInfos);
		}

		public override Boolean Replace(Object inOther, ReplacingInfos inInfos) {
			// Only another FrameReference can replace this one; any other type returns false and
			// nothing changes.
			FrameReference other = inOther as FrameReference;
			if (other == null) {
				return false;
			}

			return base.Replace(other, inInfos);
		}

		public GeometryProviderTypes GeometryTypes {
			// Adds Direction to the Frame and Layer flags that ConstructionFrame reports.
			get { return GeometryProviderTypes.Direction | GeometryProviderTypes.Frame | GeometryProviderTypes.Layer; }
		}

		public IFrameRefProvider FrameRefProvider {
			// The same target object is returned as a frame provider here and as a scene object
			// below.
			get { return Target; }
		}

		public ISceneObject SceneObject {
			get { return Target; }
		}

		public Boolean HasFrame(ProvidedFrameType inFrameType) {
			// With no target this returns false instead of throwing; otherwise the target decides.
			return Target != null && Target.HasFrame(inFrameType);
		}

		public Frame GetAbsoluteFrame(ProvidedFrameType inFrameType) {
			// The target's relative frame for inFrameType is mapped through its
			// AbsoluteDisplayPositioningFrame to give absolute coordinates.
			return Target.AbsoluteDisplayPositioningFrame.ToAbsolute(GetRelativeFrame(inFrameType));
		}

		public Frame GetRelativeFrame(ProvidedFrameType inFrameType) {
			return Target.GetRelativeFrame(inFrameType);
		}
	}
}
