/*
 * An editable data object holding one claim type and value, serializable as a data contract. Both
 * properties store their value through the inherited SetValue with a delegate that writes the
 * field and raises a change notification. Equals compares both fields and then defers to the base
 * comparison. Equalise copies differing fields from another instance through the property setters,
 * and the copy constructor copies both fields after the base constructor has run. It also supplies
 * a fixed type identifier, a factory delegate and known types.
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
    /// The serializer calls the static method named here, GetKnownType, to learn which extra types
    /// may appear in the graph.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class ClaimData : ObjectInEditable, IClaimData, IEquatable<ClaimData>
    {
        /// <summary>
        /// A fixed identifier returned by GetTypeIdentifier. It must stay the same for this type
        /// across runs.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("1CF2AD47-FC1F-43D0-BE40-DCF7802129EE");

        private string claimType;
        [StringParameterType(Name = "ClaimData_ClaimType", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false), DefaultValue(null)]
        public string ClaimType
        {
            get
            {
                return claimType;
            }
            set
            {
                // The field is written only inside the delegate, so it changes only if SetValue
                // invokes that delegate. The property name is passed as well.
                SetValue<String>(claimType, value, delegate (string v)
                {
                    claimType = v;
                    OnPropertyChanged(nameof(ClaimType));
                },
                nameof(ClaimType));
            }
        }

        private string claimValue;
        [StringParameterType(Name = "ClaimData_ClaimValue", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false), DefaultValue(null)]
        public string ClaimValue
        {
            get
            {
                return claimValue;
            }
            set
            {
                SetValue<String>(claimValue, value, delegate (string v)
                {
                    claimValue = v;
                    OnPropertyChanged(nameof(ClaimValue));
                },
                nameof(ClaimValue));
            }
        }

        #region Construtors

        public ClaimData()
        {
            claimType = null;
            claimValue = null;
        }

        public ClaimData(IEditable inEditable)
            : base(inEditable)
        {
            claimType = null;
            claimValue = null;
        }

        /// <summary>
        /// Copies the raw fields directly, so no change notification is raised for them.
        /// </summary>
        public ClaimData(ClaimData inClaimData)
            : base(inClaimData)
        {
            claimType = inClaimData.claimType;
            claimValue = inClaimData.claimValue;
        }
        #endregion

        /// <summary>
        /// Returns the claim type only, which may be null.
        /// </summary>
        public override string ToString()
        {
            return claimType;
        }

        #region Equality
        public override bool Equals(object obj)
        {
            return this.Equals(obj as ClaimData);
        }

        public override int GetHashCode()
        {
            // The runtime identity hash depends on the object reference, not on the claim type or
            // value.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }
        #endregion

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Returns every type the application's known-object factory lists, so deserialization
            // needs ApplicationContext.Current to be set up.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #region IEquatable Members
        public bool Equals(ClaimData other)
        {
            if (other == null)
            {
                return false;
            }

            if (!String.Equals(claimType, other.claimType, StringComparison.Ordinal))
            {
                return false;
            }

            // The value uses a culture-sensitive comparison, while the type uses an ordinal one.
            if (!String.Equals(claimValue, other.claimValue, StringComparison.CurrentCulture))
            {
                return false;
            }
            return base.Equals(other);
        }
        #endregion

        /// <summary>
        /// Returns true if at least one field was copied. Example: this holds ("role", "admin") and
        /// the other holds ("role", "user"); only ClaimValue is set, and the result is true.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            ClaimData otherEditable = inOther as ClaimData;

            if (otherEditable == null)
            {
                return false;
            }

            bool isEqualised = false;

            if (!String.Equals(claimType, otherEditable.claimType, StringComparison.Ordinal))
            {
                // Assigning through the property, not the field, makes the change pass through
                // SetValue and raise its notification.
                ClaimType = otherEditable.claimType;

                isEqualised = true;
            }

            if (!String.Equals(claimValue, otherEditable.claimValue, StringComparison.CurrentCulture))
            {
                ClaimValue = otherEditable.claimValue;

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
            return delegate
            {
                return new ClaimData();
            };
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] {typeof(ClaimData) };
        }

        #region Clonage
        public override object Clone()
        {
            return new ClaimData(this);
        }
        #endregion
    }
}
