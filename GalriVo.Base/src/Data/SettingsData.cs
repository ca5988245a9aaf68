/*
 * Holds a named settings entry and its serialized content as an editable data object that can be
 * serialized, compared, synchronised and cloned. Both properties store into private fields through
 * SetValue. The name is compared with current-culture rules and the serialized content with
 * ordinal rules, so content that differs only in culture-sensitive ways still counts as changed.
 * Equalise copies only the differing fields across, and the other overrides identify the type and
 * rebuild blank instances for the base class.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Properties;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace GalriVo.Base.Data
{
    /// <summary>
    /// The data contract serializer gets its known types by calling the static method named here.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class SettingsData : ObjectInEditable, ISettingsData, IEquatable<SettingsData>
    {
        [StringParameterType(Name = "SettingsData_Name", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Name
        {
            get { return name; }
            // SetValue receives the old value, the new value and the lambda that stores it and
            // raises the notification.
            set { this.SetValue(name, value, (v) => { name = v; OnPropertyChanged("Name"); }, "Name"); }
        }
        private string name;

        /// <summary>
        /// Serialization holds already serialized text; a null value is left out of the output.
        /// </summary>
        [StringParameterType(Name = "SettingsData_Serialization", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Serialization
        {
            get { return serialization; }
            set { this.SetValue(serialization, value, (v) => { serialization = v; OnPropertyChanged("Serialization"); }, "Serialization"); }
        }
        private string serialization;

        public SettingsData()
            : base()
        {
            this.name = null;
            this.serialization = null;
        }

        public SettingsData( IEditable inEditable )
            : base( inEditable )
        {
            this.name = null;
            this.serialization = null;
        }

        /// <summary>
        /// Copies only the two values exposed by the interface; the base class is set up by its
        /// parameterless constructor, so no base state is taken from the source.
        /// </summary>
        public SettingsData(ISettingsData inSettingsData)
        {
            this.name = inSettingsData.Name;
            this.serialization = inSettingsData.Serialization;
        }

        /// <summary>
        /// Unlike the interface overload, this one also copies base state through the base copy
        /// constructor.
        /// </summary>
        public SettingsData(SettingsData inSettingsData)
            : base(inSettingsData)
        {
            this.name = inSettingsData.name;
            this.serialization = inSettingsData.serialization;
        }

        public override string ToString()
        {
            // Null when no name has been set.
            return name;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as SettingsData);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Lists all types known to the current application's known-object factory.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public bool Equals(SettingsData other)
        {
            if(other == null)
                return false;

            if(!string.Equals(name, other.name, StringComparison.CurrentCulture))
                return false;

            // Ordinal comparison checks the stored text character by character, with no culture
            // rules.
            if(!string.Equals(serialization, other.serialization, StringComparison.Ordinal))
                return false;

            // Reached only when both strings match.
            return base.Equals(other);
        }

        public override bool Equalise(object inOther)
        {
            var other = inOther as SettingsData;

            // A null or differently typed argument leaves this instance unchanged and returns
            // false.
            if(other == null)
                return false;

            bool changed = false;
            if(!string.Equals(name, other.name, StringComparison.CurrentCulture)) {
                // Assigned through the property so the change notification is raised.
                this.Name = other.name;
                changed = true;
            }

            if(!string.Equals(serialization, other.serialization, StringComparison.Ordinal)) {
                this.Serialization = other.serialization;
                changed = true;
            }

            // True if either field was copied.
            return changed;
        }

        private static readonly Guid TypeIdentifier = new Guid("04A73ADE-39A1-4F67-8894-F6A9AF001808");

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Returns a factory that creates an instance with both fields null.
            return () => new SettingsData();
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(SettingsData) };
        }

        public override object Clone()
        {
            // The clone keeps both strings and base state through the copy constructor.
            return new SettingsData(this);
        }
    }
}
