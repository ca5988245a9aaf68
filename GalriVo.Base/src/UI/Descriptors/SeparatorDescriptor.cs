using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Collections.Generic;
using GalriVo.Base.Context;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.Attributes;

namespace GalriVo.Base.UI.Descriptors
{
	/// <summary>
	/// Describe a separator UI item to create.
	/// </summary>
	[DataContract]
	[KnownType(nameof(GetKnownType))]
	public class SeparatorDescriptor : ItemDescriptor, IEquatable<SeparatorDescriptor>
	{
		// Fields
		#region Fields

		static readonly Guid TypeIdentifier = new Guid("98CEDE9A-3FC6-4886-AA25-7CC870AF9451");
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SeparatorDescriptor"/> class.
		/// </summary>
		public SeparatorDescriptor()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SeparatorDescriptor"/> class.
		/// </summary>
		/// <param name="inSeparatorDescriptor">The SeparatorDescriptor instance to copy.</param>
		public SeparatorDescriptor(SeparatorDescriptor inSeparatorDescriptor)
			: base(inSeparatorDescriptor)
		{
		}
		#endregion

		#region Methods

		/// <inheritdoc/>
		public override bool Equals(object obj)
		{
			SeparatorDescriptor objAsSeparatorDescriptor = obj as SeparatorDescriptor;
			if (objAsSeparatorDescriptor == null)
			{
				return false;
			}
			return Equals(objAsSeparatorDescriptor);
		}

		/// <inheritdoc/>
		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		[Preserve]
		static IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}
		#endregion

		#region Methods

		/// <inheritdoc/>
		public bool Equals(SeparatorDescriptor other)
		{
			if (other == null)
			{
				return false;
			}

			return base.Equals(other);
		}

		// IKnownObject

		/// <inheritdoc/>
		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		/// <inheritdoc/>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return delegate
			{
				return new SeparatorDescriptor();
			};
		}

		/// <inheritdoc/>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return delegate (IReader reader)
			{
				return null;
			};
		}

		/// <inheritdoc/>
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(SeparatorDescriptor) };
		}

		/// <inheritdoc/>
		public override object Clone()
		{
			return new SeparatorDescriptor(this);
		}
		#endregion
	}
}
