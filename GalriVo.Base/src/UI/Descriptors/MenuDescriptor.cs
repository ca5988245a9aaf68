/*
 * Describes one menu for serialization as a localisable name plus an ordered list of item
 * descriptors, which may be menu items, separators or submenus that themselves hold further
 * MenuDescriptor instances. Name reads and writes the raw value of the LocalisableString, while
 * LocalizedName asks it for the localised text. Equality checks the raw name, then the item lists,
 * then the base descriptor, and Clone goes through the copy constructor.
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
using System.Xml.Serialization;
using GalriVo.Base.Extensions;
using GalriVo.Base.Properties;

namespace GalriVo.Base.UI.Descriptors
{
	/// <summary>
	/// Describes a <see cref="IMenu"/> to create.
	/// </summary>
	[DataContract]
	[KnownType(nameof(GetKnownType))]
	public class MenuDescriptor : ItemDescriptor, IEquatable<MenuDescriptor>
	{
		// Fields
		#region Fields

		static readonly Guid TypeIdentifier = new Guid("78061041-F755-41A5-BFC2-BCB8FE5063C1");
		/// <summary>
		/// Backing store for Name and LocalizedName; both properties dereference it, so every path
		/// that creates an instance must set it first.
		/// </summary>
		private LocalisableString name;

		[DataMember]
		public string Name
		{
			get { return name.Value; }
			// Writes through to the localisable string, which is created in every constructor and
			// before deserialization, and therefore never null.
			set { name.Value = value; }
		}

		public string LocalizedName
		{
			get { return name.GetLocalizableValue(); }
		}

		[DataMember]
		[XmlArrayItem("MenuItem", Type = typeof(MenuItemDescriptor))]
		[XmlArrayItem("Separator", Type = typeof(SeparatorDescriptor))]
		[XmlArrayItem("SubMenu", Type = typeof(SubMenuDescriptor))]
		public List<ItemDescriptor> Items { get; set; }
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="MenuDescriptor" /> class.
		/// </summary>
		public MenuDescriptor()
		{
			// The name starts keyed to the MenubarMenuNewMenuMenuItem entry of Resources.
			name = new LocalisableString(nameof(Resources.MenubarMenuNewMenuMenuItem))
			{
				ResourceType = typeof(Resources)
			};

			Items = new List<ItemDescriptor>(20);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MenuDescriptor"/> class.
		/// </summary>
		/// <param name="inMenuDescriptor">The MenuDescriptor instance to copy.</param>
		public MenuDescriptor(MenuDescriptor inMenuDescriptor)
			: base(inMenuDescriptor)
		{
			name = new LocalisableString(inMenuDescriptor.name);
			// The copy gets its own list holding the same item objects, so adding or removing
			// items on one menu leaves the other alone, while an edit to a shared item shows in
			// both; a null source list becomes an empty one.
			Items = inMenuDescriptor.Items != null ? new List<ItemDescriptor>(inMenuDescriptor.Items) : new List<ItemDescriptor>(20);
		}

		/// <summary>
		/// Data contract deserialization does not run constructors, so without this callback name
		/// would be null when the Name member is written, and its setter would throw.
		/// </summary>
		[OnDeserializing]
		private void InitializeNameOnDeserializing(StreamingContext context)
		{
			name = new LocalisableString(nameof(Resources.MenubarMenuNewMenuMenuItem))
			{
				ResourceType = typeof(Resources)
			};
		}
		#endregion

		#region Methods

		/// <inheritdoc/>
		public override bool Equals(object obj)
		{
			MenuDescriptor objAsMenuDescriptor = obj as MenuDescriptor;
			if (objAsMenuDescriptor == null)
			{
				return false;
			}
			return Equals(objAsMenuDescriptor);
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
		public bool Equals(MenuDescriptor other)
		{
			// Names are compared ordinally, so "File" and "file" make two menus unequal; the item
			// lists are then compared with ListEquals, and the base check only rejects null.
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
			if (!Items.ListEquals(other.Items))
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
				return new MenuDescriptor();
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
			return new Type[] { typeof(MenuDescriptor) };
		}

		/// <inheritdoc/>
		public override object Clone()
		{
			return new MenuDescriptor(this);
		}
		#endregion
	}
}
