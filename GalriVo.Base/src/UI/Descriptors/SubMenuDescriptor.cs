/*
 * Wraps one MenuDescriptor so that a menu can appear as an entry inside another menu's item list.
 * The wrapped menu starts out null, and the copy constructor behind Clone shares the same menu
 * object. Equality defers to MenuDescriptor.Equals once both sides are known to hold a menu.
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

namespace GalriVo.Base.UI.Descriptors
{
	/// <summary>
	/// Describes a <see cref="IMenu"/> to create.
	/// </summary>
	[DataContract]
	[KnownType(nameof(GetKnownType))]
	public class SubMenuDescriptor : ItemDescriptor, IEquatable<SubMenuDescriptor>
	{
		// Fields
		#region Fields

		static readonly Guid TypeIdentifier = new Guid("E64CCBB6-11B8-4836-B876-ED54E8FBDA1C");

		[DataMember]
		public MenuDescriptor SubMenu { get; set; }

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SubMenuDescriptor"/> class.
		/// </summary>
		public SubMenuDescriptor()
		{
			SubMenu = null;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SubMenuDescriptor"/> class.
		/// </summary>
		/// <param name="inSubMenuDescriptor">The SubMenuDescriptor instance to copy.</param>
		public SubMenuDescriptor(SubMenuDescriptor inSubMenuDescriptor)
			: base(inSubMenuDescriptor)
		{
			// The reference is copied, not the menu, so a clone and its source point at one
			// MenuDescriptor, and changes to its name or items show through both.
			SubMenu = inSubMenuDescriptor.SubMenu;
		}
		#endregion

		#region Methods

		/// <inheritdoc/>
		public override bool Equals(object obj)
		{
			SubMenuDescriptor objAsSubMenuDescriptor = obj as SubMenuDescriptor;
			if (objAsSubMenuDescriptor == null)
			{
				return false;
			}
			return Equals(objAsSubMenuDescriptor);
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
		public bool Equals(SubMenuDescriptor other)
		{
			if (other == null)
			{
				return false;
			}

			// SubMenu
			if (SubMenu != null || other.SubMenu != null)
			{
				// Reached when at least one side has a menu; if only one does, for example this
				// one null and the other set, they differ.
				if (SubMenu == null || other.SubMenu == null)
				{
					return false;
				}

				// Both menus exist here, so the comparison goes by name and items rather than by
				// reference; two nulls skip this block entirely and count as equal.
				if (!SubMenu.Equals(other.SubMenu))
				{
					return false;
				}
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
				return new SubMenuDescriptor();
			};
		}

		/// <inheritdoc/>
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(SubMenuDescriptor) };
		}

		/// <inheritdoc/>
		public override object Clone()
		{
			return new SubMenuDescriptor(this);
		}
		#endregion
	}
}
