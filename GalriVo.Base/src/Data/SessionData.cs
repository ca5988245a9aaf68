/*
 * Stores one session record as a serializable editable object: a Guid identifier, a creation time
 * and an optional IP address string. Each property setter passes its value to SetValue with a
 * callback that writes the field and raises PropertyChanged. Equals compares all three values and
 * then the base state, while Equalise pushes only the differing values through the setters. The
 * known-object members supply a fixed type identifier, the known type list and a delegate that
 * builds a fresh instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Properties;
using GalriVo.Base.Types;

namespace GalriVo.Base.Data
{
    /// <summary>
    /// Data contract for a member session: its identifier, its creation date (UTC) and the IP
    /// address that asked for it. A new instance gets a new identifier and the current date, so it
    /// starts a new session window.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class SessionData :
        ObjectInEditable,
        ISessionData,
        IEquatable<SessionData>
    {
        /// <summary>
        /// Returned by GetTypeIdentifier. Keep the literal fixed so the identifier stays the same
        /// across builds.
        /// </summary>
        static private readonly Guid TypeIdentifier = new Guid("0E7B4D1A-6C2F-4E8B-B5A9-3D1F7C9E2A64");

        /// <summary>
        /// Only the constructors and the setter callbacks assign these fields. Assigning them
        /// anywhere else skips the change notification.
        /// </summary>
        private Guid identifier;
        private DateTime creationDate;
        private string ipAddress;

        #region Public Properties

        [GuidParameterType(
            Name = "SessionData_Identifier"
            ,
            ResourceType = typeof(Resources))]
        [DataMember]
        public Guid Identifier
        {
            get { return identifier; }
            set
            {
                // The field changes only when SetValue invokes this callback, so SetValue controls
                // whether the new value lands.
                this.SetValue<Guid>(
                    identifier, value
                    ,
                    v =>
                    {
                        identifier = v;
                        OnPropertyChanged("Identifier");
                    }, "Identifier");
            }
        }

        [DateTimeParameterType(
            Name = "SessionData_CreationDate"
            ,
            ResourceType = typeof(Resources))]
        [DataMember]
        public DateTime CreationDate
        {
            get { return creationDate; }
            set
            {
                this.SetValue<DateTime>(
                    creationDate, value
                    ,
                    v =>
                    {
                        creationDate = v;
                        OnPropertyChanged("CreationDate");
                    }, "CreationDate");
            }
        }

        /// <summary>
        /// EmitDefaultValue = false leaves a null IpAddress out of the serialized output entirely.
        /// </summary>
        [IpAddressParameterType(
            Name = "SessionData_IpAddress"
            ,
            ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string IpAddress
        {
            get { return ipAddress; }
            set
            {
                this.SetValue<string>(
                    ipAddress, value
                    ,
                    v =>
                    {
                        ipAddress = v;
                        OnPropertyChanged("IpAddress");
                    }, "IpAddress");
            }
        }

        #endregion

        public SessionData()
        {
            identifier = Guid.NewGuid();
            // UtcNow keeps CreationDate independent of the local time zone of the machine that
            // creates the session.
            creationDate = DateTime.UtcNow;
            ipAddress = null;
        }

        /// <summary>
        /// Copy constructor used by Clone. It writes the fields directly, so it raises no change
        /// notification.
        /// </summary>
        public SessionData(SessionData inSessionData)
            : base(inSessionData)
        {
            identifier = inSessionData.identifier;
            creationDate = inSessionData.creationDate;
            ipAddress = inSessionData.ipAddress;
        }

        public override string ToString()
        {
            // Formats the Guid as 32 hex digits in 8-4-4-4-12 groups, so it stays readable even
            // when no IP address is set.
            return identifier.ToString();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SessionData);
        }

        /// <summary>
        /// The hash is based on the instance, not on the values.
        /// </summary>
        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            // The KnownType attribute makes the data contract serializer call this, so
            // ApplicationContext.Current must be set up before serializing.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #region IEquatable<SessionData> Members

        public bool Equals(SessionData other)
        {
            if (other == null)
                return false;

            // Any mismatch returns false at once, and only fully matching values reach the base
            // comparison.
            if (identifier != other.identifier)
                return false;
            // DateTime's != compares ticks only and ignores Kind, so a UTC and a local value with
            // equal ticks count as equal.
            if (creationDate != other.creationDate)
                return false;
            // Ordinal comparison treats addresses that differ only in letter case as unequal,
            // while two nulls compare equal.
            if (!string.Equals(ipAddress, other.ipAddress, StringComparison.Ordinal))
                return false;

            return base.Equals(other);
        }

        #endregion

        /// <summary>
        /// Copies each differing value through its setter and returns true when one differed. It
        /// returns false for null or non-SessionData input.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            SessionData other = inOther as SessionData;
            if (other == null)
                return false;

            // Each value is checked on its own, so one call can run up to three setters. Base
            // state is not copied.
            bool differ = false;
            if (identifier != other.identifier)
            {
                this.Identifier = other.identifier;
                differ = true;
            }
            if (creationDate != other.creationDate)
            {
                this.CreationDate = other.creationDate;
                differ = true;
            }
            if (!string.Equals(ipAddress, other.ipAddress, StringComparison.Ordinal))
            {
                this.IpAddress = other.ipAddress;
                differ = true;
            }
            return differ;
        }

        #region IKnownObject Members

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // The delegate calls the parameterless constructor, so the instance it returns carries
            // a new Guid and the current time, not values from this instance.
            return () => new SessionData();
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(SessionData) };
        }

        #endregion

        #region ICloneable Members

        public override object Clone()
        {
            return new SessionData(this);
        }

        #endregion
    }
}
