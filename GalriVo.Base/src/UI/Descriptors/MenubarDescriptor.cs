/*
 * Describes a menubar as a name and an ordered list of MenuDescriptor instances, each carrying its
 * own items. The parameterless constructor sets the name to "toolbar" and creates an empty list,
 * and the copy constructor backs Clone. Equality compares the name ordinally, then the menu lists,
 * then the base descriptor, which only rejects null.
 */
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
	/// Describes a <see cref="IMenubar"/> to create.
	/// </summary>
	[DataContract]
	[KnownType(nameof(GetKnownType))]
	public class MenubarDescriptor : ItemDescriptor, IEquatable<MenubarDescriptor>
	{
		// Fields
		#region Fields

		static readonly Guid TypeIdentifier = new Guid("15EB8E41-145F-40E0-A639-6E45A3AA48D4");

		/// <summary>
		/// Plain auto-property compared ordinally in Equals, so names that differ only in case make
		/// two menubars unequal.
		/// </summary>
		[DataMember]
		public string Name { get; set; }

		[DataMember]
		[XmlArrayItem("MenuDescriptor", Type = typeof(MenuDescriptor))]
		public List<MenuDescriptor> Menus { get; set; }
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="MenubarDescriptor"/> class.
		/// </summary>
		public MenubarDescriptor()
		{
			Name = "toolbar";
			// 20 is only the initial capacity of the list, not a limit on the number of menus.
			Menus = new List<MenuDescriptor>(20);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MenubarDescriptor"/> class.
		/// </summary>
		/// <param name="inMenubarDescriptor">The MenubarDescriptor instance to copy.</param>
		public MenubarDescriptor(MenubarDescriptor inMenubarDescriptor)
			: base(inMenubarDescriptor)
		{
			Name = inMenubarDescriptor.Name;
			// Menus can be null, for instance after data contract deserialization, which skips
			// constructors, of input without a Menus member; the copy then gets an empty list
			// instead. Otherwise the new list shares the same MenuDescriptor objects with the
			// source.
			Menus = inMenubarDescriptor.Menus != null ? new List<MenuDescriptor>(inMenubarDescriptor.Menus) : new List<MenuDescriptor>(20);
		}
		#endregion

		#region Methods

		/// <inheritdoc/>
		public override bool Equals(object obj)
		{
			MenubarDescriptor objAsMenubarDescriptor = obj as MenubarDescriptor;
			if (objAsMenubarDescriptor == null)
			{
				return false;
			}
			return Equals(objAsMenubarDescriptor);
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
		public bool Equals(MenubarDescriptor other)
		{
			if (other == null)
			{
				return false;
			}

			// Name
			if (!string.Equals(Name, other.Name, StringComparison.Ordinal))
			{
				return false;
			}

			// Menus
			if (!Menus.ListEquals(other.Menus))
			{
				return false;
			}

			// ItemDescriptor.Equals returns true for any non-null argument, so this call adds no
			// further condition here.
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
				return new MenubarDescriptor();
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
			return new Type[] { typeof(MenubarDescriptor) };
		}

		/// <inheritdoc/>
		public override object Clone()
		{
			return new MenubarDescriptor(this);
		}
		#endregion
	}
}
