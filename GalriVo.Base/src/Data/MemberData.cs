/**************************************************************/
/*                                      MemberData.cs         */
/**************************************************************/
/*                    VEN 15/05/2014   -   11H57              */
/**************************************************************/

// Using.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters;
using GalriVo.Base.Parameters.Validation;
using GalriVo.Base.Properties;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.UndoRedo;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;


namespace GalriVo.Base.Data
{
	/// <summary>
	/// Represents a member (user account) of an application.
	/// </summary>
	[DataContract]
	[KnownType("GetKnownType")]
	public sealed class MemberData : ObjectInEditable, IMemberData, IEquatable<MemberData>
	{
		#region Static constants.

		/// <summary>
		/// Anonymous member data.
		/// </summary>
		public static readonly MemberData Anonymous = new MemberData();

		#endregion
		/**************************************************************/


		#region Private consts.

		/// <summary>
		/// Identifier of the type. Must be unique.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("63A74685-FCE6-4341-8DD9-D61E465ABB9B");

		#endregion
		/**************************************************************/

		#region Attributes.

		/// <summary>
		/// Name of the application the member belongs to.
		/// </summary>
		private String applicationName;
		[DataMember(EmitDefaultValue = false)]
		[DefaultValue(null)]
		public String ApplicationName
		{
			get { return this.applicationName; }
			set
			{
				this.SetValue(this.applicationName, value,
							  (v) =>
							  {
								  this.applicationName = v;
								  this.OnPropertyChanged("ApplicationName");
							  },
							  "ApplicationName");
			}
		}

		/// <summary>
		/// User name (login) of the member.
		/// </summary>
		private String userName;
		[StringParameterType(Name = "MemberData_UserName",
							 ResourceType = typeof(Resources)
		)]
		[DataMember(EmitDefaultValue = false)]
		[DefaultValue(null)]
		public String UserName
		{
			get { return this.userName; }
			set
			{
				this.SetValue(this.userName, value,
							  (v) =>
							  {
								  this.userName = v;
								  this.OnPropertyChanged("UserName");
							  },
							  "UserName");
			}
		}

		/// <summary>
		/// Email of the member.
		/// </summary>
		private String email;
		[EmailParameterType(Name = "MemberData_Email",
							ResourceType = typeof(Resources)
		)]
		[DataMember(EmitDefaultValue = false)]
		[DefaultValue(null)]
		public String Email
		{
			get { return this.email; }
			set
			{
				this.SetValue(this.email, value,
							  (v) =>
							  {
								  this.email = v;
								  this.OnPropertyChanged("Email");
							  },
							  "Email");
			}
		}

		/// <summary>
		/// Boolean indicating if the email has been confirmed.
		/// </summary>
		private Boolean emailConfirmed;
		[BooleanParameterType(Name = "MemberData_EmailConfirmed",
							  ResourceType = typeof(Resources)
		)]
		[DataMember(EmitDefaultValue = false)]
		[DefaultValue(false)]
		public Boolean EmailConfirmed
		{
			get { return this.emailConfirmed; }
			set
			{
				this.SetValue(this.emailConfirmed, value,
							  (v) =>
							  {
								  this.emailConfirmed = v;
								  this.OnPropertyChanged("EmailConfirmed");
							  },
							  "EmailConfirmed");
			}
		}

		/// <summary>
		/// Hashed password of the member.
		/// </summary>
		private String cryptedPassword;
		[DataMember(EmitDefaultValue = false)]
		[DefaultValue(null)]
		public String CryptedPassword
		{
			get { return this.cryptedPassword; }
			set
			{
				this.SetValue(this.cryptedPassword, value,
							  (v) =>
							  {
								  this.cryptedPassword = v;
								  this.OnPropertyChanged("CryptedPassword");
							  },
							  "CryptedPassword");
			}
		}

		/// <summary>
		/// Security stamp of the member.
		/// </summary>
		private String securityStamp;
		[DataMember(EmitDefaultValue = false)]
		[DefaultValue(null)]
		public String SecurityStamp
		{
			get { return this.securityStamp; }
			set
			{
				this.SetValue(this.securityStamp, value,
							  (v) =>
							  {
								  this.securityStamp = v;
								  this.OnPropertyChanged("SecurityStamp");
							  },
							  "SecurityStamp");
			}
		}

