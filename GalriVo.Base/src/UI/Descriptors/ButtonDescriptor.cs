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
	/// Describes a <see cref="IButton"/> to create.
	/// </summary>
	[DataContract]
	[KnownType(nameof(GetKnownType))]
	public class ButtonDescriptor : ItemCommandDescriptor, IEquatable<ButtonDescriptor>
	{
		// Fields
		#region Fields

		static readonly Guid TypeIdentifier = new Guid("6F5D6259-BBC0-497D-9166-B459735B4B6F");
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ButtonDescriptor"/> class.
		/// </summary>
		public ButtonDescriptor()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ButtonDescriptor" /> class.
		/// </summary>
		/// <param name="inCommandType">Type of the in command.</param>
		public ButtonDescriptor(Type inCommandType)
			: base(inCommandType)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ButtonDescriptor"/> class.
		/// </summary>
		/// <param name="inButtonDescriptor">The in ButtonDescriptor.</param>
		public ButtonDescriptor(ButtonDescriptor inButtonDescriptor)
			: base(inButtonDescriptor)
		{
		}
		#endregion

		#region Methods

		/// <inheritdoc/>
		public override bool Equals(object obj)
		{
			ButtonDescriptor objAsButtonDescriptor = obj as ButtonDescriptor;
			if (objAsButtonDescriptor == null)
			{
				return false;
			}
			return Equals(objAsButtonDescriptor);
		}

		/// <inheritdoc/>
		public override int GetHashCode()
		{
			// Identity hash: equal descriptors can hash differently, so they should not be used as
			// dictionary keys by value.
			return RuntimeHelpers.GetHashCode(this);
		}

		/// <summary>
		/// Serializer known types are every type registered with the known object factory, so it
		/// must be ready before serialization.
		/// </summary>
		[Preserve]
		static IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}
		#endregion

		#region Methods

		/// <inheritdoc/>
		public bool Equals(ButtonDescriptor other)
		{
			if (other == null)
			{
				return false;
			}

			// A button adds no state of its own, so equality is decided by the command type.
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
				// Creates an empty button descriptor, with a null command type, to be filled by
				// deserialization.
				return new ButtonDescriptor();
			};
		}

		/// <inheritdoc/>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return delegate (IReader reader)
			{
				// Reader-based creation is not supported and yields null.
				return null;
			};
		}

		/// <inheritdoc/>
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(ButtonDescriptor) };
		}

		/// <inheritdoc/>
		public override object Clone()
		{
			return new ButtonDescriptor(this);
		}
		#endregion
	}
}
