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

using GalriVo.Core.Data;

namespace GalriVo.Base.Data
{
    /// <summary>
    /// Represents the NotificationData class.
    /// </summary>
	[DataContract]
    [KnownType("GetKnownType")]
	public sealed class NotificationData : ObjectInEditable, INotificationData
	{
        /// <summary>
        /// Represents the TypeIdentifier constant.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid(
            "EFED4CB7-FA07-4147-A7C0-606C8E6ADCB3"
        );

        /// <summary>
        /// Determines the title of a notification.
        /// </summary>
        private string title;

        /// <summary>
        /// Gets or sets the title of the notification data.
        /// </summary>
        [StringParameterType(
            Name = "NotificationData_Title",
            ResourceType = typeof(Resources)
        )]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(default(string))]
        public string Title
        {
            get => title;
            set => SetValue(title, value, (v) =>
            {
                title = v;
                OnPropertyChanged(nameof(Title));
            });
        }

        /// <summary>
        /// Determines the description of a notification.
        /// </summary>
        private string description;

        /// <summary>
        /// Gets or sets the description of the notification data.
        /// </summary>
        [StringParameterType(
            Name = "NotificationData_Description",
            ResourceType = typeof(Resources)
        )]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(default(string))]
        public string Description
        {
            get => description;
            set => SetValue(description, value, (v) =>
            {
                description = v;
                OnPropertyChanged(nameof(Description));
            });
        }

        /// <summary>
        /// Determines the date of a notification.
        /// </summary>
        private DateTime date;

        /// <summary>
        /// Gets or sets the date of the notification data.
        /// </summary>
        [DateTimeParameterType(
            Name = "NotificationData_Date",
            ResourceType = typeof(Resources)
        )]
        [DataMember]
        public DateTime Date
        {
            get => date;
            // Date goes through SetDateTime rather than SetValue, so DateTime values follow their
            // own change path in the base class.
            set => SetDateTime(date, value, (v) =>
            {
                date = v;
                OnPropertyChanged(nameof(Date));
            });
        }

        /// <summary>
        /// Determines the level of a notification.
        /// </summary>
		private NotificationLevel level;

        /// <summary>
        /// Gets or sets the level of the notification data.
        /// </summary>
        [EnumParameterType(
            Name = "NotificationData_Level",
            ResourceType = typeof(Resources),
            EnumType = typeof(NotificationLevel)
        )]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(NotificationLevel.Information)]
        public NotificationLevel Level
        {
            get => level;
            set => SetValue(level, value, (v) =>
            {
                level = v;
                OnPropertyChanged(nameof(Level));
            });
        }

        /// <summary>
        /// Determines the retention of a notification.
        /// </summary>
		private NotificationRetention retention;
        
        /// <summary>
        /// Gets or sets the retention of the notification data.
        /// </summary>
        [EnumParameterType(
            Name = "NotificationData_Retention",
            ResourceType = typeof(Resources),
            EnumType = typeof(NotificationRetention)
        )]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(NotificationRetention.None)]
        public NotificationRetention Retention
        {
            get => retention;
            set => SetValue(retention, value, (v) =>
            {
                retention = v;
                OnPropertyChanged(nameof(Retention));
            });
        }

        /// <summary>
        /// Determines the identifier of a notification.
        /// </summary>
        private Guid identifier;

        /// <summary>
        /// Gets or sets the identifier of the notification data.
        /// </summary>
        [GuidParameterType(
            Name = "NotificationData_Identifier",
            ResourceType = typeof(Resources)
        )]
        [DataMember]
        public Guid Identifier
        {
            get => identifier;
            set => SetValue(identifier, value, (v) =>
            {
                identifier = v;
                OnPropertyChanged(nameof(Identifier));
            });
        }

        /// <summary>
        /// Constructs a NotificationData object.
        /// </summary>
		public NotificationData()
			: base()
		{
            title = null;
            description = null;
            // The creation time is taken in UTC at construction, so two instances built a moment
            // apart already carry different dates.
            date = DateTime.UtcNow;
            level = NotificationLevel.Information;
            retention = NotificationRetention.None;
            // An empty Guid is the default identifier whenever none is given.
            identifier = Guid.Empty;
		}

        /// <summary>
        /// Constructs a NotificationData object.
        /// </summary>
        /// <param name="inTitle">The notification's title.</param>
        /// <param name="inDescription">The notification's description.</param>
        /// <param name="inLevel">The notification's level.</param>
        public NotificationData(string inTitle, string inDescription, NotificationLevel inLevel)
        {
            // The value constructors do not chain to a base constructor with an editable, and they
            // write fields directly.
            title = inTitle;
            description = inDescription;
            date = DateTime.UtcNow;
            level = inLevel;
            retention = NotificationRetention.None;
            identifier = Guid.Empty;
        }

        /// <summary>
        /// Constructs a NotificationData object.
        /// </summary>
        /// <param name="inTitle">The notification's title.</param>
        /// <param name="inDescription">The notification's description.</param>
        /// <param name="inLevel">The notification's level.</param>
        /// <param name="inIdentifier">The notification's identifier.</param>
        public NotificationData(string inTitle, string inDescription, NotificationLevel inLevel, Guid inIdentifier)
        {
            title = inTitle;
            description = inDescription;
            date = DateTime.UtcNow;
            level = inLevel;
            retention = NotificationRetention.None;
            identifier = inIdentifier;
        }

        /// <summary>
        /// Constructs a NotificationData object.
        /// </summary>
        /// <param name="inTitle">The notification's title.</param>
        /// <param name="inDescription">The notification's description.</param>
        /// <param name="inLevel">The notification's level.</param>
        /// <param name="inRetention">The notification's retention.</param>
        public NotificationData(string inTitle, string inDescription, NotificationLevel inLevel, NotificationRetention inRetention)
        {
            title = inTitle;
            description = inDescription;
            date = DateTime.UtcNow;
            level = inLevel;
            retention = inRetention;
            identifier = Guid.Empty;
        }

        /// <summary>
        /// Constructs a NotificationData object.
        /// </summary>
        /// <param name="inEditable">The parent editable object.</param>
		public NotificationData(IEditable inEditable)
			: base(inEditable)
		{
            title = null;
            description = null;
            date = DateTime.UtcNow;
            level = NotificationLevel.Information;
            retention = NotificationRetention.None;
            identifier = Guid.Empty;
		}

        /// <summary>
        /// Constructs a NotificationData object.
        /// </summary>
        /// <param name="inNotificationData">The <see cref="INotificationData"/> object used to initialize this new instance.</param>
        public NotificationData(INotificationData inNotificationData)
        {
            // This copy does not chain to the base copy constructor, so state held in the base
            // class is not carried over.
            title = inNotificationData.Title;
            description = inNotificationData.Description;
            date = inNotificationData.Date;
            level = inNotificationData.Level;
            retention = inNotificationData.Retention;
            identifier = inNotificationData.Identifier;
        }

        /// <summary>
        /// Constructs a NotificationData object.
        /// </summary>
        /// <param name="inNotificationData">The <see cref="NotificationData"/> object used to initialize this new instance.</param>
        public NotificationData(NotificationData inNotificationData)
            : base(inNotificationData)
		{
			// Every field, including the date, is copied, so a clone keeps the original timestamp
			// instead of taking a new one.
			title = inNotificationData.title;
			description = inNotificationData.description;
			date = inNotificationData.date;
			level = inNotificationData.level;
			retention = inNotificationData.retention;
			identifier = inNotificationData.identifier;
		}

        /// <summary>
        /// Retrieves a string that represents the current NotificationData object.
        /// </summary>
        /// <returns>A string that represents NotificationData.</returns>
		public override string ToString()
		{
			// This returns the description and can be null.
			return description;
		}

        /// <summary>
        /// Determines wether the specified object is equal to the current NotificationData object.
        /// </summary>
        /// <param name="obj">The specified object to compare.</param>
        /// <returns>true if the specified object is a NotificationData object and the two NotificationData objects are equal; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			return Equals(obj as NotificationData);
		}

        /// <summary>
        /// Retrieves the hash code of the current NotificationData object.
        /// </summary>
        /// <returns>The hash code for this NotificationData.</returns>
		public override int GetHashCode()
		{
			// The hash uses object identity, while Equals compares values.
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
        /// Indicates whether the current NotificationData object is equal to another NotificationData object of the same type.
        /// </summary>
        /// <param name="other">The NotificationData object to compare with this instance.</param>
        /// <returns>true if the current object is equal to the other parameter; otherwise, false.</returns>
        public bool Equals(NotificationData other)
		{
			if (other == null)
				return false;

			if (!string.Equals(
				title,
				other.title,
				StringComparison.CurrentCulture
			))
				return false;

			if (!string.Equals(
				description,
				other.description,
				StringComparison.CurrentCulture
			))
				return false;

			// Dates within a tolerance of 1 count as equal; for example, two timestamps 0.4 apart
			// match, which keeps small drift from counting as a difference.
			if (!date.EqualsWithTol(other.date, 1d))
				return false;

			if (level != other.level)
				return false;

			if (retention != other.retention)
				return false;

			if (identifier != other.identifier)
				return false;

			// Unlike the other records, this returns true without calling base.Equals, so
			// base-class state is not part of notification equality.
			return true;
		}

        /// <summary>
        /// Equalize this IEqualisable object to another IEqualisable.
        /// </summary>
		public override bool Equalise(object inOther)
		{
			var other = inOther as NotificationData;
			if (other == null)
				return false;

			bool changed = false;

			if (!string.Equals(
				title,
				other.title,
				StringComparison.CurrentCulture
			))
			{
				Title = other.title;
				changed = true;
			}

			if (!string.Equals(
				description,
				other.description,
				StringComparison.CurrentCulture
			))
			{
				Description = other.description;
				changed = true;
			}

			// The same tolerance is used here, so a date that differs by less than it is left
			// unchanged and not reported as a change.
			if (!date.EqualsWithTol(other.date, 1d))
			{
				// The date is applied through its setter, so it goes through SetDateTime.
				Date = other.date;
				changed = true;
			}

			if (level != other.level)
			{
				Level = other.level;
				changed = true;
			}

			if (retention != other.retention)
			{
				Retention = other.retention;
				changed = true;
			}

			if (identifier != other.identifier)
			{
				Identifier = other.identifier;
				changed = true;
			}

			// This is true when at least one field was copied from the source.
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
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() => () => new NotificationData();

		/// <summary>
		/// Gets the list of known types.
		/// </summary>
		/// <returns>The known types.</returns>
		public override Type[] GetKnownTypes()
		{
			// The enums are listed so that the level and retention members can be serialised.
			return new Type[]
			{
				typeof(NotificationData),
				typeof(NotificationLevel),
				typeof(NotificationRetention),
			};
		}

        /// <summary>
        /// Clones the current <see cref="NotificationData" />.
        /// </summary>
        /// <returns>The cloned <see cref="NotificationData" />.</returns>
        public override object Clone() => new NotificationData(this);
    }
}
