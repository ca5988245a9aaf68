/*
 * Holds the name, description, website and license of an external component as an editable data
 * object that can be serialized, compared, synchronised and cloned. The four string properties are
 * stored in private fields and changed through SetValue, which then raises OnPropertyChanged.
 * Equals compares the four fields with current-culture rules and then defers to the base class.
 * Equalise copies only the fields that differ from another instance and reports whether anything
 * changed. The type identifier, factory delegate and known-type list are the overrides the base
 * class uses to recognise and rebuild this type.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Base.Properties;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace GalriVo.Base.Data
{
    /// <summary>
    /// The data contract serializer calls the static method named in KnownType to get the extra
    /// types it may meet, so renaming GetKnownType breaks serialization.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class ExternalComponentData : ObjectInEditable, IExternalComponentData, IEquatable<ExternalComponentData>
    {
        /// <summary>
        /// With EmitDefaultValue false, a null Name is left out of the serialized output and stays
        /// null when read back.
        /// </summary>
        [StringParameterType(Name = "ExternalComponentData_Name", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Name
        {
            get { return name; }
            // Every change goes through SetValue; the lambda is what actually stores the value and
            // raises the notification.
            set { this.SetValue(name, value, (v) => { name = v; OnPropertyChanged("Name"); }, "Name"); }
        }
        private string name;

        [StringParameterType(Name = "ExternalComponentData_Description", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Description
        {
            get { return description; }
            set { this.SetValue(description, value, (v) => { description = v; OnPropertyChanged("Description"); }, "Description"); }
        }
        private string description;

        [WebsiteParameterType(Name = "ExternalComponentData_Website", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Website
        {
            get { return website; }
            set { this.SetValue(website, value, (v) => { website = v; OnPropertyChanged("Website"); }, "Website"); }
        }
        private string website;

        [StringParameterType(Name = "ExternalComponentData_License", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string License
        {
            get { return license; }
            set { this.SetValue(license, value, (v) => { license = v; OnPropertyChanged("License"); }, "License"); }
        }
        private string license;

        /// <summary>
        /// All four fields start as null, which matches the DefaultValue(null) attributes.
        /// </summary>
        public ExternalComponentData()
            : base()
        {
            this.name = null;
            this.description = null;
            this.website = null;
            this.license = null;
        }

        public ExternalComponentData( IEditable inEditable )
            : base( inEditable )
        {
            this.name = null;
            this.description = null;
            this.website = null;
            this.license = null;
        }

        /// <summary>
        /// Passes the source to the base copy constructor first, so base state is copied along with
        /// the four strings.
        /// </summary>
        public ExternalComponentData(ExternalComponentData inExternalComponentData)
            : base(inExternalComponentData)
        {
            this.name = inExternalComponentData.name;
            this.description = inExternalComponentData.description;
            this.website = inExternalComponentData.website;
            this.license = inExternalComponentData.license;
        }

        public override string ToString()
        {
            // Returns null when no name is set.
            return name;
        }

        public override bool Equals(object obj)
        {
            // Any object that is not an ExternalComponentData becomes null here and so compares
            // unequal.
            return this.Equals(obj as ExternalComponentData);
        }

        public override int GetHashCode()
        {
            // The hash comes from object identity, not from the fields, so it does not change when
            // a property changes.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Returns every type the current application's known-object factory reports, not just
            // this class.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public bool Equals(ExternalComponentData other)
        {
            if(other == null)
                return false;

            // The fields are compared in order and the first mismatch ends the check; two null
            // values count as equal.
            if(!string.Equals(name, other.name, StringComparison.CurrentCulture))
                return false;

            if(!string.Equals(description, other.description, StringComparison.CurrentCulture))
                return false;

            if(!string.Equals(website, other.website, StringComparison.CurrentCulture))
                return false;

            if(!string.Equals(license, other.license, StringComparison.CurrentCulture))
                return false;

            // Only reached when all four strings match, so base state decides the final result.
            return base.Equals(other);
        }

        public override bool Equalise(object inOther)
        {
            // A null or differently typed argument leaves this object untouched and returns false.
            var other = inOther as ExternalComponentData;

            if(other == null)
                return false;

            bool changed = false;
            if(!string.Equals(name, other.name, StringComparison.CurrentCulture)) {
                // Assigns through the property rather than the field, so SetValue and the change
                // notification run for each field that differs.
                this.Name = other.name;
                changed = true;
            }

            if(!string.Equals(description, other.description, StringComparison.CurrentCulture)) {
                this.Description = other.description;
                changed = true;
            }

            if(!string.Equals(website, other.website, StringComparison.CurrentCulture)) {
                this.Website = other.website;
                changed = true;
            }

            if(!string.Equals(license, other.license, StringComparison.CurrentCulture)) {
                this.License = other.license;
                changed = true;
            }

            // True if at least one of the four fields was overwritten.
            return changed;
        }

        /// <summary>
        /// A fixed identifier for this type, returned by GetTypeIdentifier.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("F17AE75F-A817-403C-881A-78065F5491D4");

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // The factory builds a blank instance with all fields null, using the parameterless
            // constructor.
            return () => new ExternalComponentData();
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(ExternalComponentData) };
        }

        public override object Clone()
        {
            // Cloning goes through the copy constructor, so the clone gets the same four strings
            // and base state.
            return new ExternalComponentData(this);
        }
    }
}
