/*
 * Wraps a link to an identifiable item, with the typed target kept by the generic base class and
 * exposed again as Identifiable. Equality, similarity, equalising and replacing each narrow the
 * other object to IdentifiableReference first and return false on a mismatch, then defer to the
 * base. CreateIdentifier turns the reference into an IdentifiableIdentifier holding only the
 * target's id, and that identifier's TryCreateReference builds an IdentifiableReference again from
 * a document. The known-object members supply a fixed type id plus delegates that create empty or
 * reader-filled instances.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Comparers;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.Views;

namespace GalriVo.Base.Editables
{
	/// <summary>
	/// Base class that represents a reference to an <see cref="Identifiable"/>.
	/// </summary>
	[DataContract]
	[KnownType("GetKnownType")]
	public sealed class IdentifiableReference
		: BaseReferenceableReference<IIdentifiable>
		, IIdentifiableReference
		, IEquatable<IdentifiableReference>
	{
		#region Fields

		/// <summary>
		/// Fixed type id returned by GetTypeIdentifier; it differs from the one
		/// IdentifiableIdentifier returns, so the two kinds report distinct type ids.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("{DB1CB7CE-ED36-41B2-ACBA-219F4E29C232}");

		#endregion // Fields

		#region Properties

		/// <inheritdoc/>
		public IIdentifiable Identifiable
		{
			get
			{
				// Alias of the base Target with the identifiable type.
				return Target;
			}
		}

		#endregion // Propeties

		#region Constructors

		/// <summary>
		/// Adds nothing to the base default; the factory delegate from
		/// GetInstanciateKnownObjectDelegate uses this constructor.
		/// </summary>
		public IdentifiableReference()
		{
		}

		public IdentifiableReference(IIdentifiable inIdentifiable)
			:
			base(inIdentifiable)
		{
		}

		/// <summary>
		/// Private; reached only through the factory delegate returned by
		/// GetInstanciateWithReaderKnownObjectDelegate.
		/// </summary>
		IdentifiableReference(IReader inReader)
			:
			base(inReader)
		{
		}

		public IdentifiableReference(IdentifiableReference inIdentifiableReference)
			:
			base(inIdentifiableReference)
		{
		}

		/// <summary>
		/// Used by Copy; how the target is carried over during copying is left to the base
		/// constructor.
		/// </summary>
		public IdentifiableReference(IdentifiableReference inIdentifiableReference, CopyingInfos inInfos)
			:
			base(inIdentifiableReference, inInfos)
		{
		}

		#endregion // Constructors

		#region Overridden Methods

		/// <inheritdoc/>
		public override Boolean Equals(Object obj)
		{
			return Equals(obj as IdentifiableReference);
		}

		/// <inheritdoc/>
		public override Int32 GetHashCode()
		{
			// Kept in step with Equals, which adds no test beyond base.Equals.
			return base.GetHashCode();
		}

		public override IReferenceableIdentifier CreateIdentifier()
		{
			// The identifier holds only the target's id, so the reference can be rebuilt in
			// another document with TryCreateReference.
			return new IdentifiableIdentifier(Identifiable);
		}

		#endregion // Overridden Methods

		#region Hidden Methods

		[Preserve]
		static IEnumerable<Type> GetKnownType()
			=>
			ApplicationContext.Current.KnownObjectFactory.GetAll();

		#endregion // Hidden Methods

		#region IEqualisable

		public override Boolean IsSimilar(Object inOther)
		{
			IdentifiableReference other = inOther as IdentifiableReference;
			// A null or differently typed argument is not similar, so the base comparison only
			// sees IdentifiableReference arguments.
			if (other == null)
			{
				return false;
			}
			return base.IsSimilar(other);
		}

		public Boolean Equals(IdentifiableReference other)
		{
			if (other == null)
			{
				return false;
			}
			if (!base.Equals(other))
			{
				return false;
			}
			return true;
		}

		public override Boolean Equalise(Object inOther)
		{
			IdentifiableReference other = inOther as IdentifiableReference;
			if (other == null)
			{
				return false;
			}
			// The type check above has already passed, so the original argument goes to the base
			// unchanged.
			return base.Equalise(inOther);
		}

		#endregion // IEqualisable

		#region IKnownObject

		/// <inheritdoc/>
		public override Guid GetTypeIdentifier()
			=>
			TypeIdentifier;

		/// <inheritdoc/>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
			=>
			() =>
			{
				return new IdentifiableReference();
			};

		/// <inheritdoc/>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
			=>
			(IReader reader) =>
			{
				// Builds through the private reader constructor, so code outside this class
				// creates instances from a stream through this delegate.
				return new IdentifiableReference(reader);
			};

		/// <inheritdoc/>
		public override Type[] GetKnownTypes()
			=>
			new[] 
			{ 
				typeof(IdentifiableReference)
			};

		#endregion IKnownObject

		#region ICloneable

		/// <inheritdoc/>
		public override Object Clone()
			=>
			new IdentifiableReference(this);

		#endregion // ICloneable

		#region ICopyable

		/// <inheritdoc/>
		public override Object Copy(CopyingInfos inInfos)
			=>
			new IdentifiableReference(this, inInfos);

		#endregion // ICopyable

		#region IReplaceable

		public override Boolean Replace(Object inOther, ReplacingInfos inInfos)
		{
			IdentifiableReference other = inOther as IdentifiableReference;
			if (other == null)
			{
				// Only another IdentifiableReference can replace this one; other kinds return
				// false.
				return false;
			}
			return base.Replace(other, inInfos);
		}

		#endregion // IReplaceable
	}
}