		/// <summary>
		/// Phone number of the member.
		/// </summary>
		private String phoneNumber;
		[MobilePinParameterType(Name = "MemberData_PhoneNumber",
								ResourceType = typeof(Resources)
		)]
		[DataMember(EmitDefaultValue = false)]
		[DefaultValue(null)]
		public String PhoneNumber
		{
			get { return this.phoneNumber; }
			set
			{
				this.SetValue(this.phoneNumber, value,
							  (v) =>
							  {
								  this.phoneNumber = v;
								  this.OnPropertyChanged("PhoneNumber");
							  },
							  "PhoneNumber");
			}
		}

		/// <summary>
		/// Boolean indicating if the phone number has been confirmed.
		/// </summary>
		private Boolean phoneNumberConfirmed;
		[BooleanParameterType(Name = "MemberData_PhoneNumberConfirmed",
							  ResourceType = typeof(Resources)
		)]
		[DataMember(EmitDefaultValue = false)]
		[DefaultValue(false)]
		public Boolean PhoneNumberConfirmed
		{
			get { return this.phoneNumberConfirmed; }
			set
			{
				this.SetValue(this.phoneNumberConfirmed, value,
							  (v) =>
							  {
								  this.phoneNumberConfirmed = v;
								  this.OnPropertyChanged("PhoneNumberConfirmed");
							  },
							  "PhoneNumberConfirmed");
			}
		}

		/// <summary>
		/// Boolean indicating the two factor authentication is enabled or not. An extra rotation code is required to access the applications from different location.
		/// </summary>
		private Boolean twoFactorEnabled;
		[BooleanParameterType(Name = "MemberData_TwoFactorEnabled",
							  ResourceType = typeof(Resources)
		)]
		[DataMember(EmitDefaultValue = false)]
		[DefaultValue(false)]
		public Boolean TwoFactorEnabled
		{
			get { return this.twoFactorEnabled; }
			set
			{
				this.SetValue(this.twoFactorEnabled, value,
							  (v) =>
							  {
								  this.twoFactorEnabled = v;
								  this.OnPropertyChanged("TwoFactorEnabled");
							  },
							  "TwoFactorEnabled");
			}
		}

		/// <summary>
		/// End of lock out.
		/// </summary>
		private DateTime lockoutEndDateUtc;
		[DateTimeParameterType(Name = "MemberData_LockoutEndDateUtc",
							   ResourceType = typeof(Resources)
		)]
		[DataMember]
		public DateTime LockoutEndDateUtc
		{
			get { return this.lockoutEndDateUtc; }
			set
			{
				this.SetDateTime(this.lockoutEndDateUtc, value,
								 (v) =>
								 {
									 this.lockoutEndDateUtc = v;
									 this.OnPropertyChanged("LockoutEndDateUtc");
								 },
								 "LockoutEndDateUtc");
			}
		}

		/// <summary>
		/// Boolean indicating if lockout down is enabled for this member.
		/// </summary>
		private Boolean lockoutEnabled;
		[BooleanParameterType(Name = "MemberData_LockoutEnabled",
							  ResourceType = typeof(Resources)
		)]
		[DataMember]
		public Boolean LockoutEnabled
		{
			get { return this.lockoutEnabled; }
			set
			{
				this.SetValue(this.lockoutEnabled, value,
							  (v) =>
							  {
								  this.lockoutEnabled = v;
								  this.OnPropertyChanged("LockoutEnabled");
							  },
							  "LockoutEnabled");
			}
		}

