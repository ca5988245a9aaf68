using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Collections.Generic;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.Attributes;

namespace GalriVo.Base.UI.Descriptors
{
	/// <summary>
	/// Describes a <see cref="ICommand"/> to create.
	/// </summary>
	[DataContract]
	[KnownType(nameof(GetKnownType))]
	public class MenuItemDescriptor : ItemCommandDescriptor, IEquatable<MenuItemDescriptor>
	{
		// Fields
		#region Fields

		static readonly Guid TypeIdentifier = new Guid("DDE83BF8-202E-4E4B-B5B1-487517D0EB68");
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="MenuItemDescriptor" /> class.
		/// </summary>
		public MenuItemDescriptor()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MenuItemDescriptor" /> class.
		/// </summary>
		/// <param name="inCommandType">Type of the in command.</param>
		public MenuItemDescriptor(Type inCommandType)
			: base(inCommandType)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MenuItemDescriptor"/> class.
		/// </summary>
		/// <param name="inMenuItemDescriptor">The in MenuItemDescriptor.</param>
		public MenuItemDescriptor(MenuItemDescriptor inMenuItemDescriptor)
			: base(inMenuItemDescriptor)
		{
		}
		#endregion

		#region Methods

		/// <inheritdoc/>
		public override bool Equals(object obj)
		{
			MenuItemDescriptor objAsMenuItemDescriptor = obj as MenuItemDescriptor;
			if (objAsMenuItemDescriptor == null)
			{
				return false;
			}
			return Equals(objAsMenuItemDescriptor);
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
		public bool Equals(MenuItemDescriptor other)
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
				return new MenuItemDescriptor();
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
			return new Type[] { typeof(MenuItemDescriptor) };
		}

		/// <inheritdoc/>
		public override object Clone()
		{
			return new MenuItemDescriptor(this);
		}
		#endregion
	}
}
