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
using System.Collections;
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
    /// Represents the MemberProfileData class.
    /// </summary>
	[DataContract]
    [KnownType("GetKnownType")]
	public sealed class MemberProfileData : ObjectInEditable, IMemberProfileData
	{
        /// <summary>
        /// Represents the TypeIdentifier constant.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid(
            "CD1AC71C-4B55-493E-A10C-DF580ED77546"
        );

        /// <summary>
        /// Determines the level member.
        /// </summary>
		private MemberLevel level;

        /// <summary>
        /// Gets or sets the level of the profile data.
        /// </summary>
        [EnumParameterType(
            Name = "MemberProfileData_Level",
            ResourceType = typeof(Resources),
            EnumType = typeof(MemberLevel),
            SkippedValues = new int[] { }
        )]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(MemberLevel.Free)]
        public MemberLevel Level
        {
            get => level;
            // SetValue receives the old value, the new value and an apply delegate, so every
            // property change goes through the base class before the field is written.
            set => SetValue(level, value, (v) =>
            {
                // The field is only written inside the delegate, which leaves SetValue to decide
                // whether and when the change is applied.
                level = v;
                OnPropertyChanged(nameof(Level));
            });
        }

        /// <summary>
        /// Determines the mobile pin of a member.
        /// </summary>
        private string mobilePin;

        /// <summary>
        /// Gets or sets the mobile pin of the profile data.
        /// </summary>
        [MobilePinParameterType(
            Name = "MemberProfileData_MobilePin",
            ResourceType = typeof(Resources)
        )]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(default(string))]
        public string MobilePin
        {
            get => mobilePin;
            set => SetValue(mobilePin, value, (v) =>
            {
                mobilePin = v;
                OnPropertyChanged(nameof(MobilePin));
            });
        }

        /// <summary>
        /// Determines the comment of a member.
        /// </summary>
        private string comment;

        /// <summary>
        /// Gets or sets the comment of the profile data.
        /// </summary>
        [StringParameterType(
            Name = "MemberProfileData_Comment",
            ResourceType = typeof(Resources),
            MultiLines = true
        )]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(default(string))]
        public string Comment
        {
            get => comment;
            set => SetValue(comment, value, (v) =>
            {
                comment = v;
                OnPropertyChanged(nameof(Comment));
            });
        }

        /// <summary>
        /// Determines the avatar.
        /// </summary>
        private MemberAvatar avatar;

        /// <summary>
        /// Gets or sets the avatar.
        /// </summary>
        [EnumParameterType(
            Name = "MemberProfileData_MemberAvatar",
            ResourceType = typeof(Resources),
            EnumType = typeof(MemberAvatar)
        )]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(MemberAvatar.DefaultMale)]
        public MemberAvatar Avatar
        {
            get => avatar;
            set => SetValue(avatar, value, (v) =>
            {
                avatar = v;
                OnPropertyChanged(nameof(Avatar));
            });
        }

        /// <summary>
        /// Determines the custom avatar.
        /// </summary>
        private byte[] customAvatar;

        /// <summary>
        /// Gets or sets the custom avatar.
        /// </summary>
        [DataMember]
        public byte[] CustomAvatar
        {
            get => customAvatar;
            set => SetValue(customAvatar, value, (v) =>
            {
                customAvatar = v;
                OnPropertyChanged(nameof(CustomAvatar));
            });
        }

        /// <summary>
        /// Constructs a MemberProfileData object.
        /// </summary>
		public MemberProfileData()
			: base()
		{
			// Init assigns Level through its setter but writes the other fields directly, so only
			// the level change goes through SetValue and raises a notification during
			// construction.
			Init();
		}

        /// <summary>
        /// Constructs a MemberProfileData object.
        /// </summary>
        /// <param name="inEditable">The parent editable object.</param>
		public MemberProfileData(IEditable inEditable)
			: base(inEditable)
		{
			Init();
		}

        /// <summary>
        /// Constructs a MemberProfileData object.
        /// </summary>
        /// <param name="inMemberProfileData">The <see cref="IMemberProfileData"/> object used to initialize this new instance.</param>
        public MemberProfileData(IMemberProfileData inMemberProfileData)
        {
            // This copy constructor does not chain to a base copy constructor, so any state held
            // by ObjectInEditable starts from its defaults rather than from the source.
            level = inMemberProfileData.Level;
            mobilePin = inMemberProfileData.MobilePin;
            comment = inMemberProfileData.Comment;
            avatar = inMemberProfileData.Avatar;
            // The avatar bytes are cloned so the two instances never share one array; a null
            // source array becomes an empty array, so the copy never holds null here.
            customAvatar = inMemberProfileData.CustomAvatar != null ? (byte[])inMemberProfileData.CustomAvatar.Clone() : new byte[0];
        }

        /// <summary>
        /// Constructs a MemberProfileData object.
        /// </summary>
        /// <param name="inMemberProfileData">The <see cref="MemberProfileData"/> object used to initialize this new instance.</param>
        public MemberProfileData(MemberProfileData inMemberProfileData)
            : base(inMemberProfileData)
		{
			// The fields are assigned directly, so copying raises no property change notifications
			// and makes no SetValue calls.
			level = inMemberProfileData.level;
			mobilePin = inMemberProfileData.mobilePin;
			comment = inMemberProfileData.comment;
			avatar = inMemberProfileData.avatar;
            // A null customAvatar on the source becomes an empty array on the copy, so a clone can
            // compare unequal to its source when the source held null.
            customAvatar = inMemberProfileData.customAvatar != null ? (byte[])inMemberProfileData.customAvatar.Clone() : new byte[0];
		}

        /// <summary>
        /// Initializes the MemberProfileData object.
        /// </summary>
        private void Init()
		{
			// Level is set through the property while the other fields are written directly.
			Level = MemberLevel.Free;
			mobilePin = null;
			comment = string.Empty;
			avatar = MemberAvatar.DefaultMale;
            // The avatar starts as an empty array, not null.
            customAvatar = new byte[0];
        }

        /// <summary>
        /// Retrieves a string that represents the current MemberProfileData object.
        /// </summary>
        /// <returns>A string that represents MemberProfileData.</returns>
		public override string ToString()
		{
			// Only the level is shown, so profiles with the same level print identically.
			return level.ToString();
		}

        /// <summary>
        /// Determines wether the specified object is equal to the current MemberProfileData object.
        /// </summary>
        /// <param name="obj">The specified object to compare.</param>
        /// <returns>true if the specified object is a MemberProfileData object and the two MemberProfileData objects are equal; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			return Equals(obj as MemberProfileData);
		}

        /// <summary>
        /// Retrieves the hash code of the current MemberProfileData object.
        /// </summary>
        /// <returns>The hash code for this MemberProfileData.</returns>
		public override int GetHashCode()
		{
			// The hash uses object identity while Equals compares field values, so two equal
			// profiles usually hash differently; hash-based collections therefore treat them as
			// distinct entries.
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
        /// Indicates whether the current MemberProfileData object is equal to another MemberProfileData object of the same type.
        /// </summary>
        /// <param name="other">The MemberProfileData object to compare with this instance.</param>
        /// <returns>true if the current object is equal to the other parameter; otherwise, false.</returns>
        public bool Equals(MemberProfileData other)
		{
			if (other == null)
				return false;

			if (level != other.level)
				return false;

			// Strings are compared with the current culture, so whether two values count as equal
			// can depend on the culture of the running thread.
			if (!string.Equals(
				mobilePin,
				other.mobilePin,
				StringComparison.CurrentCulture
			))
				return false;

			if (!string.Equals(
				comment,
				other.comment,
				StringComparison.CurrentCulture
			))
				return false;

			if (avatar != other.avatar)
				return false;

            // The structural comparer compares the array contents element by element, so two
            // separate arrays holding the same bytes count as equal.
            var comparer = StructuralComparisons.StructuralEqualityComparer;
            if (!comparer.Equals(customAvatar, other.customAvatar))
                return false;

            // Fields are checked first and the base comparison runs last, after every local field
            // has matched.
            return base.Equals(other);
		}

        /// <summary>
        /// Equalize this IEqualisable object to another IEqualisable.
        /// </summary>
		public override bool Equalise(object inOther)
		{
			// A null argument or a different type is treated as "no change", and the method
			// returns false.
			var other = inOther as MemberProfileData;
			if (other == null)
				return false;

			bool changed = false;

			if (level != other.level)
			{
				// Each field is applied through its public setter, so it goes through SetValue and
				// raises change notifications like a user edit would.
				Level = other.level;
				changed = true;
			}

			if (!string.Equals(
				mobilePin,
				other.mobilePin,
				StringComparison.CurrentCulture
			))
			{
				MobilePin = other.mobilePin;
				changed = true;
			}

			if (!string.Equals(
				comment,
				other.comment,
				StringComparison.CurrentCulture
			))
			{
				Comment = other.comment;
				changed = true;
			}

			if (avatar != other.avatar)
			{
				Avatar = other.avatar;
				changed = true;
			}

            var comparer = StructuralComparisons.StructuralEqualityComparer;
            if (!comparer.Equals(customAvatar, other.customAvatar))
            {
                // The source array is assigned by reference rather than cloned, so after this call
                // both objects share the same byte array.
                CustomAvatar = other.customAvatar;
                changed = true;
            }

            // The result is true when at least one field differed and was copied.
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
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() => () => new MemberProfileData();

		/// <summary>
		/// Gets the list of known types.
		/// </summary>
		/// <returns>The known types.</returns>
		public override Type[] GetKnownTypes()
		{
			// This array lists the enum types alongside the class because the level and avatar
			// values are serialised as members.
			return new Type[]
			{
				typeof(MemberProfileData),
				typeof(MemberAvatar),
				typeof(MemberLevel),
			};
		}

        /// <summary>
        /// Clones the current <see cref="MemberProfileData" />.
        /// </summary>
        /// <returns>The cloned <see cref="MemberProfileData" />.</returns>
        public override object Clone() => new MemberProfileData(this);
    }
}