		/// <summary>
		/// Count of access denied because of some failed access to the member account.
		/// </summary>
		private Int32 accessFailedCount;
		[IntegerParameterType(Name = "MemberData_AccessFailedCount",
							  ResourceType = typeof(Resources),
							  Increment = 1,
							  Min = Minimum.EqualsOrSuperiorThan,
							  MinValue = 0
		)]
		[DataMember(EmitDefaultValue = false)]
		[DefaultValue(0)]
		public Int32 AccessFailedCount
		{
			get { return this.accessFailedCount; }
			set
			{
				this.SetValue(this.accessFailedCount, value,
							  (v) =>
							  {
								  this.accessFailedCount = v;
								  this.OnPropertyChanged("AccessFailedCount");
							  },
							  "AccessFailedCount");
			}
		}

		/// <summary>
		/// Creation date of the member.
		/// </summary>
		private DateTime creationDate;
		[DateTimeParameterType(Name = "MemberData_CreationDate",
							   ResourceType = typeof(Resources)
		)]
		[DataMember]
		public DateTime CreationDate
		{
			get { return this.creationDate; }
			set
			{
				this.SetDateTime(this.creationDate, value,
								 (v) =>
								 {
									 this.creationDate = v;
									 this.OnPropertyChanged("CreationDate");
								 },
								 "CreationDate");
			}
		}

		/// <summary>
		/// Boolean indicating if the member has been accepted the application terms of services.
		/// </summary>
		private Boolean acceptTermsOfService;
		[DataMember(EmitDefaultValue = false)]
		[DefaultValue(false)]
		public Boolean AcceptTermsOfService
		{
			get { return this.acceptTermsOfService; }
			set
			{
				this.SetValue(this.acceptTermsOfService, value,
							  (v) =>
							  {
								  this.acceptTermsOfService = v;
								  this.OnPropertyChanged("AcceptTermsOfService");
							  },
							  "AcceptTermsOfService");
			}
		}

		#endregion
		/**************************************************************/

		#region Constructors.

		/// <summary>
		/// Constructor.
		/// </summary>
		public MemberData()
		{
			this.Init();
		}

		/// <summary>
		/// Constructor. Initialize this instance with base reference values from inEditable.
		/// </summary>
		/// <param name="inEditable">IEditable. IEditable to copy base reference values from.</param>
		public MemberData(IEditable inEditable) : base(inEditable)
		{
			this.Init();
		}

		/// <summary>
		/// Constructor from a user name.
		/// </summary>
		/// <param name="inName">String. User name of the member.</param>
		public MemberData(String inName) : this(inName, null, null) { }

		/// <summary>
		/// Constructor from a user name and email.
		/// </summary>
		/// <param name="inName">String. User name of the member.</param>
		/// <param name="inEmail">String. Email of the member.</param>
		public MemberData(String inName, String inEmail) : this(inName, inEmail, null) { }

		/// <summary>
		/// Constructor from a user name, email, and an uncrypted password.
		/// </summary>
		/// <param name="inName">String. User name of the member.</param>
		/// <param name="inEmail">String. Email of the member.</param>
		/// <param name="inPasswordToEncrypted">String. Uncrypted password, stored hashed.</param>
		public MemberData(String inName, String inEmail, String inPasswordToEncrypted)
		{
			this.Init();
			this.userName = inName;
			this.email = inEmail;
			this.cryptedPassword = inPasswordToEncrypted.HashSha256();
		}

