using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry
{
	/// <summary>
	/// Axis reference.
	/// </summary>
	[DataContract]
	[KnownType("GetKnownType")]
	public abstract class AxisRef : Referenceable, IAxisRefProvider, IEquatable<AxisRef>, IDirectionRefProvider
	{
		/// <summary>
		/// Every axis query in this class reads the axis through this method.
		/// </summary>
		protected abstract Axis GetGeometry();

		/// <summary>
		/// Gets the Axis.
		/// </summary>
		/// <continue>The axis</continue>
		public Axis Ax
		{
			get { return GetGeometry(); }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AxisRef"/> class.
		/// </summary>
		protected AxisRef()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AxisRef"/> class.
		/// </summary>
		/// <param name="inReader">The in reader.</param>
		public AxisRef(IReader inReader)
			: base(inReader)
		{
		}

		/// <summary>
		/// Copy constructor: initializes a new instance of the <see cref="AxisRef "/> class.
		/// </summary>
		/// <param name="inAxisRef">The in axis ref.</param>
		protected AxisRef(AxisRef inAxisRef, CopyingInfos inInfos)
			: base(inAxisRef, inInfos)
		{
		}

		/// <summary>
		/// Determines whether the specified <see cref="object" />, is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			return Equals(obj as AxisRef);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
		public override int GetHashCode()
		{
			// The hash comes from object identity, consistent with the derived references.
			return RuntimeHelpers.GetHashCode(this);
		}

		/// <summary>
		/// Gets the types of the Axis.
		/// </summary>
		/// <continue>Types of the returned axis.</continue>
		public GeometryProviderTypes GeometryTypes
		{
			// An axis also serves as a direction provider, which is why the direction members
			// below exist.
			get { return GeometryProviderTypes.Axis | GeometryProviderTypes.Direction; }
		}

		/// <summary>
		/// Check if the provider can give a frame of a certain type. By convention Unknown type means PositiveZ.
		/// </summary>
		/// <param name="inAxisType">Type of the in axis.</param>
		/// <returns>True if the axisType can be given by the provider; otherwise, False.</returns>
		public virtual bool HasAxis(ProvidedAxisType inAxisType)
		{
			return true;
		}

		/// <summary>
		/// Gets the axis.
		/// </summary>
		/// <param name="inAxisType">Type of the in axis.</param>
		/// <returns>Axis.</returns>
		public virtual Axis GetAxis(ProvidedAxisType inAxisType)
		{
			return GetGeometry();
		}

		/// <summary>
		/// Gets the relative axis. If this instance is a result of a SpatialMapping then the result is not relative (=absolute).
		/// </summary>
		/// <param name="inAxisType">Type of the in axis.</param>
		/// <returns>Axis.</returns>
		public virtual Axis GetRelativeAxis(ProvidedAxisType inAxisType)
		{
			return GetGeometry();
		}

		public virtual BoundedAxis GetRelativeBoundedAxis(ProvidedAxisType inAxisType, double inLinearTolerance, double inAngularTolerance)
		{
			// The bounds are always the unit range, whatever tolerances are passed in.
			return new BoundedAxis(GetRelativeAxis(inAxisType), Range1D.Unit);
		}

		/// <summary>
		/// Check if the provider can give a direction of a certain type. By convention Unknown type means PositiveZ.
		/// </summary>
		/// <param name="inDirectionType">Type of the in axis.</param>
		/// <returns>True if the directionType can be given by the provider; otherwise, False.</returns>
		public virtual bool HasDirection(ProvidedDirectionType inDirectionType)
		{
			// Only the Z family is supported, because the axis carries a single direction.
			switch (inDirectionType)
			{
				case ProvidedDirectionType.Unknown:
				case ProvidedDirectionType.PositiveZ:
				case ProvidedDirectionType.NegativeZ:
					return true;
				case ProvidedDirectionType.PositiveX:
				case ProvidedDirectionType.PositiveY:
				case ProvidedDirectionType.NegativeY:
				default:
					return false;
			}
		}

		/// <summary>
		/// Gets the relative direction. If this instance is a result of a SpatialMapping then the result is not relative (=absolute).
		/// </summary>
		/// <param name="inDirectionType">Type of the in direction.</param>
		/// <param name="outOrigin">The out origin.</param>
		public virtual UnitVector GetRelativeDirection(ProvidedDirectionType inDirectionType, out Point outOrigin)
		{
			// The axis origin is returned for every direction type, including the unsupported
			// ones.
			outOrigin = GetGeometry().Po;

			switch (inDirectionType)
			{
				case ProvidedDirectionType.Unknown:
				case ProvidedDirectionType.PositiveZ:
					// Positive Z maps to the axis's own direction Vx. Unknown is treated as
					// positive Z by convention.
					return GetGeometry().Vx;
				case ProvidedDirectionType.NegativeZ:
					return -GetGeometry().Vx;
				case ProvidedDirectionType.PositiveX:
				case ProvidedDirectionType.PositiveY:
				case ProvidedDirectionType.NegativeY:
				default:
					// An unsupported type returns VZ rather than failing. Callers should check
					// HasDirection first.
					return UnitVector.VZ;
			}
		}

		/// <summary>
		/// Gets the absolute direction. If this instance is a result of a SpatialMapping then it is considered absolute.
		/// </summary>
		/// <param name="inDirectionType">Type of the in direction.</param>
		/// <param name="outOrigin">The out origin.</param>
		public virtual UnitVector GetAbsoluteDirection(ProvidedDirectionType inDirectionType, out Point outOrigin)
		{
			// This produces the same result as GetRelativeDirection: the origin and direction come
			// straight from the axis.
			outOrigin = GetGeometry().Po;

			switch (inDirectionType)
			{
				case ProvidedDirectionType.Unknown:
				case ProvidedDirectionType.PositiveZ:
					return GetGeometry().Vx;
				case ProvidedDirectionType.NegativeZ:
					return -GetGeometry().Vx;
				case ProvidedDirectionType.PositiveX:
				case ProvidedDirectionType.PositiveY:
				case ProvidedDirectionType.NegativeY:
				default:
					return UnitVector.VZ;
			}
		}

		/// <summary>
		/// Called when Axis changed.
		/// </summary>
		protected virtual void OnAxisChanged(string inPropertyName)
		{
			// Both the specific property and "Ax" are raised, so anything bound to Ax also
			// refreshes.
			OnPropertyChanged(inPropertyName, PropertyModifications.Value);
			OnPropertyChanged("Ax", PropertyModifications.None);
		}

		/// <summary>
		/// Make a copy of this axis reference being non-dependent of the current
		/// axis tyoes.
		/// </summary>
		/// <returns></returns>
		public virtual AxisRef MakeBasicCopy()
		{
			// The copy holds a snapshot of the current axis and does not follow later changes to
			// this reference.
			return new BasicAxisRef(GetGeometry());
		}

		/// <summary>
		/// Determines whether the specified object is similar.
		/// </summary>
		/// <param name="inOther">The object.</param>
		/// <returns>True if it is similar.</returns>
		public override bool IsSimilar(object inOther)
		{
			AxisRef other = inOther as AxisRef;
			if (other == null)
			{
				return false;
			}
			// The base comparison only runs when the other object is an AxisRef.
			return base.IsSimilar(other);
		}

		public bool Equals(AxisRef other)
		{
			if (other == null)
			{
				return false;
			}
			return base.Equals(other);
		}

		/// <summary>
		/// Tries to convert and make equal the specified object. The input object must have the same type of the current instance.
		/// If not this method returns False.
		/// </summary>
		/// <param name="inOther">The object.</param>
		/// <continue>True if the object could be converted and made equal.</continue>
		public override bool Equalise(object inOther)
		{
			AxisRef other = inOther as AxisRef;
			if (other == null)
			{
				return false;
			}
			return base.Equalise(inOther);
		}

		#region IKnownObject members implementation

		/// <summary>
		/// The GetKnownType method helps the generation of known objects.
		/// This method is used by the WCF serializer to get the list of the derived classes.
		/// </summary>
		/// <returns></returns>
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			// The WCF serializer resolves this method by name through KnownType("GetKnownType").
			// Preserve keeps it from being removed.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		/// <summary>
		/// Gets an array of all known object representing this instance (so that's an array of the class hierarchy).
		/// This method should be aggregative and should internally call the base class implementation.
		/// </summary>
		/// <returns>An array of all known object representing this instance.</returns>
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(AxisRef) };
		}

		#endregion
	}
}
