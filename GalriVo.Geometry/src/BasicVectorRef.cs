using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Attributes;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry
{
	/// <summary>
	/// Represents a basic vector reference.
	/// </summary>
	[DebuggerDisplay("BasicVectorRef ({vector.X}, {vector.Y}, {vector.Z})")]
	[DataContract]
	[KnownType("GetKnownType")]
	public sealed class BasicVectorRef : VectorRef, IEquatable<BasicVectorRef>
	{
		/// <summary>
		/// Identifies this type to the known-object factory and to stored data, so it must stay
		/// fixed once instances have been written.
		/// </summary>
		static readonly Guid TypeIdentifier = new Guid("DD9013BF-576D-40AD-B095-42A8FCAF4D0B");

		Vector vector;

		/// <summary>
		/// Gets or sets the vector.
		/// </summary>
		/// <value>
		/// The vector.
		/// </value>
		[VectorParameterType(Name = "BasicVectorRef_Vector", ResourceType = typeof(Properties.Resources))]
		[DataMember]
		public Vector Vector
		{
			get { return vector; }
			set { SetVector(value, true); }
		}

		/// <summary>
		/// Sets the vector.
		/// </summary>
		/// <param name="inValue">The in value.</param>
		/// <param name="inManageUndoRedo">if set to <c>true</c> [manage undo redo].</param>
		public void SetVector(Vector inValue, bool inManageUndoRedo)
		{
			// The setter raises OnVectorChanged. When inManageUndoRedo is true, the edit is
			// recorded in the undo history.
			SetValue(vector, inValue, v => { vector = v; OnVectorChanged("Vector"); }, "Vector", inManageUndoRedo);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BasicVectorRef"/> class.
		/// </summary>
		public BasicVectorRef()
		{
			// The default instance starts on the V0 vector.
			vector = Vector.V0;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BasicVectorRef" /> class.
		/// </summary>
		/// <param name="inVector">The in vector.</param>
		public BasicVectorRef(Vector inVector)
		{
			vector = inVector;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BasicVectorRef" /> class.
		/// </summary>
		/// <param name="inReader">The in reader.</param>
		private BasicVectorRef(IReader inReader)
			: base(inReader)
		{
			// The reader constructor reads the base part first and then "Vector", matching the
			// order used by WriteRaw.
			vector = inReader.ReadReadableStruct<Vector>("Vector");
		}

		/// <summary>
		/// Copy constructor: initializes a new instance of the <see cref="BasicVectorRef"/> class.
		/// </summary>
		/// <param name="inBasicVectorRef">The in basic vector ref.</param>
		public BasicVectorRef(BasicVectorRef inBasicVectorRef)
			: this(inBasicVectorRef, null)
		{
		}

		/// <summary>
		/// Copy constructor: initializes a new instance of the <see cref="BasicVectorRef"/> class.
		/// </summary>
		/// <param name="inBasicVectorRef">The in basic vector ref.</param>
		public BasicVectorRef(BasicVectorRef inBasicVectorRef, CopyingInfos inInfos)
			: base(inBasicVectorRef, inInfos)
		{
			vector = inBasicVectorRef.vector;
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
			return Equals(obj as BasicVectorRef);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
		public override int GetHashCode()
		{
			// The hash comes from object identity, so it stays stable when Vector changes. Equal
			// instances will usually hash differently.
			return RuntimeHelpers.GetHashCode(this);
		}

		/// <summary>
		/// This method applies units from an UnitsConfiguration instance to the vector.
		/// </summary>
		/// <param name="inConfiguration">Configuration of units.</param>
		/// <returns>True if something changed</returns>
		public override bool ApplyUnits(UnitsConfiguration inConfiguration)
		{
			bool result = vector.ApplyUnits(inConfiguration);
			// The change is raised even when the conversion altered nothing.
			OnVectorChanged("Vector");
			// Both results are combined with |=, so the return value is true when the vector
			// or the base reports a change.
			result |= base.ApplyUnits(inConfiguration);
			return result;
		}

		/// <summary>
		/// This method applies units from an UnitsConfiguration instance to the vector without raising the PropertyChanged event.
		/// <param name="inConfiguration">Configuration of units.</param>
		/// <returns>True if something changed</returns>
		public override bool ApplyUnitsRaw(UnitsConfiguration inConfiguration)
		{
			bool result = vector.ApplyUnits(inConfiguration);
			result |= base.ApplyUnitsRaw(inConfiguration);
			return result;
		}

		/// <summary>
		/// Reverses current vector instance.
		/// </summary>
		/// <param name="inManageUndoRedo">if set to <c>true</c> [manage undo redo].</param>
		public override void Reverse(bool inManageUndoRedo)
		{
			// The negated vector goes through SetVector, so the reversal can be undone and is
			// raised like any other edit.
			SetVector(-vector, inManageUndoRedo);
		}

		/// <summary>
		/// Reverses this instance without raising the PropertyChanged event.
		/// </summary>
		public override void ReverseRaw()
		{
			// The field is reversed in place. This records no undo entry and raises no event.
			vector.Reverse();
		}

		/// <summary>
		/// Gets the vector.
		/// </summary>
		/// <returns>Vector.</returns>
		protected override Vector GetVector()
		{
			return vector;
		}

		/// <summary>
		/// Determines whether the specified object is similar.
		/// </summary>
		/// <param name="inOther">The object.</param>
		/// <returns>True if objects are similar.</returns>
		public override bool IsSimilar(object inOther)
		{
			BasicVectorRef other = inOther as BasicVectorRef;
			if (other == null)
			{
				return false;
			}

			if (!vector.Equals(other.vector))
			{
				return false;
			}
			return base.IsSimilar(other);
		}

		public bool Equals(BasicVectorRef other)
		{
			if (other == null)
			{
				return false;
			}

			if (!vector.Equals(other.vector))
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
			BasicVectorRef other = inOther as BasicVectorRef;
			if (other == null)
			{
				return false;
			}
			bool returnedValue = false;

			if (!vector.Equals(other.vector))
			{
				// The change goes through the Vector property, so the undo history records it and
				// the change is raised.
				Vector = other.vector;
				returnedValue = true;
			}
			
			// A non-short-circuit | is used so that base.Equalise always runs.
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
			// Preserve keeps it from being removed.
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
			return () => new BasicVectorRef();
		}

		/// <summary>
		/// Gets the instantiate with reader known object delegate.
		/// </summary>
		/// <returns>The instantiate with reader known object delegate.</returns>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return reader => new BasicVectorRef(reader);
		}

		/// <summary>
		/// Gets an array of all known object representing this instance (so that's an array of the class hierarchy).
		/// This method should be aggregative and should internally call the base class implementation.
		/// </summary>
		/// <returns>An array of all known object representing this instance.</returns>
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(BasicVectorRef) };
		}

		/// <summary>
		/// Clone the current instance.
		/// </summary>
		/// <returns>The clone.</returns>
		public override object Clone()
		{
			return new BasicVectorRef(this);
		}

		/// <summary>
		/// Creates a copy of the current instance. The input informations may be used for references.
		/// </summary>
		/// <param name="inInfos">The Copying informations. Transmit wires and other element by references.</param>
		/// <returns>The Copy.</returns>
		public override object Copy(CopyingInfos inInfos)
		{
			return new BasicVectorRef(this, inInfos);
		}

		/// <summary>
		/// Writes the specified inWriter and returns the number of written bytes.
		/// </summary>
		/// <param name="inWriter">The in writer.</param>
		/// <returns></returns>
		protected override long WriteRaw(IWriter inWriter)
		{
			long result = base.WriteRaw(inWriter);
			// The base is written before "Vector". ReadRaw and the reader constructor must read in
			// this same order.
			result += inWriter.WriteWritableStruct("Vector", ref vector);
			return result;
		}

		/// <summary>
		/// Reads the specified inReader and instantiates accordingly the current object.
		/// </summary>
		/// <param name="inReader">The in reader.</param>
		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);
			vector = inReader.ReadReadableStruct<Vector>("Vector");
		}
	}
}
