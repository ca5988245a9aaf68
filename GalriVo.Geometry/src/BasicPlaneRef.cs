using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Attributes;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Parameters;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry
{
	/// <summary>
	/// Represents a basic plane reference.
	/// </summary>
	[DataContract]
	[KnownType("GetKnownType")]
	public sealed class BasicPlaneRef : PlaneRef, IEquatable<BasicPlaneRef>
	{
		/// <summary>
		/// Identifies this type to the known-object factory and to stored data, so it must stay
		/// fixed once instances have been written.
		/// </summary>
		static readonly Guid TypeIdentifier = new Guid("83757E8B-3E60-477F-8AE3-404DE041E843");

		Plane plane;

		/// <summary>
		/// Gets or sets the plane.
		/// </summary>
		/// <value>
		/// The plane.
		/// </value>
		[PlaneParameterType(Name = "BasicPlaneRef_Plane", ResourceType = typeof(Resources))]
		[DataMember]
		public Plane Plane
		{
			get { return plane; }
			set { SetPlane(value, true); }
		}

		/// <summary>
		/// Defines the Plane without raising the PropertyChanged event.
		/// </summary>
		/// <param name="inValue">The in value.</param>
		/// <param name="inManageUndoRedo">if set to <c>true</c> [in manage undo redo].</param>
		public void SetPlane(Plane inValue, bool inManageUndoRedo)
		{
			// SetValue receives the old value, the new one and a setter. The setter assigns the
			// field and raises the change for "Plane", so undo and redo replay the same path as a
			// normal edit.
			SetValue(plane, inValue, v => { plane = v; OnPropertyChanged("Plane", PropertyModifications.Value); }, "Plane", inManageUndoRedo);
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="BasicPlaneRef" /> class.
		/// </summary>
		public BasicPlaneRef()
		{
			// The default instance starts on the Oxy plane, so a reference created by the
			// parameterless factory delegate always holds a usable plane.
			plane = Plane.Oxy;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BasicPlaneRef" /> class.
		/// </summary>
		/// <param name="inPlane">The in plane.</param>
		public BasicPlaneRef(Plane inPlane)
		{
			plane = inPlane;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BasicPlaneRef" /> class.
		/// </summary>
		/// <param name="inReader">The in reader.</param>
		private BasicPlaneRef(IReader inReader)
			: base(inReader)
		{
			// The reader constructor reads the base part first and then the "Plane" entry, which
			// is the same order WriteRaw writes them in.
			plane = inReader.ReadReadableStruct<Plane>("Plane");
		}

		/// <summary>
		/// Copy constructor: initializes a new instance of the <see cref="BasicPlaneRef"/> class.
		/// </summary>
		/// <param name="inBasicPlaneRef">The in basic plane ref.</param>
		public BasicPlaneRef(BasicPlaneRef inBasicPlaneRef)
			: this(inBasicPlaneRef, null)
		{
		}

		/// <summary>
		/// Copy constructor: initializes a new instance of the <see cref="BasicPlaneRef"/> class.
		/// </summary>
		/// <param name="inBasicPlaneRef">The in basic plane ref.</param>
		public BasicPlaneRef(BasicPlaneRef inBasicPlaneRef, CopyingInfos inInfos)
			: base(inBasicPlaneRef, inInfos)
		{
			plane = inBasicPlaneRef.plane;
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
			// A null or any other type gives null here, so the typed Equals returns false for it.
			return Equals(obj as BasicPlaneRef);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
		public override int GetHashCode()
		{
			// The hash comes from object identity and not from the plane. Because of this,
			// changing Plane keeps an instance's hash stable while it is stored in a hash table.
			// Two equal instances will usually hash differently.
			return RuntimeHelpers.GetHashCode(this);
		}

		/// <summary>
		/// This method applies units from an UnitsConfiguration instance to the plane.
		/// </summary>
		/// <param name="inConfiguration">Configuration of units.</param>
		/// <returns>True if something changed</returns>
		public override bool ApplyUnits(UnitsConfiguration inConfiguration)
		{
			// The converted plane is computed first, and PropertyChanged is raised even when
			// nothing changed.
			bool result = plane.ApplyUnits(inConfiguration);
			OnPropertyChanged("Plane", PropertyModifications.Value);
			// Both results are combined with |=, so the return value is true when the plane
			// or the base reports a change.
			result |= base.ApplyUnits(inConfiguration);
			return result;
		}

		/// <summary>
		/// This method applies units from an UnitsConfiguration instance to the plane without raising the PropertyChanged event.
		/// <param name="inConfiguration">Configuration of units.</param>
		/// <returns>True if something changed</returns>
		public override bool ApplyUnitsRaw(UnitsConfiguration inConfiguration)
		{
			// This is the same conversion as ApplyUnits, but it raises no PropertyChanged event.
			bool result = plane.ApplyUnits(inConfiguration);
			result |= base.ApplyUnitsRaw(inConfiguration);
			return result;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is dependent on a spatial mapping result.
		/// A spatial mapping result changes when something in space changes (a parent's placement, etc.).
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is dependent on a spatial mapping result; otherwise, <c>false</c>.
		/// </value>
		public override bool IsSpatialMappingResult
		{
			// The plane is stored directly, so it never depends on a parent's placement.
			get { return false; }
		}

		/// <summary>
		/// Check if the provider can give a plane of a certain type.
		/// </summary>
		/// <param name="inPlaneType">Type of the in plane.</param>
		/// <returns>True if the planeType can be given by the provider; otherwise, False.</returns>
		public override bool HasPlane(ProvidedPlaneType inPlaneType)
		{
			// Every plane type is answered with the same stored plane, so every type counts as
			// available.
			return true;
		}

		/// <summary>
		/// Gets the plane.
		/// </summary>
		/// <returns>Plane.</returns>
		public override Plane GetPlane()
		{
			return plane;
		}

		/// <summary>
		/// Route the Plane int its owner referential.
		/// This mean if the plane is in global referential,
		/// then this method will return the same value as <see cref="GetPlane"/>.
		/// If the plane is in Parent referential, then it will return the parent plane * this.plane.
		/// </summary>
		/// <param name="inPlaneType">The desired Plane to apply on this direction.</param>
		public override Plane GetRelativePlane(ProvidedPlaneType inPlaneType)
		{
			// The stored plane is returned for every plane type, in both the relative and the
			// absolute case.
			return plane;
		}

		public override BoundedPlane GetRelativeBoundedPlane(ProvidedPlaneType inPlaneType, double inLinearTolerance, double inAngularTolerance)
		{
			// The bounds are always the unit-centered range, whatever tolerances are passed in.
			return new BoundedPlane(GetRelativePlane(inPlaneType), Range2D.UnitCentered);
		}

		/// <summary>
		/// Determines whether the specified object is similar.
		/// </summary>
		/// <param name="inOther">The object.</param>
		/// <returns>True if objects are similar.</returns>
		public override bool IsSimilar(object inOther)
		{
			BasicPlaneRef other = inOther as BasicPlaneRef;
			if (other == null)
			{
				return false;
			}

			if (!plane.Equals(other.plane))
			{
				return false;
			}
			// The plane is compared first, so the base comparison runs only when the planes match.
			return base.IsSimilar(other);
		}

		public bool Equals(BasicPlaneRef other)
		{
			if (other == null)
			{
				return false;
			}
			if (!plane.Equals(other.plane))
			{
				return false;
			}
			return base.Equals(other);
		}

		/// <summary>
		/// Tries to convert and make equal the specified other object.
		/// </summary>
		/// <param name="inOther">The object.</param>
		/// <returns>True if the object could be converted and made equal.</returns>
		public override bool Equalise(object inOther)
		{
			BasicPlaneRef other = inOther as BasicPlaneRef;
			if (other == null)
			{
				return false;
			}
			bool returnedValue = false;

			if (!plane.Equals(other.plane))
			{
				// The change goes through the Plane property, so the undo history records it and
				// the change is raised.
				Plane = other.plane;
				returnedValue = true;
			}

			// A non-short-circuit | is used so that base.Equalise always runs, even when the plane
			// was already updated.
			return returnedValue | base.Equalise(inOther);
		}

		/// <summary>
		/// The GetKnownType method helps the generation of known objects.
		/// This method is used by the WCF serializer to get the list of the derived classes.
		/// </summary>
		/// <returns></returns>
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			// The WCF serializer resolves this method by name through KnownType("GetKnownType").
			// Preserve keeps it from being removed, since the method has no direct callers.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		/// <summary>
		/// Gets the type identifier. The type identifier is located onto the KnownObjectDescriptor type.
		/// </summary>
		/// <returns>The type identifier.</returns>
		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		/// <summary>
		/// Gets the instantiate known object delegate.
		/// </summary>
		/// <returns>The instantiation delegate.</returns>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => new BasicPlaneRef();
		}

		/// <summary>
		/// Gets the instantiate with reader known object delegate.
		/// </summary>
		/// <returns>The instantiate with reader known object delegate.</returns>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			// The instance is rebuilt from stored data through the private reader constructor.
			return reader => new BasicPlaneRef(reader);
		}

		/// <summary>
		/// Gets an array of all known object representing this instance (so that's an array of the class hierarchy).
		/// This method should be aggregative and should internally call the base class implementation.
		/// </summary>
		/// <returns>An array of all known object representing this instance.</returns>
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(BasicPlaneRef) };
		}

		/// <summary>
		/// Clone the current instance.
		/// </summary>
		/// <returns>The clone.</returns>
		public override object Clone()
		{
			return new BasicPlaneRef(this);
		}

		/// <summary>
		/// Creates a copy of the current instance. The input informations may be used for references.
		/// </summary>
		/// <param name="inInfos">The Copying informations. Transmit wires and other element by references.</param>
		/// <returns>The Copy.</returns>
		public override object Copy(CopyingInfos inInfos)
		{
			return new BasicPlaneRef(this, inInfos);
		}

		/// <summary>
		/// Writes the specified inWriter and returns the number of written bytes.
		/// </summary>
		/// <param name="inWriter">The in writer.</param>
		/// <returns></returns>
		protected override long WriteRaw(IWriter inWriter)
		{
			long result = base.WriteRaw(inWriter);
			// The base is written before "Plane". ReadRaw and the reader constructor must read in
			// this same order.
			result += inWriter.WriteWritableStruct("Plane", ref plane);
			return result;
		}

		/// <summary>
		/// Reads the specified inReader and instantiates accordingly the current object.
		/// </summary>
		/// <param name="inReader">The in reader.</param>
		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);
			plane = inReader.ReadReadableStruct<Plane>("Plane");
		}
	}
}
