/*
 * Stores the Guid of an identifiable object so the object can be found again in a document.
 * TryGetByIdentifier returns the object itself, and TryCreateReference wraps it in an
 * IdentifiableReference, with a generic overload that also checks the reference type. Equality,
 * hashing, cloning and read/write all use only the Guid. The known-object delegates build an empty
 * instance or one loaded from a reader.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Properties;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.Editables
{
	[DataContract]
	[KnownType("GetKnownType")]
	public class IdentifiableIdentifier
		: IReferenceableIdentifier
		, IEquatable<IdentifiableIdentifier>
	{
		#region Fields

		/// <summary>
		/// GetTypeIdentifier returns this fixed value unless a subclass overrides it.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("{0A527F73-F3B4-496B-8D89-1C0B72EED5E4}");

		private Guid identifier;

		#endregion // Fields

		#region Attributes


		#region Identifier

		[DataMember]
		public Guid Identifier
		{
			get
			{
				return identifier;
			}
			set
			{
				// Assigning the current value returns early; otherwise the new value is stored
				// with no validation.
				if (identifier == value)
				{
					return;
				}
				identifier = value;
			}
		}

		#endregion // Identifier

		#endregion // Attributes

		#region Methods

		/// <summary>
		/// Returns the target object itself, and sets outReferenceable to null when the document
		/// has no identifiable with this Guid.
		/// </summary>
		public Boolean TryGetByIdentifier(IDocument inDocument, out IReferenceable outReferenceable)
		{
			IIdentifiable identifiable;
			if (inDocument.TryGetByIdentifier<IIdentifiable>(Identifier, out identifiable))
			{
				outReferenceable = identifiable;
				return true;
			}
			outReferenceable = null;
			return false;
		}

		#endregion // Methods

		#region Constructors

		public IdentifiableIdentifier()
		{
			// A parameterless instance starts with Guid.Empty and is expected to be filled by Read
			// or the Identifier setter before it can resolve anything.
			identifier = Guid.Empty;
		}

		public IdentifiableIdentifier(IIdentifiable inIdentifiable)
		{
			identifier = inIdentifiable.Identifier;
		}

		protected IdentifiableIdentifier(IReader inReader)
		{
			identifier = inReader.ReadGuid(nameof(Identifier));
		}

		public IdentifiableIdentifier(IdentifiableIdentifier inIdentifiableIdentifier)
		{
			identifier = inIdentifiableIdentifier.identifier;
		}

		#endregion // Constructors

		#region Overridden Methods

		/// <inheritdoc/>
		public override String ToString()
		{
			return String.Format("{0}=[{1}]", nameof(IdentifiableIdentifier), Identifier);
		}

		/// <inheritdoc/>
		public override Boolean Equals(Object obj)
		{
			return Equals(obj as IdentifiableIdentifier);
		}

		/// <inheritdoc/>
		public override Int32 GetHashCode()
		{
			// The hash is that of the identifier Equals compares.
			return identifier.GetHashCode();
		}

		#endregion // Overridden Methods

		#region IReferenceableIdentifier

		/// <inheritdoc/>
		public virtual Boolean TryCreateReference(IDocument inDocument, out IReference outReference)
		{
			outReference = null;
			IIdentifiable identifiable;
			if (!inDocument.TryGetByIdentifier(Identifier, out identifiable))
			{
				return false;
			}
			// The reference is created only after the lookup succeeds, so a false result always
			// leaves outReference null.
			outReference = new IdentifiableReference(identifiable);
			return true;
		}

		/// <inheritdoc/>
		public Boolean TryCreateReference<TReference>(IDocument inDocument, out TReference outReference)
			where TReference : class, IReference
		{
			outReference = default(TReference);
			IReference reference;
			if (!TryCreateReference(inDocument, out reference))
			{
				return false;
			}
			// The reference is resolved but is not a TReference, so the cast gives null and the
			// method returns false even though the target exists.
			outReference = reference as TReference;
			return outReference != null;
		}

		#endregion // IReferenceableIdentifier

		#region IKnownObject

		[Preserve]
		static IEnumerable<Type> GetKnownType()
			=>
			ApplicationContext.Current.KnownObjectFactory.GetAll();

		/// <inheritdoc/>
		public virtual Guid GetTypeIdentifier()
			=>
			TypeIdentifier;

		/// <inheritdoc/>
		public virtual InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
			=>
			() =>
			{
				return new IdentifiableIdentifier();
			};

		/// <inheritdoc/>
		public virtual InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
			=>
			(IReader reader) =>
			{
				return new IdentifiableIdentifier(reader);
			};

		/// <inheritdoc/>
		public virtual Type[] GetKnownTypes()
			=>
			new[] 
			{ 
				typeof(IdentifiableIdentifier)
			};

		#endregion IKnownObject

		#region IEquatable<T>

		/// <summary>
		/// Compares only the Guid, so any two instances that still hold Guid.Empty are equal.
		/// </summary>
		public Boolean Equals(IdentifiableIdentifier other)
		{
			if (other == null)
			{
				return false;
			}
			if (identifier != other.identifier)
			{
				return false;
			}
			return true;
		}

		#endregion // IEquatable<T>

		#region ICloneable

		/// <inheritdoc/>
		public virtual Object Clone()
			=>
			new IdentifiableIdentifier(this);

		#endregion // ICloneable

		#region IWritable

		/// <inheritdoc/>
		public Int64 Write(IWriter inWriter)
			=>
			inWriter.WriteGuid(nameof(Identifier), ref identifier);

		#endregion // IWritable

		#region IReadable

		/// <inheritdoc/>
		public void Read(IReader inReader)
		{
			// Read must be given data written by Write, because both use the same field name for
			// the Guid.
			identifier = inReader.ReadGuid(nameof(Identifier));
		}

		/// <inheritdoc/>
		public void AfterRead(IReader inReader)
		{
		}

		#endregion // IReadable
	}
}
