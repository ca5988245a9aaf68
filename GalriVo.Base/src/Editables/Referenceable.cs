using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Collections.Generic;
using GalriVo.Base.Attributes;
using GalriVo.Base.Comparers;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Macros;
using GalriVo.Base.RW.Serializers;

namespace GalriVo.Base.Editables
{
	/// <summary>
	/// Represents base editable entity that has an id as reference mechanism.
	/// </summary>
	[DataContract]
	[KnownType(nameof(GetKnownType))]
    public abstract class Referenceable : Editable, IReferenceable
	{
		#region Properties

		/// <summary>
		/// Gets the referenceable id.
		/// </summary>
		[DataMember]
		public int RefId
		{
			get
			{
				// Reading the id assigns one when the object has none yet, so a plain read of
				// RefId can register the object in the store and move the store's id counter
				// forward.
				return RefStore.GetRefId(this);
			}
			set
			{
				// Ids come only from the store outside deserialization; setting one by hand at any
				// other time would let two objects claim the same id.
				if (!DeserializationInProcess)
				{
					throw new InvalidOperationException(
						"RefId can be set only during deserialization");
				}

				// Registering under the stored id also runs every link queued for that id, so the
				// setter can fire callbacks on other objects.
				RefStore.Add(value, this);
			}
		}

