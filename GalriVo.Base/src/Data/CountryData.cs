/*
 * Holds a country's name, sub-name and language tag as an editable record serialized through data
 * contracts, with the language defaulting to "fr-FR". Setters pass through the base SetValue with
 * a delegate that stores the field and raises PropertyChanged. Equals compares the two names under
 * current-culture rules but the language ordinally, then defers to the base. Equalise applies the
 * same comparisons to decide which values to copy through the setters. ToString shows the name
 * with the language in parentheses, and Clone copies the record through the copy constructor.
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
    /// CountryData Data class for CountryData.
    /// </summary>
    [DataContract()]
    [KnownType("GetKnownType")]
    public sealed class CountryData : ObjectInEditable, IEquatable<CountryData>
    {
        private string name;
        private string subName;
        private string language;

        /// <summary>
        /// Explicit data member names fix the serialized element names; Name and SubName match
        /// their properties.
        /// </summary>
        [StringParameterType(Name = "CountryData_Name", ResourceType = typeof(Resources))]
        [DataMember(Name = "Name", EmitDefaultValue = false)]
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

        [StringParameterType(Name = "CountryData_SubName", ResourceType = typeof(Resources))]
        [DataMember(Name = "SubName", EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string SubName
        {
            get
            {
                return subName;
            }
            set
            {
                SetValue(subName, value, delegate (string v)
                {
                    subName = v;
                    OnPropertyChanged("SubName");

                }, "SubName");
            }
        }

        /// <summary>
        /// Serialized as "Lang", not "Language", so stored data uses that element name. With
        /// EmitDefaultValue false, only a null language is dropped; the "fr-FR" default is still
        /// written.
        /// </summary>
        [StringParameterType(Name = "CountryData_Language", ResourceType = typeof(Resources))]
        [DataMember(Name = "Lang", EmitDefaultValue = false)]
        [DefaultValue("fr-FR")]
        public string Language
        {
            get
            {
                return language;
            }
            set
            {
                SetValue(language, value, delegate (string v)
                {
                    language = v;
                    OnPropertyChanged("Language");

                }, "Language");
            }
        }


        /// <summary>
        /// Default constructor.
        /// </summary>
        public CountryData() : base()
        {
            // Both constructors start the language at "fr-FR", matching the DefaultValue
            // attribute, and the names at null.
            name = null;
            subName = null;
            language = "fr-FR";
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CountryData(IEditable inEditable)
            : base(inEditable)
        {
            name = null;
            subName = null;
            language = "fr-FR";
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inCountryData"></param>
        public CountryData(CountryData inCountryData)
            : base(inCountryData)
        {
            name = inCountryData.name;
            subName = inCountryData.subName;
            // All three fields are immutable strings, so the copy shares no mutable state with the
            // source.
            language = inCountryData.language;
        }

        /// <summary>
        /// ToString method.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Name, then the language in parentheses with no space: "Spain" and "es-ES" give
            // "Spain(es-ES)". A null name with the default language gives just "(fr-FR)".
            return (name + "(" + language + ")");
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as CountryData);
        }

        public override int GetHashCode()
        {
            // The identity hash of this instance; setting any property leaves it unchanged.
            return RuntimeHelpers.GetHashCode(this);
        }

        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            // Supplies the serializer's known types from the application's known-object factory.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public bool Equals(CountryData other)
        {
            if (other == null)
            {
                return (false);
            }
            // Names compare under the current culture, and null matches only null.
            if (!String.Equals(name, other.name, StringComparison.CurrentCulture))
            {
                return (false);
            }
            if (!String.Equals(subName, other.subName, StringComparison.CurrentCulture))
            {
                return (false);
            }
            // The language tag compares ordinally, so case matters: "fr-fr" and "fr-FR" count as
            // different.
            if (!String.Equals(language, other.language, StringComparison.Ordinal))
            {
                return (false);
            }
            // The base comparison runs only once all three strings match.
            return (base.Equals(other));
        }

        public override bool Equalise(Object inOther)
        {
            // A null or non-CountryData argument returns false without changes.
            CountryData lOther = inOther as CountryData;
            if (lOther == null)
            {
                return (false);
            }
            Boolean lIsEqualise = false;
            if (!String.Equals(name, lOther.name, StringComparison.CurrentCulture))
            {
                Name = lOther.name;
                lIsEqualise = true;
            }
            if (!String.Equals(subName, lOther.subName, StringComparison.CurrentCulture))
            {
                SubName = lOther.subName;
                lIsEqualise = true;
            }
            // Uses the same ordinal rule as Equals, so a language differing only in case is
            // copied.
            if (!String.Equals(language, lOther.language, StringComparison.Ordinal))
            {
                Language = lOther.language;
                lIsEqualise = true;
            }
            // True when any of the three values was copied.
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
                // Creates a default country with no owning editable and a language of "fr-FR", for
                // the known-object factory.
                return new CountryData();
            };
        }

        public override Type[] GetKnownTypes()
        {
            return (new Type[] {
                typeof(CountryData)});
        }

        /// <summary>
        /// Overrides. 
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            return (new CountryData(this));
        }

        /// <summary>
        /// One identifier for all CountryData instances, returned by GetTypeIdentifier.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("43E0074D-C4AE-435A-9854-0092981AC4D4");
    }
}
