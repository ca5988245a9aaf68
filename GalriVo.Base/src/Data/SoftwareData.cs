/*
 * Holds a piece of software's name, description and feature list as an editable data object that
 * can be serialized, compared, synchronised and cloned. The features live in a list that is kept
 * out of data contract, XML and Entity Framework mapping. They are instead stored as one string
 * through FeaturesToString, which joins the list with Concatenate and splits it back with
 * Separate. Equals and Equalise compare the strings with current-culture rules and the lists with
 * ListEquals using ordinal rules.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Base.Properties;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace GalriVo.Base.Data
{
    /// <summary>
    /// The serializer calls the static method named in KnownType to learn which extra types it may
    /// meet.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class SoftwareData : ObjectInEditable, ISoftwareData, IEquatable<SoftwareData>
    {
        [StringParameterType(Name = "SoftwareData_Name", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Name
        {
            get { return name; }
            // The value is stored by the lambda passed to SetValue, which also raises the
            // notification.
            set { this.SetValue(name, value, (v) => { name = v; OnPropertyChanged("Name"); }, "Name"); }
        }
        private string name;

        [StringParameterType(Name = "SoftwareData_Description", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Description
        {
            get { return description; }
            set { this.SetValue(description, value, (v) => { description = v; OnPropertyChanged("Description"); }, "Description"); }
        }
        private string description;

        /// <summary>
        /// The list itself is hidden from every serializer named here; FeaturesToString carries its
        /// contents instead.
        /// </summary>
        [IgnoreEntityFramework]
        [XmlIgnore]
        [IgnoreDataMember]
        public List<string> Features
        {
            get { return features; }
            set { this.SetValue(features, value, (v) => { features = v; OnPropertyChanged("Features"); }, "Features"); }
        }
        private List<string> features;

        [DefaultValue(null)]
        [DataMember(Name = "Features", EmitDefaultValue = false)]
        [XmlAttribute("Features")]
        public string FeaturesToString
        {
            get { return this.features.Concatenate(); }
            // Writes the field directly, so setting this property raises no change notification
            // and does not go through SetValue.
            set { features = value.Separate(); }
        }

        public SoftwareData()
            : base()
        {
            this.name = null;
            this.description = null;
            // A null list means no features have been set.
            this.features = null;
        }

        public SoftwareData( IEditable inEditable )
            : base( inEditable )
        {
            this.name = null;
            this.description = null;
            this.features = null;
        }

        public SoftwareData(SoftwareData inSoftwareData)
            : base(inSoftwareData)
        {
            this.name = inSoftwareData.name;
            this.description = inSoftwareData.description;
            // A new list is made so the copy and the source do not share one feature list; a null
            // list stays null.
            this.features = inSoftwareData.features != null ? new List<string>( inSoftwareData.features ) : null;
        }

        public override string ToString()
        {
            // Null when no name has been set.
            return name;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as SoftwareData);
        }

        public override int GetHashCode()
        {
            // Hashes by object identity, independent of the fields.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Returns every type the current application's known-object factory knows.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public bool Equals(SoftwareData other)
        {
            if(other == null)
                return false;

            if(!string.Equals(name, other.name, StringComparison.CurrentCulture))
                return false;

            if(!string.Equals(description, other.description, StringComparison.CurrentCulture))
                return false;

            // The list comparison is called as an extension method, so it is reached even when
            // this object's list is null.
            if (!features.ListEquals( other.features, StringComparison.Ordinal))
                return false;

            // The base class decides only after the name, description and features all match.
            return base.Equals(other);
        }

        public override bool Equalise(object inOther)
        {
            var other = inOther as SoftwareData;

            // A null or differently typed argument changes nothing and returns false.
            if(other == null)
                return false;

            bool changed = false;
            if(!string.Equals(name, other.name, StringComparison.CurrentCulture)) {
                this.Name = other.name;
                changed = true;
            }

            if(!string.Equals(description, other.description, StringComparison.CurrentCulture)) {
                this.Description = other.description;
                changed = true;
            }

            if (!features.ListEquals( other.features, StringComparison.Ordinal)) {
                // Assigns the other object's list instance itself, so both objects then hold the
                // same list.
                this.Features = other.features;
                changed = true;
            }

            // True if any of the three values was replaced.
            return changed;
        }

        /// <summary>
        /// The fixed identifier returned by GetTypeIdentifier.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("CF7ABA53-E3A1-4603-9D81-C4DECA8AC979");

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // The factory creates an instance with name, description and features all null.
            return () => new SoftwareData();
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(SoftwareData) };
        }

        public override object Clone()
        {
            // The copy constructor gives the clone its own copy of the feature list.
            return new SoftwareData(this);
        }
    }
}
