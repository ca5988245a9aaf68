/*
 * Holds a contact-form message as an editable object, with name, surname, email, message text and
 * two consent flags. Each property setter hands its change to the base SetValue, with a callback
 * that stores the field and raises a property change. The copy constructor and Clone duplicate an
 * instance. Equals compares every field before deferring to the base, and Equalise copies
 * differing values from another instance through the setters. The IKnownObject members identify
 * the type and build default instances, and GetKnownType supplies serializer known types from the
 * application factory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Base.Types;

namespace GalriVo.Base.Data
{
    /// <summary>
    /// Classe augmentant DataEditable avec les spécificités d'un message de contact
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class ContactUsData : ObjectInEditable, IContactUsData, IEquatable<ContactUsData>
    {
        #region Fields

        /// <summary>
        /// Returned by GetTypeIdentifier as the identity of this type; CalendarEventData holds a
        /// different value.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("2DB4E830-F75C-4F56-8331-7F5F54E60295");
        
        private string name;

        private string surname;

        private string email;

        private string message;

        /// <summary>
        /// Both flags are marked EmitDefaultValue = false, so a false value is left out of the
        /// serialized form and reads back as the default false.
        /// </summary>
        private bool subscribeNewsLetter;

        private bool acceptPrivacyPolicy;

        #endregion

        #region Properties

        /// <summary>
        /// Nom de l'émetteur du message
        /// </summary>
        [Attributes.StringParameterType(Name = "ContactUsData_Name", ResourceType = typeof(Properties.Resources), Prompt = "ContactUsData_Name_Prompt")]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                // Outside the constructors, the field is written only by this callback. The
                // callback stores the value and raises PropertyChanged, while SetValue also
                // receives the old value and the property name.
                this.SetValue(this.name, value, v => { this.name = v; this.OnPropertyChanged("Name"); }, "Name");
            }
        }

        /// <summary>
        /// Prénom de l'émetteur du message
        /// </summary>
        [Attributes.StringParameterType(Name = "ContactUsData_Surname", ResourceType = typeof(Properties.Resources), Prompt = "ContactUsData_Surname_Prompt")]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Surname
        {
            get
            {
                return this.surname;
            }

            set
            {
                this.SetValue(this.surname, value, v => { this.surname = v; this.OnPropertyChanged("Surname"); }, "Surname");
            }
        }

        /// <summary>
        /// Email de l'émetteur du message
        /// </summary>
        [Attributes.EmailParameterType(Name = "ContactUsData_Email", ResourceType = typeof(Properties.Resources), Prompt = "ContactUsData_Email_Prompt")]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Email
        {
            get
            {
                return this.email;
            }

            set
            {
                this.SetValue(this.email, value, v => { this.email = v; this.OnPropertyChanged("Email"); }, "Email");
            }
        }

        /// <summary>
        /// Message envoyé
        /// </summary>
        [Attributes.StringParameterType(Name = "ContactUsData_Message", ResourceType = typeof(Properties.Resources), Prompt = "ContactUsData_Message_Prompt")]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Message
        {
            get
            {
                return this.message;
            }

            set
            {
                this.SetValue(this.message, value, v => { this.message = v; this.OnPropertyChanged("Message"); }, "Message");
            }
        }

        /// <summary>
        /// Souscription à la newsLetter
        /// </summary>
        [Attributes.BooleanParameterType(Name = "ContactUsData_SubscribeNewsLetter", ResourceType = typeof(Properties.Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(false)]
        public bool SubscribeNewsLetter
        {
            get
            {
                return this.subscribeNewsLetter;
            }

            set
            {
                // The flag goes through the same SetValue path as the text fields, so a change
                // made by Equalise raises its notification like any other.
                this.SetValue(this.subscribeNewsLetter, value, v => { this.subscribeNewsLetter = v; this.OnPropertyChanged("SubscribeNewsLetter"); }, "SubscribeNewsLetter");
            }
        }

        /// <summary>
        /// Accepter la politique de conservation des données
        /// </summary>
        [Attributes.BooleanParameterType(Name = "ContactUsData_AcceptPrivacyPolicy", ResourceType = typeof(Properties.Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(false)]
        public bool AcceptPrivacyPolicy
        {
            get
            {
                return this.acceptPrivacyPolicy;
            }

            set
            {
                this.SetValue(this.acceptPrivacyPolicy, value, v => { this.acceptPrivacyPolicy = v; this.OnPropertyChanged("AcceptPrivacyPolicy"); }, "AcceptPrivacyPolicy");
            }
        }
        #endregion

        #region Ctors

        /// <summary>
        /// Instanciate a new instance of DataEditable class
        /// </summary>
        public ContactUsData()
        {
            // Starts with every text field null and both flags cleared, matching the DefaultValue
            // attributes on the properties.
            this.name = null;
            this.surname = null;
            this.email = null;
            this.message = null;
            this.subscribeNewsLetter = false;
            this.acceptPrivacyPolicy = false;
        }

        /// <summary>
        /// Instanciate a new instance of DataEditable class
        /// </summary>
        /// <param name="inEditable">Editable owner</param>
        public ContactUsData(IEditable inEditable)
            : base(inEditable)
        {
            // Sets the same empty state, with the base attached to the owning editable.
            this.name = null;
            this.surname = null;
            this.email = null;
            this.message = null;
            this.subscribeNewsLetter = false;
            this.acceptPrivacyPolicy = false;
        }
        
        /// <summary>
        /// Instanciate a new instance of DataEditable class from an existing instance
        /// </summary>
        /// <param name="inContactUsData">Existing instance</param>
        public ContactUsData(ContactUsData inContactUsData)
            : base(inContactUsData)
        {
            // Copies the fields directly and hands the source to the base copy constructor; Clone
            // uses this, so a clone carries the base part as well.
            this.name = inContactUsData.name;
            this.surname = inContactUsData.surname;
            this.email = inContactUsData.email;
            this.message = inContactUsData.message;
            this.subscribeNewsLetter = inContactUsData.subscribeNewsLetter;
            this.acceptPrivacyPolicy = inContactUsData.acceptPrivacyPolicy;
        }

        #endregion

        #region IEquatable

        /// <summary>
        /// Convert to string
        /// </summary>
        /// <returns>String</returns>
        public override string ToString()
        {
            // Shows only the surname, so the result is null when no surname is set.
            return this.surname;
        }

        public override bool Equals(object obj)
        {
            // A null or differently typed argument becomes null through as, and the typed Equals
            // returns false for null.
            return this.Equals(obj as ContactUsData);
        }

        public override int GetHashCode()
        {
            // Uses the runtime's identity hash for this instance, which does not depend on any
            // field value.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// The KnownType attribute on the class finds this method by name, so renaming it breaks
        /// that lookup. It returns every type from the application's known-object factory.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        
        /// <summary>
        /// Stops at the first differing field. Strings are compared with the current culture and
        /// the flags by value, and the base part decides only when all of them match. For example,
        /// two messages that differ only in SubscribeNewsLetter return false before the base is
        /// consulted.
        /// </summary>
        public bool Equals(ContactUsData other)
        {
            if (other == null)
            {
                return false;
            }

            if (!string.Equals(this.name, other.name, StringComparison.CurrentCulture))
            {
                return false;
            }

            if (!string.Equals(this.surname, other.surname, StringComparison.CurrentCulture))
            {
                return false;
            }

            if (!string.Equals(this.email, other.email, StringComparison.CurrentCulture))
            {
                return false;
            }

            if (!string.Equals(this.message, other.message, StringComparison.CurrentCulture))
            {
                return false;
            }

            if (this.subscribeNewsLetter != other.subscribeNewsLetter)
            {
                return false;
            }

            if (this.acceptPrivacyPolicy != other.acceptPrivacyPolicy)
            {
                return false;
            }

            return base.Equals(other);
        }

        /// <summary>
        /// Gives this instance the other's value for each field that differs, through the public
        /// setters, so every change raises its notification. Returns true when at least one field
        /// was copied; a null or non-ContactUsData argument changes nothing and returns false. For
        /// example, if the other has AcceptPrivacyPolicy true and this one false, only that setter
        /// runs and the result is true.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            var other = inOther as ContactUsData;

            if (other == null)
            {
                return false;
            }

            var equalised = false;
            if (!string.Equals(this.name, other.name, StringComparison.CurrentCulture))
            {
                this.Name = other.name;
                equalised = true;
            }

            if (!string.Equals(this.surname, other.surname, StringComparison.CurrentCulture))
            {
                this.Surname = other.surname;
                equalised = true;
            }

            if (!string.Equals(this.email, other.email, StringComparison.CurrentCulture))
            {
                this.Email = other.email;
                equalised = true;
            }

            if (!string.Equals(this.message, other.message, StringComparison.CurrentCulture))
            {
                this.Message = other.message;
                equalised = true;
            }

            if (this.subscribeNewsLetter != other.subscribeNewsLetter)
            {
                this.SubscribeNewsLetter = other.subscribeNewsLetter;
                equalised = true;
            }

            if (this.acceptPrivacyPolicy != other.acceptPrivacyPolicy)
            {
                this.AcceptPrivacyPolicy = other.acceptPrivacyPolicy;
                equalised = true;
            }

            return equalised;
        }

        #endregion

        #region IKnownObject

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Get delegate to instanciate DataEditable
        /// </summary>
        /// <returns>Delegate to instanciate DataEditable object</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // The factory builds an instance with no owning editable, all text fields null and
            // both flags false.
            return () => new ContactUsData();
        }

        /// <summary>
        /// Get list of known type of a DataEditable object
        /// </summary>
        /// <returns>Types known by DataEditable</returns>
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(ContactUsData) };
        }
        #endregion

        #region Clonable

        /// <summary>
        /// Clone this DataEditable
        /// </summary>
        /// <returns>Clone of this instance</returns>
        public override Object Clone()
        {
            // Uses the copy constructor, so the clone has the same field values and a copied base
            // part.
            return new ContactUsData(this);
        }

        #endregion
    }
}
