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

using GalriVo.Base.Parameters.ParameterTypes;

namespace GalriVo.Base.Data
{
    /// <summary>
    /// Represents the RequestData class.
    /// </summary>
	[DataContract]
    [KnownType("GetKnownType")]
	public sealed class RequestData : ObjectInEditable, IRequestData
	{
        /// <summary>
        /// Represents the TypeIdentifier constant.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid(
            "39D4C6DF-ADB8-4167-A558-04DEFF9AC819"
        );

        /// <summary>
        /// Determines the title of a request.
        /// </summary>
        private string title;

        /// <summary>
        /// Gets or sets the title of the request data.
        /// </summary>
        [StringParameterType(
            Name = "RequestData_Title",
            ResourceType = typeof(Resources),
            Prompt = "RequestData_Title_Prompt"
        )]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(default(string))]
        public string Title
        {
            get => title;
            // Each property change goes through SetValue before the field is written.
            set => SetValue(title, value, (v) =>
            {
                title = v;
                OnPropertyChanged(nameof(Title));
            });
        }

        /// <summary>
        /// Determines the description of a request.
        /// </summary>
        private string description;

        /// <summary>
        /// Gets or sets the description of the request data.
        /// </summary>
        [StringParameterType(
            Name = "RequestData_Description",
            ResourceType = typeof(Resources),
            Prompt = "RequestData_Description_Prompt"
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
        /// Determines the attachments of a request.
        /// </summary>
        private string attachments;

        /// <summary>
        /// Gets or sets the attachments of the request data.
        /// </summary>
        [PathsParameterType(
            Name = "RequestData_Attachments",
            ResourceType = typeof(Resources),
            PathType = PathType.File,
            Prompt = "RequestData_Attachments_Prompt"
        )]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(default(string))]
        public string Attachments
        {
            get => attachments;
            // The attachments are held as one string, and every comparison and copy treats that
            // string as a single value.
            set => SetValue(attachments, value, (v) =>
            {
                attachments = v;
                OnPropertyChanged(nameof(Attachments));
            });
        }

        /// <summary>
        /// Determines the email of a request.
        /// </summary>
        private string email;

        /// <summary>
        /// Gets or sets the email of the request data.
        /// </summary>
        [EmailParameterType(
            Name = "RequestData_Email",
            ResourceType = typeof(Resources),
            Prompt = "RequestData_Email_Prompt"
        )]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(default(string))]
        public string Email
        {
            get => email;
            set => SetValue(email, value, (v) =>
            {
                email = v;
                OnPropertyChanged(nameof(Email));
            });
        }

        /// <summary>
        /// Constructs a RequestData object.
        /// </summary>
		public RequestData()
			: base()
		{
            // All four fields start as null, so ToString returns null for a new request.
            title = null;
            description = null;
            attachments = null;
            email = null;
		}

        /// <summary>
        /// Constructs a RequestData object.
        /// </summary>
        /// <param name="inEditable">The parent editable object.</param>
		public RequestData(IEditable inEditable)
			: base(inEditable)
		{
            title = null;
            description = null;
            attachments = null;
            email = null;
		}

        /// <summary>
        /// Constructs a RequestData object.
        /// </summary>
        /// <param name="inRequestData">The <see cref="RequestData"/> object used to initialize this new instance.</param>
        public RequestData(RequestData inRequestData)
            : base(inRequestData)
		{
			// The fields are copied directly, with no notifications raised.
			title = inRequestData.title;
			description = inRequestData.description;
			attachments = inRequestData.attachments;
			email = inRequestData.email;
		}

        /// <summary>
        /// Retrieves a string that represents the current RequestData object.
        /// </summary>
        /// <returns>A string that represents RequestData.</returns>
		public override string ToString()
		{
			// This returns the description, which may be null.
			return description;
		}

        /// <summary>
        /// Determines wether the specified object is equal to the current RequestData object.
        /// </summary>
        /// <param name="obj">The specified object to compare.</param>
        /// <returns>true if the specified object is a RequestData object and the two RequestData objects are equal; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			return Equals(obj as RequestData);
		}

        /// <summary>
        /// Retrieves the hash code of the current RequestData object.
        /// </summary>
        /// <returns>The hash code for this RequestData.</returns>
		public override int GetHashCode()
		{
			// Identity hashing is used here, while Equals compares values.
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
        /// Indicates whether the current RequestData object is equal to another RequestData object of the same type.
        /// </summary>
        /// <param name="other">The RequestData object to compare with this instance.</param>
        /// <returns>true if the current object is equal to the other parameter; otherwise, false.</returns>
        public bool Equals(RequestData other)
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

			// The attachments are compared as a whole string using the current culture, so the
			// same paths in a different order count as different.
			if (!string.Equals(
				attachments,
				other.attachments,
				StringComparison.CurrentCulture
			))
				return false;

			if (!string.Equals(
				email,
				other.email,
				StringComparison.CurrentCulture
			))
				return false;

            // The base comparison runs only after every field has matched.
            return base.Equals(other);
		}

        /// <summary>
        /// Equalize this IEqualisable object to another IEqualisable.
        /// </summary>
		public override bool Equalise(object inOther)
		{
			var other = inOther as RequestData;
			// A mismatched or null argument returns false and changes nothing.
			if (other == null)
				return false;

			bool changed = false;

			if (!string.Equals(
				title,
				other.title,
				StringComparison.CurrentCulture
			))
			{
				// The setters are used so that each update passes through SetValue and raises a
				// notification.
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

			if (!string.Equals(
				attachments,
				other.attachments,
				StringComparison.CurrentCulture
			))
			{
				Attachments = other.attachments;
				changed = true;
			}

			if (!string.Equals(
				email,
				other.email,
				StringComparison.CurrentCulture
			))
			{
				Email = other.email;
				changed = true;
			}

            // This reports whether any field was copied.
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
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() => () => new RequestData();

		/// <summary>
		/// Gets the list of known types.
		/// </summary>
		/// <returns>The known types.</returns>
		public override Type[] GetKnownTypes()
		{
			return new Type[]
			{
				typeof(RequestData),
			};
		}

        /// <summary>
        /// Clones the current <see cref="RequestData" />.
        /// </summary>
        /// <returns>The cloned <see cref="RequestData" />.</returns>
        public override object Clone() => new RequestData(this);
    }
}
