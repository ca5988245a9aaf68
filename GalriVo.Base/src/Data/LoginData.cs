/*
 * An editable data object pairing a login provider with a provider key, serializable as a data
 * contract. Each property stores its value through the inherited SetValue with a delegate that
 * writes the field and raises a change notification. Equals compares both strings ordinally and
 * then defers to the base comparison. Equalise copies any differing field from another instance
 * through the setters. The class also reports a fixed type identifier, a factory delegate that
 * creates an empty instance and its known types.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Properties;
using GalriVo.Base.RW.Readers;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace GalriVo.Base.Data
{
    /// <summary>
    /// At serialization time the static GetKnownType method named here is asked for the extra types
    /// allowed in the graph.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class LoginData : ObjectInEditable, ILoginData, IEquatable<LoginData>
    {
        /// <summary>
        /// The identifier returned by GetTypeIdentifier. It must not change, because it identifies
        /// this type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("53AB8D2F-7C4C-4407-A381-658B4F38EBF5");

        private string loginProvider;
        [StringParameterType(Name = "LoginData_LoginProvider", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false), DefaultValue(null)]
        public string LoginProvider
        {
            get
            {
                return loginProvider;

            }
            set
            {
                // Only the delegate assigns the field and raises the change notification, so the
                // new value is stored only when SetValue calls it.
                SetValue<String>(loginProvider, value, delegate (string v)
                {
                    loginProvider = v;
                    OnPropertyChanged(nameof(LoginProvider));
                },
                nameof(LoginProvider));
            }
        }

        private string providerKey;
        [StringParameterType(Name = "LoginData_ProviderKey", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false), DefaultValue(null)]
        public string ProviderKey
        {
            get
            {
                return providerKey;
            }
            set
            {
                SetValue<String>(providerKey, value, delegate (string v)
                {
                    providerKey = v;
                    OnPropertyChanged(nameof(ProviderKey));
                },
                nameof(ProviderKey));
            }
        }

        #region Construtors

        public LoginData()
        {
            loginProvider = null;
            providerKey = null;
        }

        public LoginData(IEditable inEditable)
            : base(inEditable)
        {
            loginProvider = null;
            providerKey = null;
        }

        /// <summary>
        /// The base copy constructor runs first; then both fields are copied directly, without
        /// raising notifications.
        /// </summary>
        public LoginData(LoginData inLoginData)
            : base(inLoginData)
        {
            loginProvider = inLoginData.loginProvider;
            providerKey = inLoginData.providerKey;
        }
        #endregion

        /// <summary>
        /// Shows the provider name only, which may be null.
        /// </summary>
        public override string ToString()
        {
            return loginProvider;
        }

        #region Equality
        public override bool Equals(object obj)
        {
            return this.Equals(obj as LoginData);
        }

        public override int GetHashCode()
        {
            // The hash comes from the object reference alone and does not use either string field.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }
        #endregion

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Depends on ApplicationContext.Current and returns all types its known-object factory
            // lists.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #region IEquatable Members
        public bool Equals(LoginData other)
        {
            if(other == null)
            {
                return false;
            }

            // Both strings are compared ordinally, so case and culture differences count as
            // unequal.
            if(!String.Equals(loginProvider, other.loginProvider, StringComparison.Ordinal))
            {
                return false;
            }

            if (!String.Equals(providerKey, other.providerKey, StringComparison.Ordinal))
            {
                return false;
            }
            return base.Equals(other);
        }
        #endregion

        /// <summary>
        /// Copies each field that differs from the other instance and reports whether anything
        /// changed. A null or non-LoginData argument returns false with no change. Example: this
        /// holds ("p", "k1") and the other holds ("p", "k2"); only ProviderKey is set, and the
        /// result is true.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            LoginData otherEditable = inOther as LoginData;

            if (otherEditable == null)
            {
                return false;
            }

            bool isEqualised = false;

            if (!String.Equals(loginProvider, otherEditable.loginProvider, StringComparison.Ordinal))
            {
                // Goes through the property so the change passes through SetValue and its
                // notification.
                LoginProvider = otherEditable.loginProvider;

                isEqualised = true;
            }

            if (!String.Equals(providerKey, otherEditable.providerKey, StringComparison.Ordinal))
            {
                ProviderKey = otherEditable.providerKey;

                isEqualised = true;
            }
            return isEqualised;
        }

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // The factory creates an empty instance with both fields null, to be filled afterward.
            return delegate
            {
                return new LoginData();
            };
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] {typeof(LoginData) };
        }

        #region Clonage
        public override object Clone()
        {
            return new LoginData(this);
        }
        #endregion
    }
}
