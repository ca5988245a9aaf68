using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using GalriVo.Base.Attributes;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UndoRedo;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.Actions;
using GalriVo.Base.Editables;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.Properties;
using System.ComponentModel.DataAnnotations;
using GalriVo.Base.Parameters;

namespace GalriVo.Base.Data
{
    /// <summary>
    /// Represents the RoleData class.
    /// </summary>
	[DataContract]
    [KnownType("GetKnownType")]
	public sealed class RoleData : ObjectInEditable, IRoleData
	{
        /// <summary>
        /// Represents the TypeIdentifier constant.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid(
            "791C5036-32CE-4C61-B6F4-6D6FF73F9B5B"
        );

        /// <summary>
        /// Determines the name of a role.
        /// </summary>
		private string name;

        /// <summary>
        /// Gets or sets the name of the role data.
        /// </summary>
        [StringParameterType(
            Name = "RoleData_Name",
            ResourceType = typeof(Resources)
        )]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(default(string))]
        public string Name
        {
            get => name;
            // The name is applied through SetValue, which receives the old value, the new value
            // and an apply delegate.
            set => SetValue(name, value, (v) =>
            {
                name = v;
                OnPropertyChanged(nameof(Name));
            });
        }

        /// <summary>
        /// Constructs a RoleData object.
        /// </summary>
		public RoleData()
			: base()
		{
            // A new role has no name, so ToString returns null until a name is set.
            name = null;
		}

        /// <summary>
        /// Constructs a RoleData object.
        /// </summary>
        /// <param name="inEditable">The parent editable object.</param>
		public RoleData(IEditable inEditable)
			: base(inEditable)
		{
            name = null;
		}

        /// <summary>
        /// Constructs a RoleData object.
        /// </summary>
        /// <param name="inRoleData">The <see cref="RoleData"/> object used to initialize this new instance.</param>
        public RoleData(RoleData inRoleData)
            : base(inRoleData)
		{
			// The field is copied directly, so copying raises no change notifications.
			name = inRoleData.name;
		}

        /// <summary>
        /// Retrieves a string that represents the current RoleData object.
        /// </summary>
        /// <returns>A string that represents RoleData.</returns>
		public override string ToString()
		{
			// This can return null when no name has been assigned.
			return name;
		}

        /// <summary>
        /// Determines wether the specified object is equal to the current RoleData object.
        /// </summary>
        /// <param name="obj">The specified object to compare.</param>
        /// <returns>true if the specified object is a RoleData object and the two RoleData objects are equal; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			return Equals(obj as RoleData);
		}

        /// <summary>
        /// Retrieves the hash code of the current RoleData object.
        /// </summary>
        /// <returns>The hash code for this RoleData.</returns>
		public override int GetHashCode()
		{
			// Identity hashing is used even though Equals compares by name, so equal roles are not
			// guaranteed to hash alike.
			return RuntimeHelpers.GetHashCode(this);
		}

        /// <summary>
        /// IEnumerable for known serializable objects.
        /// </summary>
        /// <returns>The enumeration of serializable object types.</returns>
        /// <remarks> Needed for static serialization and my need to be updated with customized object versions.</remarks>
        [Preserve]
        private static IEnumerable<Type> GetKnownType() => ApplicationContext.Current.KnownObjectFactory.GetAll();

        /// <summary>
        /// Indicates whether the current RoleData object is equal to another RoleData object of the same type.
        /// </summary>
        /// <param name="other">The RoleData object to compare with this instance.</param>
        /// <returns>true if the current object is equal to the other parameter; otherwise, false.</returns>
        public bool Equals(RoleData other)
		{
			if (other == null)
				return false;

			// The name comparison depends on the current culture.
			if (!string.Equals(
				name,
				other.name,
				StringComparison.CurrentCulture
			))
				return false;

            // The base comparison only runs once the names match.
            return base.Equals(other);
		}

        /// <summary>
        /// Equalize this IEqualisable object to another IEqualisable.
        /// </summary>
		public override bool Equalise(object inOther)
		{
			var other = inOther as RoleData;
			// A null argument or a non-role argument leaves the object untouched and returns
			// false.
			if (other == null)
				return false;

			bool changed = false;

			if (!string.Equals(
				name,
				other.name,
				StringComparison.CurrentCulture
			))
			{
				// The setter is used so the update passes through SetValue and raises a change
				// notification.
				Name = other.name;
				changed = true;
			}

            // This reports whether the name was changed.
            return changed;
		}

        /// <summary>
        /// Gets the type identifier.
        /// </summary>
        /// <returns>The type identifier.</returns>
        public override Guid GetTypeIdentifier() => TypeIdentifier;

		/// <summary>
		/// Gets the <see cref="InstanciateKnownObjectDelegate"/> used to instanciate this type.
		/// </summary>
		/// <returns>The <see cref="InstanciateKnownObjectDelegate"/> used to instanciate this type.</returns>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() => () => new RoleData();

		/// <summary>
		/// Gets the list of known types.
		/// </summary>
		/// <returns>The known types.</returns>
		public override Type[] GetKnownTypes()
		{
			return new Type[]
			{
				typeof(RoleData),
			};
		}

        /// <summary>
        /// Clones the current <see cref="RoleData" />.
        /// </summary>
        /// <returns>The cloned <see cref="RoleData" />.</returns>
        public override object Clone() => new RoleData(this);
    }
}
