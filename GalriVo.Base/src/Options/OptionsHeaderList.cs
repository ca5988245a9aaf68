using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.Options
{
	[DataContract]
	[KnownType("GetKnownType")]
	public partial class OptionsHeaderList : IEquatable<OptionsHeaderList>
		, GalriVo.Base.Types.ICloneable, IKnownObject
	{
		/// <summary>
		/// Unique id that identifies this class in the classes factory.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid( "863AF4BB-74B5-4723-8BFA-1A504A56715A" );

		/// <summary>
		/// When true, this asks for the options to be reset. It is serialized and is part of
		/// equality.
		/// </summary>
		[DataMember]
		public bool Reset { get; set; }

		[DataMember]
		public List<OptionsHeader> List { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="OptionsHeaderList"/> class.
		/// </summary>
		public OptionsHeaderList()
		{
			Reset = false;
			// The capacity of 20 only preallocates space. The list still grows past it.
			List = new List<OptionsHeader>(20);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OptionsHeaderList"/> class.
		/// </summary>
		/// <param name="inOptionsHeaderList">Options Header List.</param>
		public OptionsHeaderList(OptionsHeaderList inOptionsHeaderList)
		{
			Reset = inOptionsHeaderList.Reset;
			// Only the list is new. The OptionsHeader items are shared with the source, so
			// changing an item shows in both copies. A null source list becomes an empty list, and
			// a null argument throws.
			List = inOptionsHeaderList.List != null ? new List<OptionsHeader>(inOptionsHeaderList.List) : new List<OptionsHeader>(20);
		}

		/// <summary>
		/// Determines whether the specified <see cref="System.Object"/> is equal to the current <see cref="OptionsHeaderList"/>.
		/// </summary>
		/// <param name="obj">The <see cref="System.Object"/> to compare with the current <see cref="OptionsHeaderList"/>.</param>
		/// <returns><c>true</c> if the specified <see cref="System.Object"/> is equal to the current
		/// <see cref="OptionsHeaderList"/>; otherwise, <c>false</c>.</returns>
		public override bool Equals(object obj)
		{
			// Null and objects of any other type compare unequal.
			if (!(obj is OptionsHeaderList other)) {
				return false;
			}
			return Equals(other);
		}

		/// <summary>
		/// Serves as a hash function for a <see cref="OptionsHeaderList"/> object.
		/// </summary>
		/// <returns>A hash code for this instance that is suitable for use in hashing algorithms and data structures such as a hash table.</returns>
		public override int GetHashCode()
		{
			return Reset.GetHashCode();
		}

		/// <summary>
		/// Find by type the first serializable parameter options
		/// </summary>
		/// <param name="inType">Serializable parameter options type</param>
		/// <returns>Options Header</returns>
		public OptionsHeader FindByType(Type inType)
		{
			// Returns the first header whose SerializedType is exactly inType, or null when none
			// matches. A header of a derived type does not match.
			return List.Find(c => c.SerializedType == inType);
		}

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <returns><c>true</c> if the current object is equal to the <paramref name="other"/> parameter; otherwise, <c>false</c>.</returns>
		/// <param name="other">An object to compare with this object.</param>
		public bool Equals(OptionsHeaderList other)
		{
			if (other == null) {
				return false;
			}
			// Reset is compared first, so lists with the same headers but different flags are not
			// equal.
			if (Reset != other.Reset) {
				return false;
			}
			// A null List on this instance throws here, while a null List on the other is left to
			// ListEquals.
			if (!List.ListEquals(other.List)) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Get the known type of this class
		/// </summary>
		/// <returns>The known type.</returns>
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			// The set of known types is read from the application's factory each time the
			// serializer asks for it, so ApplicationContext.Current must be set up before this
			// type is serialized or deserialized. The KnownType attribute names this method by
			// string, so renaming it breaks serialization.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		#region Implementations - IKnownObject

		/// <summary>
		/// Gets the type identifier.
		/// </summary>
		/// <returns>The type identifier.</returns>
		public Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		/// <summary>
		/// Gets the instanciated known object.
		/// </summary>
		/// <returns>The instanciated known object.</returns>
		public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			// The factory gets an instance with Reset false and an empty list.
			return delegate { return new OptionsHeaderList(); };
		}

		/// <summary>
		/// Gets the instanciate with reader known object delegate.
		/// </summary>
		/// <returns>The instanciate with reader known object delegate.</returns>
		public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			// Instances read through an IReader come from the reader constructor instead of the
			// default one.
			return delegate ( IReader reader ) { return new OptionsHeaderList( reader ); };
		}

		/// <summary>
		/// Gets the known objects synced dependencies.
		/// </summary>
		/// <returns>The known objects synced dependencies.</returns>
		public Type[] GetKnownTypes()
		{
			return new[] { typeof( OptionsHeaderList ) };
		}

		#endregion Implementations - IKnownObject

		#region Implementations - ICloneable

		/// <summary>
		/// Returns a clone object.
		/// </summary>
		/// <returns>The clone object.</returns>
		public object Clone()
		{
			// This is a shallow clone built by the copy constructor, so the headers stay shared
			// with the original.
			return new OptionsHeaderList( this );
		}

		#endregion Implementations - ICloneable

		#region Wrappers - List<OptionsHeader>

		/// <summary>
		/// Adds option header to the list.
		/// </summary>
		/// <param name="item">Item.</param>
		public void Add( OptionsHeader item )
		{
			List.Add( item );
		}

		/// <summary>
		/// Clear list of option headers.
		/// </summary>
		public void Clear()
		{
			List.Clear();
		}

		/// <summary>
		/// Determine whether a option header exists in this list or not.
		/// </summary>
		/// <param name="item">option header.</param>
		public bool Contains( OptionsHeader item )
		{
			return List.Contains( item );
		}

		public void CopyTo( OptionsHeader[] array, int arrayIndex )
		{
			List.CopyTo( array, arrayIndex );
		}

		/// <summary>
		/// Delete an option header from this list.
		/// </summary>
		/// <param name="item"></param>
		public bool Remove( OptionsHeader item )
		{
			return List.Remove( item );
		}

		public int Count => List.Count;

		/// <summary>
		/// Always false, because the wrappers never block changes.
		/// </summary>
		public bool IsReadOnly => false;

		public int IndexOf( OptionsHeader item )
		{
			return List.IndexOf( item );
		}

		public void Insert( int index, OptionsHeader item )
		{
			List.Insert( index, item );
		}

		public void RemoveAt( int index )
		{
			List.RemoveAt( index );
		}

		/// <summary>
		/// An index outside 0..Count-1 throws ArgumentOutOfRangeException from the inner list.
		/// </summary>
		public OptionsHeader this[int index]
		{
			get => List[index];
			set => List[index] = value;
		}

		#endregion Wrappers - List<OptionsHeader>
	}
}