		/// <summary>
		/// Constructor. Create a new instance with some reference values from inMemberData.
		/// </summary>
		/// <param name="inMemberData">IMemberData. IMemberData to copy base reference values.</param>
		public MemberData(IMemberData inMemberData)
		{
			this.applicationName = inMemberData.ApplicationName;
			this.userName = inMemberData.UserName;
			this.email = inMemberData.Email;
			this.emailConfirmed = inMemberData.EmailConfirmed;
			this.cryptedPassword = inMemberData.CryptedPassword;
			this.securityStamp = inMemberData.SecurityStamp;
			this.phoneNumber = inMemberData.PhoneNumber;
			this.phoneNumberConfirmed = inMemberData.PhoneNumberConfirmed;
			this.twoFactorEnabled = inMemberData.TwoFactorEnabled;
			this.lockoutEndDateUtc = inMemberData.LockoutEndDateUtc;
			this.lockoutEnabled = inMemberData.LockoutEnabled;
			this.accessFailedCount = inMemberData.AccessFailedCount;
			this.creationDate = inMemberData.CreationDate;
			this.acceptTermsOfService = inMemberData.AcceptTermsOfService;
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="inMemberData">MemberData. MemberData to copy values from.</param>
		public MemberData(MemberData inMemberData) : base(inMemberData)
		{
			this.applicationName = inMemberData.applicationName;
			this.userName = inMemberData.userName;
			this.email = inMemberData.email;
			this.emailConfirmed = inMemberData.emailConfirmed;
			this.cryptedPassword = inMemberData.cryptedPassword;
			this.securityStamp = inMemberData.securityStamp;
			this.phoneNumber = inMemberData.phoneNumber;
			this.phoneNumberConfirmed = inMemberData.phoneNumberConfirmed;
			this.twoFactorEnabled = inMemberData.twoFactorEnabled;
			this.lockoutEndDateUtc = inMemberData.lockoutEndDateUtc;
			this.lockoutEnabled = inMemberData.lockoutEnabled;
			this.accessFailedCount = inMemberData.accessFailedCount;
			this.creationDate = inMemberData.creationDate;
			this.acceptTermsOfService = inMemberData.acceptTermsOfService;
		}

		/// <summary>
		/// Initialize this instance with default values.
		/// </summary>
		private void Init()
		{
			this.applicationName = ApplicationContext.DefaultApplicationDomain;
			this.userName = null;
			this.email = null;
			this.emailConfirmed = false;
			this.cryptedPassword = null;
			this.securityStamp = null;
			this.phoneNumber = null;
			this.phoneNumberConfirmed = false;
			this.twoFactorEnabled = true;
			this.lockoutEndDateUtc = DateTime.UtcNow;
			this.lockoutEnabled = true;
			this.accessFailedCount = 0;
			this.creationDate = DateTime.UtcNow;
			this.acceptTermsOfService = false;
		}

		#endregion
		/**************************************************************/

		#region Methods.

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>
		/// A string that represents the current object.
		/// </returns>
		public override string ToString()
		{
			return this.userName + " | " + this.email;
		}

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>
		/// <c>true</c> if the specified object  is equal to the current object; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(Object obj)
		{
			return this.Equals(obj as MemberData);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		#endregion
		/**************************************************************/

		#region IKnownObject Membres

		[Preserve]
        private static IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

        /// <summary>
        /// Determines whether the specified MemberData is equal to the current one.
        /// </summary>
        /// <param name="other">MemberData. Other object to compare with this one.</param>
        /// <returns>bool. True if both objects hold the same values, else false.</returns>
        public bool Equals(MemberData other)
		{
			if (other == null)
				return false;
			if (!String.Equals(this.applicationName, other.applicationName, StringComparison.Ordinal))
				return false;
			if (!String.Equals(this.userName, other.userName, StringComparison.CurrentCulture))
				return false;
			if (!String.Equals(this.email, other.email, StringComparison.CurrentCulture))
				return false;
			if (this.emailConfirmed != other.emailConfirmed)
				return false;
			if (!String.Equals(this.cryptedPassword, other.cryptedPassword, StringComparison.Ordinal))
				return false;
			if (!String.Equals(this.securityStamp, other.securityStamp, StringComparison.Ordinal))
				return false;
			if (!String.Equals(this.phoneNumber, other.phoneNumber, StringComparison.Ordinal))
				return false;
			if (this.phoneNumberConfirmed != other.phoneNumberConfirmed)
				return false;
			if (this.twoFactorEnabled != other.twoFactorEnabled)
				return false;
			if (!this.lockoutEndDateUtc.EqualsWithTol(other.lockoutEndDateUtc))
				return false;
			if (this.lockoutEnabled != other.lockoutEnabled)
				return false;
			if (this.accessFailedCount != other.accessFailedCount)
				return false;
			if (!this.creationDate.EqualsWithTol(other.creationDate))
				return false;
			if (this.acceptTermsOfService != other.acceptTermsOfService)
				return false;

			return base.Equals(other);
		}
		
		/// <summary>
		/// Equalise this object reference with an other object reference value(s) only.
		/// </summary>
		/// <param name="inOther">Object to equalise with this.</param>
		/// <returns>bool. return true if some values of the current object are modified else false.</returns>
		public override Boolean Equalise(Object inOther)
		{
			MemberData other = inOther as MemberData;
			if (other == null)
				return false;

			Boolean isModified = false;

			if (!String.Equals(this.applicationName, other.applicationName, StringComparison.Ordinal))
			{
				this.ApplicationName = other.applicationName;
				isModified = true;
			}
			if (!String.Equals(this.userName, other.userName, StringComparison.CurrentCulture))
			{
				this.UserName = other.userName;
				isModified = true;
			}
			if (!String.Equals(this.email, other.email, StringComparison.CurrentCulture))
			{
				this.Email = other.email;
				isModified = true;
			}
			if (this.emailConfirmed != other.emailConfirmed)
			{
				this.EmailConfirmed = other.emailConfirmed;
				isModified = true;
			}
			if (!String.Equals(this.cryptedPassword, other.cryptedPassword, StringComparison.Ordinal))
			{
				this.CryptedPassword = other.cryptedPassword;
				isModified = true;
			}
			if (!String.Equals(this.securityStamp, other.securityStamp, StringComparison.Ordinal))
			{
				this.SecurityStamp = other.securityStamp;
				isModified = true;
			}
			if (!String.Equals(this.phoneNumber, other.phoneNumber, StringComparison.Ordinal))
			{
				this.PhoneNumber = other.phoneNumber;
				isModified = true;
			}
			if (this.phoneNumberConfirmed != other.phoneNumberConfirmed)
			{
				this.PhoneNumberConfirmed = other.phoneNumberConfirmed;
				isModified = true;
			}
			if (this.twoFactorEnabled != other.twoFactorEnabled)
			{
				this.TwoFactorEnabled = other.twoFactorEnabled;
				isModified = true;
			}
			if (!this.lockoutEndDateUtc.EqualsWithTol(other.lockoutEndDateUtc))
			{
				this.LockoutEndDateUtc = other.lockoutEndDateUtc;
				isModified = true;
			}
			if (this.lockoutEnabled != other.lockoutEnabled)
			{
				this.LockoutEnabled = other.lockoutEnabled;
				isModified = true;
			}
			if (this.accessFailedCount != other.accessFailedCount)
			{
				this.AccessFailedCount = other.accessFailedCount;
				isModified = true;
			}
			if (!this.creationDate.EqualsWithTol(other.creationDate))
			{
				this.CreationDate = other.creationDate;
				isModified = true;
			}
			if (this.acceptTermsOfService != other.acceptTermsOfService)
			{
				this.AcceptTermsOfService = other.acceptTermsOfService;
				isModified = true;
			}

			return isModified;
		}

        /// <summary>
        /// Returns a identifier to identify this object type.
        /// </summary>
        /// <returns>Guid. Guid the identify this object type.</returns>
        public override Guid GetTypeIdentifier()
		{
			return MemberData.TypeIdentifier;
		}

        /// <summary>
        /// Returns a delegate used to instanciate this type in a KnownObject factory.
        /// </summary>
        /// <returns> InstanciateKnownObjectDelegate. Delegate used to instanciate this type in a known object factory.</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
			return new InstanciateKnownObjectDelegate(() =>
			{
				return new MemberData();
			});
        }

        /// <summary>
        /// Get a table containing all core known types.
        /// </summary>
        /// <returns>Type[]. Table containing all core known types.</returns>
        public override Type[] GetKnownTypes()
        {
			return new Type[] { typeof(MemberData) };
        }

		#endregion
		/**************************************************************/

		#region ICloneable Members

		/// <summary>
		/// Retun a clone of this instance (Same reference values but un-edited and with a new identifier).
		/// Clone from a editable should not have any link with that editable (else, only a copy constructor is better).
		/// </summary>
		/// <returns>IEditable. Clone of this instance (Same reference values but un-edited and with a new identifier).</returns>
		public override object Clone()
		{
			return new MemberData(this);
		}			

		#endregion
		/**************************************************************/
	}
}
