/*
 * Holds a reference to a point-providing scene object and answers point queries by passing them to
 * that target. Relative points come straight from the target. Absolute points are the relative
 * point mapped through the target's absolute display positioning frame. Replace, IsSimilar,
 * Equalise and Equals accept only another PointReference and leave the rest to the base, while the
 * factory members let the serializer recreate the reference from a fixed Guid.
 */
using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Points {
	[DataContract]
	[KnownType(nameof(GetKnownType))]
	public sealed class PointReference : BaseSceneObjectReference<IPointReferenceable>, IPointReference, IEquatable<PointReference> {
		#region Private Static Fields

		private static readonly Guid TypeIdentifier = new Guid("471032E1-C55A-4394-A23E-9EA1783F5D70");

		#endregion

		#region Public Properties

		public ISceneObject SceneObject => this.Target;

		#endregion

		#region Public Constructors

		public PointReference() { }

		public PointReference(IPointReferenceable inSceneObject) : base(inSceneObject) { }

		/// <summary>
		/// This constructor is private and is reached only through the delegate from
		/// GetInstanciateWithReaderKnownObjectDelegate.
		/// </summary>
		private PointReference(IReader inReader) : base(inReader) { }

		public PointReference(PointReference inPointReference) : base(inPointReference) { }

		public PointReference(PointReference inPointReference, CopyingInfos inInfos) : base(inPointReference, inInfos) { }
		#endregion

		#region Object Method Overrides

		public override bool Equals(object obj) => this.Equals(obj as PointReference);

		public override int GetHashCode() => base.GetHashCode();

		#endregion

		#region IKnownObject Implementation

		[Preserve]
		private static IEnumerable<Type> GetKnownType() => ApplicationContext.Current.KnownObjectFactory.GetAll();

		public override Guid GetTypeIdentifier() => PointReference.TypeIdentifier;

		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() => () => new PointReference();

		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() => (IReader reader) => new PointReference(reader);

		public override Type[] GetKnownTypes() => new Type[] { typeof(PointReference) };
		#endregion
		#region IReplaceable Implementation

		/// <summary>
		/// Any other type, and null, returns false without calling the base, because the is-pattern
		/// does not match null.
		/// </summary>
		public override Boolean Replace(Object inOther, ReplacingInfos inInfos) {
			if (!(inOther is PointReference lOther)) {
				return false;
			}

			return base.Replace(lOther, inInfos);
		}
		#endregion
		#region ICloneable Implementaion

		public override Object Clone() => new PointReference(this);

		#endregion
		#region ICopyable Implementation

		public override Object Copy(CopyingInfos inInfos) => new PointReference(this, inInfos);

		#endregion
		#region ISimilar Implementation

		public override bool IsSimilar(Object inOther) {
			if (!(inOther is PointReference lOther)) {
				return false;
			}

			return base.IsSimilar(lOther);
		}
		#endregion

		#region IEqualisable Implementation

		public override bool Equalise(Object inOther) {
			if (!(inOther is PointReference lOther)) {
				return false;
			}

			return base.Equalise(inOther);
		}

		#endregion

		#region IPointReference Implementation

		/// <summary>
		/// Reports the Point and Layer flags together as one combined value.
		/// </summary>
		public GeometryProviderTypes GeometryTypes => GeometryProviderTypes.Point | GeometryProviderTypes.Layer;

		public IPointRefProvider PointRefProvider => this.Target;

		/// <summary>
		/// Returns false when no target is set instead of dereferencing it.
		/// </summary>
		public bool HasPoint(ProvidedPointType inPointType) => this.Target is null ? false : this.Target.HasPoint(inPointType);

		/// <summary>
		/// Unlike HasPoint, this method and GetRelativePoint dereference Target directly, so they
		/// expect a target to be set. The absolute point is the relative point mapped through the
		/// target's frame.
		/// </summary>
		public Point GetAbsolutePoint(ProvidedPointType inPointType) => this.Target.AbsoluteDisplayPositioningFrame.ToAbsolute(this.GetRelativePoint(inPointType));

		public Point GetRelativePoint(ProvidedPointType inPointType) => this.Target.GetRelativePoint(inPointType);

		#endregion
		#region IEquatable<PointReference> Implementation

		/// <summary>
		/// A null argument returns false. Otherwise equality depends entirely on the base
		/// comparison.
		/// </summary>
		public bool Equals(PointReference other) {
			if (other is null) {
				return false;
			}

			return base.Equals(other);
		}
		#endregion
	}
}