		/// <summary>
		/// Gets the referenece store of the object. 
		/// </summary>
		public virtual IReferenceableStore RefStore
		{
			get
			{
				// An object with no document falls back to the shared store, so its id is taken
				// from a different numbering than the one its document will later use.
				if (null == Document)
				{
					return ReferenceableStore.Current;
				}

				return Document.RefStore;
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		protected Referenceable() : base()
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		protected Referenceable(IReader inReader) : base(inReader)
		{
			// The id is read during construction so that links to this object queued earlier can
			// be filled in before the rest of loading goes on.
			inReader.ReadId(nameof(RefId), this);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		protected Referenceable(Referenceable inReferenceable, CopyingInfos inInfos) : base(inReferenceable, inInfos)
		{
			// A null infos means no copy mapping is kept, so the copy is not linked back to its
			// source.
			if (null == inInfos)
			{
				return;
			}

			inInfos.AddCopy(inReferenceable, this);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		protected Referenceable(Referenceable inReferenceable, OccurrencingInfos inInfos) : base(inReferenceable, inInfos)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		protected Referenceable(IDocument inDocument, IReferenceableMacroAction inMacroAction) : base(inDocument, inMacroAction)
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			return Equals(obj as Referenceable);
		}

		/// <summary>
		/// Serves as a hash function for a particular type of the <see cref="IEditable"/> class.
		/// </summary>
		/// <returns>
		/// A hash code for this instance.
		/// </returns>
		public override int GetHashCode()
		{
			// The hash uses object identity, matching the store's reference-equality lookups, so
			// an object's hash does not change while its properties are edited.
			return RuntimeHelpers.GetHashCode(this);
		}

		/// <summary>
		/// Creates the object identifier.
		/// </summary>
		/// <returns></returns>
		public virtual IReferenceableIdentifier CreateIdentifier()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Tries to get the [named object] that owns the actual instance.
		/// </summary>
		public virtual bool TryGetOwner<TEditable>(Func<TEditable, bool> inEvalMethod, out TEditable outEditable) where TEditable : class, IEditable
		{
			outEditable = null;

			// Back-references are scanned in order, so when several owners pass the test the first
			// one recorded is returned.
			for (int i = 0; i < BackReferencesCount; ++i)
			{
				BackReference backRef = GetBackReference(i);

				TEditable owner = backRef.Editable as TEditable;
				if (null != owner && inEvalMethod(owner))
				{
					outEditable = owner;
					return true;
				}
			}

			return false;
		}
		#endregion

		#region Resolving

		#region Object references

		/// <summary>
		/// Gets list of the inversed references. Remarks : those references should be null.
		/// </summary>
		protected void ResolveAddress<TReferenceable>(int inRefId, TReferenceable inActualValue, Action<IReferenceable> inMethod, string inPropertyName)
			where TReferenceable : class, IReferenceable
		{
			// Pending links are filled through the callback, so the target property must still be
			// null; a value already there means the link was resolved twice.
			if (inActualValue != null)
			{
				throw new InvalidOperationException("Address is already resolved");
			}

			// Address links record no back-reference on the target, unlike the Resolve methods.
			RefStore.ResolveAddress(this, inRefId, inMethod, inPropertyName);
		}

		/// <summary>
		/// Gets list of the inversed list of references.
		/// </summary>
		protected void ResolveAddresses<TReferenceable>(int[] inRefIds, IList<TReferenceable> inActualValue, Action<int, IReferenceable> inMethod, string inPropertyName)
			where TReferenceable : class, IReferenceable
		{
			RefStore.ResolveAddresses(this, inRefIds, inMethod, inPropertyName);
		}

		/// <summary>
		/// Gets list of the inversed list of list of references.
		/// </summary>
		protected void ResolveAddressesList<TReferenceable>(int[][] inRefListIds, IList<List<TReferenceable>> inActualValue, Action<int, int, IReferenceable> inMethod, string inPropertyName)
			where TReferenceable : class, IReferenceable
		{
			RefStore.ResolveAddressesList(this, inRefListIds, inMethod, inPropertyName);
		}

		#endregion

		#region Object notifiable references

		protected void ResolveReference<TReferenceable>(int inRefId, TReferenceable inActualValue, Action<IReferenceable> inMethod, string inPropertyName, PropertyModifications inNotifications)
			where TReferenceable : class, IReferenceable
		{
			// Same rule as ResolveAddress: the property must still be empty before its link is
			// queued or filled.
			if (inActualValue != null)
			{
				throw new InvalidOperationException("Reference is already resolved");
			}

			// Unlike an address link, this records a back-reference on the target carrying the
			// given notifications.
			RefStore.Resolve(this, inRefId, inMethod, inPropertyName, inNotifications);
		}

		protected void ResolveReferences<TReferenceable>(int[] inRefIds, IList<TReferenceable> inActualValue, Action<int, IReferenceable> inMethod, string inPropertyName, PropertyModifications inNotifications)
			where TReferenceable : class, IReferenceable
		{
			RefStore.ResolveList(this, inRefIds, inMethod, inPropertyName, inNotifications);
		}

		protected void ResolveReferences<TReferenceable>(int[] inRefIds, HashSet<TReferenceable> inActualValue, Action<int, IReferenceable> inMethod, string inPropertyName, PropertyModifications inNotifications)
			where TReferenceable : class, IReferenceable
		{
			RefStore.ResolveList(this, inRefIds, inMethod, inPropertyName, inNotifications);
		}

		protected void ResolveReferencesList<TReferenceable>(int[][] inRefListIds, IList<List<TReferenceable>> inActualValue, Action<int, int, IReferenceable> inMethod, string inPropertyName, PropertyModifications inNotifications)
			where TReferenceable : class, IReferenceable
		{
			RefStore.ResolveListList(this, inRefListIds, inMethod, inPropertyName, inNotifications);
		}

		#endregion

		#endregion

		#region Serialization

		/// <summary>
		/// Gets the known type of the object (for KnowObjectFactory provider).
		/// </summary>
		/// <returns></returns>
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			// Known types are gathered at run time from the application's factory, so every type a
			// document may hold must be registered there before serialization.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		#endregion

		#region ISimilar

		/// <summary>
		/// Similarity here is the same test as Equals for any two Referenceable objects.
		/// </summary>
		public override bool IsSimilar(object inOther)
		{
			var other = inOther as Referenceable;
			if (null == other)
			{
				return false;
			}

			return Equals(other);
		}

		#endregion

		#region IEqualisable

		/// <summary>
		/// Determines whether the specified object is equal to this instance.
		/// </summary>
		/// <param name="other"></param>
		public bool Equals(Referenceable other)
		{
			if (other == null)
			{
				return false;
			}

			return base.Equals(other);
		}

		/// <summary>
		/// Equalises the specified object.
		/// </summary>
		/// <param name="inOther"></param>
		public override bool Equalise(object inOther)
		{
			Referenceable other = inOther as Referenceable;
			if (null == other)
			{
				return false;
			}

			return base.Equalise(inOther);
		}

		#endregion

		#region IReplaceable

		/// <summary>
		/// Replaces the values of this instance with the values of the actual object.
		/// </summary>
		/// <param name="inOther"></param>
		/// <param name="inInfos"></param>
		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			Referenceable other = inOther as Referenceable;
			if (null == other)
			{
				return false;
			}

			var refReplaced = false;

			if (null != BackReferenceCollection)
			{
				// Reference equality removes duplicates, so an owner that points to this object
				// through several properties gets only one ReplaceReference call.
				var reference = new HashSet<IEditable>(new ReferenceEqualityComparer<IEditable>());

				for (int i = 0; i < BackReferenceCollection.Count; ++i)
				{
					reference.Add(BackReferenceCollection[i].Editable);
				}

				foreach (var backedit in reference)
				{
					refReplaced |= backedit.ReplaceReference(this, other, inInfos);
				}
			}

			// The non-short-circuit OR makes the base replacement run even when references were
			// already replaced.
			return refReplaced | base.Replace(inOther, inInfos);
		}

        #endregion

		#region IKnownObject

		/// <summary>
		/// Must return the list of objects contracts type declared by this object.
		/// </summary>
		public override Type[] GetKnownTypes()
		{
			return
			[
				typeof(Referenceable)
			];
		}

		#endregion

		#region IWritable Members

		protected override long WriteRaw(IWriter inWriter)
		{
			long count = base.WriteRaw(inWriter);

			// The id written here is the one the reader restores with ReadId, so both sides must
			// use the same name.
			count += inWriter.WriteId(nameof(RefId), this);

			return count;
		}

		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);

			inReader.ReadId(
				nameof(RefId),
				this);
		}

		#endregion
	} // Referenceable
}
