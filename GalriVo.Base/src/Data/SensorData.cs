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
    /// Data contract for a sensor: its name. It follows the same setter, equality and Equalise
    /// pattern as the other record types.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class SensorData :
        ObjectInEditable,
        ISensorData,
        IEquatable<SensorData>
    {
        /// <summary>
        /// Returned by GetTypeIdentifier. Keep the literal fixed so the identifier stays the same
        /// across builds.
        /// </summary>
        static private readonly Guid TypeIdentifier = new Guid("5C2E8E47-3B1D-4F7B-9A53-8E0F3C6B2D71");

        private string name;
        #region Public Properties

        /// <summary>
        /// The display name comes from the SensorData_Name key in Resources, so that key must exist
        /// there.
        /// </summary>
        [StringParameterTypeAttribute(
            Name = "SensorData_Name"
            ,
            ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Name
        {
            get { return name; }
            set
            {
                // SetValue receives the old value, the new value, the apply callback and the
                // property name. The name string must match the property.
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

        public SensorData()
        {
            name = null;
        }

        /// <summary>
        /// Creates a new instance with the name of any ISensorData.
        /// </summary>
        public SensorData(ISensorData inSensorData)
        {
            name = inSensorData.Name;
        }

        /// <summary>
        /// Copy constructor used by Clone. It writes the field directly, so it raises no change
        /// notification.
        /// </summary>
        public SensorData(SensorData inSensorData)
            : base(inSensorData)
        {
            name = inSensorData.name;
        }

        /// <summary>
        /// This returns null while no name has been set.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SensorData);
        }

        /// <summary>
        /// The hash is based on the instance, not on Name.
        /// </summary>
        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #region IEquatable<SensorData> Members

        public bool Equals(SensorData other)
        {
            if (other == null)
                return false;

            // This is a culture-sensitive comparison. Null equals only null.
            if (!string.Equals(name, other.name, StringComparison.CurrentCulture))
                return false;

            return base.Equals(other);
        }

        #endregion


        /// <summary>
        /// Copies Name through its setter when it differs and then returns true. It returns false
        /// for null or non-SensorData input. Base state is left untouched.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            SensorData other = inOther as SensorData;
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
            return () => new SensorData();
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(SensorData) };
        }

        #endregion


        #region ICloneable Members

        public override object Clone()
        {
            return new SensorData(this);
        }

        #endregion
    }
}
