/*
 * Data for a named visual: a single name, null until set. The Name setter routes through SetValue
 * with a callback that stores the field and raises the Name change notification. The constructors,
 * including the copy constructor that Clone uses, assign the field directly. Equals and Equalise
 * compare names with current-culture rules, so they agree on whether two names differ.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Properties;
using GalriVo.Base.Types;

namespace GalriVo.Base.UI.Visuals
{
    [DataContract]
    [KnownType("GetKnownType")]
    public class VisualData : ObjectInEditable, IEquatable<VisualData>
    {
        private string name;
        [StringParameterType(Name = "VisualData_Name", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Name
        {
            get { return name; }
            set
            {
                SetValue(name, value, (v) => { name = v; OnPropertyChanged("Name"); }, "Name");
            }
        }

        #region Constructors 

        public VisualData()
            : base()
        {
            this.name = null;
        }

        public VisualData(IEditable inEditable)
            : base(inEditable)
        {
            this.name = null;
        }

        public VisualData(VisualData inVisualData)
            : base(inVisualData)
        {
            this.name = inVisualData.name;
        }
        #endregion

        /////////////////////////////////////////////////////////////////
        #region Object overrides
        public override string ToString()
        {
            // Returns the name as is, so an unnamed instance prints as null.
            return name;
        }

        public override bool Equals(object obj)
        {
            var other = obj as VisualData;
            if (other == null) return false;
            return Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region Equals Etc ...

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Invoked by name through KnownType; returns all types from the current application
            // context's known-object factory.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public bool Equals(VisualData other)
        {
            if (other == null) return false;
            // Two null names match; null and an empty name do not.
            if (!string.Equals(this.name, other.name, StringComparison.CurrentCulture)) return false;
            return base.Equals(other);
        }

        /// <summary>
        /// Example: this instance's name is null and the other's is "Header", so Name is set to
        /// "Header" through the setter and true is returned. Equal names, or an argument that is
        /// not a VisualData, give false.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            var other = inOther as VisualData;
            if (other == null) return false;
            var ret = false;
            if (!string.Equals(this.name, other.name, StringComparison.CurrentCulture)) { 
                Name = other.name;
                ret = true;
            }
            return ret;
        }

        private static readonly Guid TypeIdentifier = new Guid("9954ED41-64A6-4E58-9DA0-58AEC1402B04");
        public override Guid GetTypeIdentifier()
        {
            return VisualData.TypeIdentifier;
        }
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new VisualData();
        }
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Ignores the reader and returns null.
            return reader => null;
        }
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(VisualData) };
        }
        public override object Clone()
        {
            return new VisualData(this);
        }

        #endregion
    }
}
