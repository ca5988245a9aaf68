using System;
using System.Runtime.CompilerServices;
using GalriVo.Core.Extensions;
using System.Runtime.Serialization;
using System.Collections.Generic;
using GalriVo.Base.Context;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.Attributes;
using GalriVo.Base.Extensions;
using System.Xml.Serialization;

namespace GalriVo.Base.UI.Descriptors
{
	/// <summary>
	/// Describe a UI item to create.
	/// </summary>
	[DataContract]
	[KnownType(nameof(GetKnownType))]
	public class ItemDescriptor : IKnownObject, IEquatable<ItemDescriptor>, GalriVo.Base.Types.ICloneable
	{
		// Fields
		#region Fields

		static readonly Guid TypeIdentifier = new Guid("AFD6EF6B-6C83-4A1E-8CA3-4FC2C87246EC");
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ItemDescriptor"/> class.
		/// </summary>
		public ItemDescriptor()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ItemDescriptor"/> class.
		/// </summary>
		/// <param name="inItemDescriptor">The ItemDescriptor instance to copy.</param>
		public ItemDescriptor(ItemDescriptor inItemDescriptor)
		{
		}
		#endregion

		#region Methods

		/// <inheritdoc/>
		public override bool Equals(object obj)
		{
			// The base holds no state, so any two non-null descriptors are equal at this level.
			return Equals(obj as ItemDescriptor);
		}

		/// <inheritdoc/>
		public override int GetHashCode()
		{
			// Reference-identity hash, not consistent with the value equality defined below.
			return RuntimeHelpers.GetHashCode(this);
		}

		[Preserve]
		static IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}
		#endregion

		/// <inheritdoc/>
		public bool Equals(ItemDescriptor other)
		{
			if (other == null)
			{
				return false;
			}

			// Subclasses check their own fields first and end here.
			return true;
		}

		// IKnownObject

		/// <inheritdoc/>
		public virtual Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		/// <inheritdoc/>
		public virtual InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return delegate
			{
				return new ItemDescriptor();
			};
		}

		/// <inheritdoc/>
		public virtual InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return delegate (IReader reader)
			{
				// Creation from a reader is not supported for descriptors and returns null.
				return null;
			};
		}

		/// <inheritdoc/>
		public virtual Type[] GetKnownTypes()
		{
			return new Type[] { typeof(ItemDescriptor) };
		}

		/// <inheritdoc/>
		public virtual object Clone()
		{
			// Nothing to copy, so this only creates a fresh instance of the base type.
			return new ItemDescriptor(this);
		}
	}
}
