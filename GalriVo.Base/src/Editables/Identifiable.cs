/*
 * Gives a referenceable entity a Guid identity that can be set only once, then serialised, copied
 * and used for reference replacement. Constructors that make a new entity or a copy generate a new
 * Guid, while the reader and macro paths restore a known one. Equality and similarity are left to
 * the base class and ignore the identifier. Replacement sends ReplaceReference to each editable
 * that refers to this object before it runs the base replacement.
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
using GalriVo.Base.Extensions;
using GalriVo.Base.Macros;
using GalriVo.Base.Properties;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;

namespace GalriVo.Base.Editables
{
	/// <summary>
	/// Base class which represents an abstract identifiable entity instanced in a GalriVo Application.
	/// </summary>
	[DataContract]
	[KnownType("GetKnownType")]
	public abstract class Identifiable
		: Referenceable
		, IIdentifiable
	{
		#region Fields

		private Guid identifier;

		#endregion // Fields

		#region IIdentifiable

		/// <inheritdoc/>
		[DataMember(Name = "Id")]
		public Guid Identifier
		{
			get
			{
				return identifier;
			}
			set
			{
				// Assignment succeeds only while the identifier is still Guid.Empty; any later
				// assignment throws, even one that sets the same value.
				if (identifier != Guid.Empty)
				{
					throw new InvalidOperationException("Identifiable.Identifier value can not be changed");
				}
				identifier = value;
			}
		}

		#endregion // IIdentifiable

		#region Constructors

		protected Identifiable()
		{
			identifier = Guid.NewGuid();
		}

		protected Identifiable(Guid inIdentifier)
		{
			identifier = inIdentifier;
		}

		protected internal Identifiable(IReader inReader)
			:
			base(inReader)
		{
			identifier = inReader.ReadGuid(nameof(Identifier));
		}

		protected Identifiable(Identifiable inIdentifiable, CopyingInfos inInfos)
			:
			base(inIdentifiable, inInfos)
		{
			// A copy gets a new Guid, so it never shares the identity of its source; the
			// occurrence constructor below does the same.
			identifier = Guid.NewGuid();
		}

		protected Identifiable(Identifiable inIdentifiable, OccurrencingInfos inInfos)
			:
			base(inIdentifiable, inInfos)
		{
			identifier = Guid.NewGuid();
		}

		protected Identifiable(IDocument inDocument, IIdentifiableMacroAction inMacroAction)
			:
			base(inDocument, inMacroAction)
		{
			// The identifier comes from the macro action, so replaying the action rebuilds the
			// entity with the same identity.
			identifier = inMacroAction.Identifier;
		}

		#endregion // Constructors

		#region Overridden Methods

		/// <inheritdoc/>
		public override Boolean Equals(Object obj)
		{
			return Equals(obj as Identifiable);
		}

		/// <inheritdoc/>
		public override Int32 GetHashCode()
		{
			return identifier.GetHashCode();
		}

		public override IReferenceableIdentifier CreateIdentifier()
		{
			return new IdentifiableIdentifier(this);
		}

		#endregion // Overridden Methods

		#region Hidden Methods

		[Preserve]
		static IEnumerable<Type> GetKnownType()
			=>
			ApplicationContext.Current.KnownObjectFactory.GetAll();

		#endregion // Hidden Methods

		#region IEquatable<T>

		public override Boolean IsSimilar(Object inOther)
		{
			Identifiable other = inOther as Identifiable;
			if (other == null)
			{
				return false;
			}
			// ignoring identifier
			return Equals(other);
		}

		/// <summary>
		/// Two instances with different identifiers can compare equal here, because only the base
		/// comparison decides.
		/// </summary>
		public Boolean Equals(Identifiable other)
		{
			if (other == null)
			{
				return false;
			}
			if (!base.Equals(other))
			{
				return false;
			}
			// ignoring identifier
			return true;
		}

		#endregion // IEquatable<T>

		#region IEqualisable

		public override Boolean Equalise(Object inOther)
		{
			Identifiable other = inOther as Identifiable;
			if (other == null)
			{
				return false;
			}
			// ignoring identifier
			return base.Equalise(inOther);
		}

		#endregion // IEqualisable

		#region IReplaceable

		public override Boolean Replace(Object inOther, ReplacingInfos inInfos)
		{
			Identifiable other = inOther as Identifiable;
			if (other == null)
			{
				return false;
			}
			Boolean changed = false;

			if (BackReferenceCollection != null)
			{
				// The set compares by reference identity. An editable that refers to this object
				// through several properties appears once in BackReferenceCollection per property,
				// and this keeps it to one ReplaceReference call.
				HashSet<IEditable> set = new HashSet<IEditable>(new ReferenceEqualityComparer<IEditable>());
				for (Int32 i = 0; i < BackReferenceCollection.Count; i++)
				{
					BackReference backReference = BackReferenceCollection[i];
					set.Add(backReference.Editable);
				}
				foreach (IEditable editable in set)
				{
					changed |= editable.ReplaceReference(this, other, inInfos);
				}
			}

			// The non-short-circuit |= lets every call run, and the result is true if any of them
			// reported a change.
			changed |= base.Replace(inOther, inInfos);
			return changed;
		}

		#endregion // IReplaceable

		#region IKnownObject

		/// <inheritdoc/>
		public override Type[] GetKnownTypes()
			=>
			new[] { typeof(Identifiable) };

		#endregion // IKnownObject

		#region IWritable

		protected override Int64 WriteRaw(IWriter inWriter)
		{
			var l = base.WriteRaw(inWriter);

			// The identifier is written after the base data, and ReadRaw and the reader
			// constructor read it back in the same order; the two sides must stay in step.
			l += inWriter.WriteGuid(nameof(Identifier), ref identifier);

			return l;
		}

		#endregion // IWritable

		#region IReadable

		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);

			identifier = inReader.ReadGuid(nameof(Identifier));
		}

		#endregion // IReadable
	}
}
