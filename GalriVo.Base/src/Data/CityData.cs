/*
 * Holds a city's name and zip code as an editable record serialized through data contracts, each
 * string tagged with a StringParameterType attribute keyed into Resources. Setters route through
 * the base SetValue, whose delegate stores the field and raises PropertyChanged. Equals compares
 * both strings under current-culture rules and then defers to the base. Equalise copies the
 * differing strings through the setters and reports whether anything changed. ToString joins the
 * zip code and name, and Clone copies the record through the copy constructor.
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
using GalriVo.Base.Properties;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.Data
{

    /// <summary>
    /// CityData Data class for CityData.
    /// </summary>
    [DataContract()]
    [KnownType("GetKnownType")]
    public sealed class CityData : ObjectInEditable, IEquatable<CityData>
    {
        private string name;
        private string zipCode;

        /// <summary>
        /// A null name is omitted from serialized output because EmitDefaultValue is false.
        /// </summary>
        [StringParameterType(Name = "CityData_Name", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                SetValue(name, value, delegate (string v)
                {
                    name = v;
                    OnPropertyChanged("Name");

                }, "Name");
            }
        }

        [StringParameterType(Name = "CityData_ZipCode", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string ZipCode
        {
            get
            {
                return zipCode;
            }
            set
            {
                SetValue(zipCode, value, delegate (string v)
                {
                    zipCode = v;
                    OnPropertyChanged("ZipCode");

                }, "ZipCode");
            }
        }


        /// <summary>
        /// Default constructor.
        /// </summary>
        public CityData() : base()
        {
            name = null;
            zipCode = null;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CityData(IEditable inEditable)
            : base(inEditable)
        {
            name = null;
            zipCode = null;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inCityData"></param>
        public CityData(CityData inCityData)
            : base(inCityData)
        {
            // Strings are immutable, so copying the references gives an independent copy.
            name = inCityData.name;
            zipCode = inCityData.zipCode;
        }

        /// <summary>
        /// ToString method.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Zip code first, then a space and the name: "75001" and "Paris" give "75001 Paris". A
            // null part becomes empty, so two nulls give a single space.
            return zipCode + " " + name;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as CityData);
        }

        public override int GetHashCode()
        {
            // The identity hash of this instance, unaffected by changes to Name or ZipCode.
            return RuntimeHelpers.GetHashCode(this);
        }

        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            // Supplies the serializer's known types from the application's known-object factory.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public bool Equals(CityData other)
        {
            if (other == null)
            {
                return (false);
            }
            // Comparisons are current-culture and null-aware; the first mismatch returns false,
            // and the base decides only when both strings match.
            if (!String.Equals(name, other.name, StringComparison.CurrentCulture))
            {
                return (false);
            }
            if (!String.Equals(zipCode, other.zipCode, StringComparison.CurrentCulture))
            {
                return (false);
            }
            return (base.Equals(other));
        }

        public override bool Equalise(Object inOther)
        {
            // Null or another type returns false and changes nothing.
            CityData lOther = inOther as CityData;
            if (lOther == null)
            {
                return (false);
            }
            Boolean lIsEqualise = false;
            if (!String.Equals(name, lOther.name, StringComparison.CurrentCulture))
            {
                // Assigning through the property keeps SetValue and change notification in the
                // path.
                Name = lOther.name;
                lIsEqualise = true;
            }
            if (!String.Equals(zipCode, lOther.zipCode, StringComparison.CurrentCulture))
            {
                ZipCode = lOther.zipCode;
                lIsEqualise = true;
            }
            // True when either string was copied.
            return (lIsEqualise);
        }

        public override Guid GetTypeIdentifier()
        {
            return (TypeIdentifier);
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return delegate ()
            {
                // Creates a default instance with no owning editable, used by the known-object
                // factory.
                return new CityData();
            };
        }

        public override Type[] GetKnownTypes()
        {
            return (new Type[] {
                typeof(CityData)});
        }

        /// <summary>
        /// Overrides. 
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            return (new CityData(this));
        }

        /// <summary>
        /// Shared by all CityData instances and returned by GetTypeIdentifier.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("BB5D288A-E340-49FD-A82C-EBC58C52A541");
    }
}
