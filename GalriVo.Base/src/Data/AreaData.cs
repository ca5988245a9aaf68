/*
 * Holds one editable name and follows the shared pattern. The Name setter routes changes through
 * SetValue with a callback that stores the value and raises OnPropertyChanged. Equals compares the
 * name under the current culture and then defers to the base class. Equalise copies a differing
 * name from another AreaData through the setter. Clone uses the copy constructor, and the
 * known-object members supply a fixed type identifier and a factory for blank instances.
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
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class AreaData :
        ObjectInEditable,
        IAreaData,
        IEquatable<AreaData>
    {
        /// <summary>
        /// GetTypeIdentifier returns this same Guid for every instance.
        /// </summary>
        static private readonly Guid TypeIdentifier = new Guid("A60A09C5-9124-4150-A486-E20AEEE76205");

        private string name;
        #region Public Properties

        [StringParameterTypeAttribute(
            Name = "AreaData_Name"
            ,
            ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Name
        {
            get { return name; }
            set
            {
                // The name is stored, and the notification raised, only if SetValue invokes the
                // callback.
                this.SetValue<string>(
                    name, value
                    ,
                    v =>
                    {
                        name = v;
                        OnPropertyChanged("Name");
                    }, "Name");
            }
        }

        #endregion

        public AreaData()
        {
            name = null;
        }

        public AreaData(IEditable inEditable)
            : base(inEditable)
        {
            name = null;
        }

        /// <summary>
        /// Copies the name directly, so building a copy raises no change notification. inAreaData
        /// must not be null.
        /// </summary>
        public AreaData(AreaData inAreaData)
            : base(inAreaData)
        {
            name = inAreaData.name;
        }

        public override string ToString()
        {
            return name;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as AreaData);
        }

        public override int GetHashCode()
        {
            // Identity-based, so the hash does not follow edits to Name.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #region IEquatable<AreaData> Members

        public bool Equals(AreaData other)
        {
            if (other == null)
                return false;

            // Null and an empty name are treated as different here.
            if (!string.Equals(name, other.name, StringComparison.CurrentCulture))
                return false;

            return base.Equals(other);
        }

        #endregion


        /// <summary>
        /// Returns false both when the names already match and when inOther is not an AreaData.
        /// Only a real copy of the name returns true.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            AreaData other = inOther as AreaData;
            if (other == null)
                return false;

            bool differ = false;
            if (!string.Equals(name, other.name, StringComparison.CurrentCulture))
            {
                this.Name = other.name;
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
            return () => new AreaData();
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(AreaData) };
        }

        #endregion


        #region ICloneable Members

        public override object Clone()
        {
            return new AreaData(this);
        }

        #endregion
    }
}
