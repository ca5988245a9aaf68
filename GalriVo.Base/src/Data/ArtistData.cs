/*
 * Holds an artist's name and sort name as an editable record serialized through data contracts.
 * Each setter passes its old and new values to the base SetValue, along with a delegate that
 * stores the field and raises PropertyChanged. Equals compares both strings under current-culture
 * rules and then defers to the base. Equalise copies over only the differing values through the
 * setters and reports whether anything changed. Clone, the type identifier, the known-type list
 * and the factory delegate let the serializer and the known-object factory create and copy
 * instances.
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
    /// ArtistData Data class for ArtistData.
    /// </summary>
    [DataContract()]
    [KnownType("GetKnownType")]
    public sealed class ArtistData : ObjectInEditable, IArtistData, IEquatable<ArtistData>
    {
        private string name;
        private string sortName;

        /// <summary>
        /// With EmitDefaultValue false, a null name is left out of the serialized output.
        /// </summary>
        [StringParameterType(Name = "ArtistData_Name", ResourceType = typeof(Resources))]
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
                    // The string must match the property name exactly, or listeners watching Name
                    // miss the change.
                    OnPropertyChanged("Name");

                }, "Name");
            }
        }

        [StringParameterType(Name = "ArtistData_Name", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string SortName
        {
            get
            {
                return sortName;
            }
            set
            {
                SetValue(sortName, value, delegate (string v)
                {
                    sortName = v;
                    OnPropertyChanged("SortName");

                }, "SortName");
            }
        }


        /// <summary>
        /// Default constructor.
        /// </summary>
        public ArtistData() : base()
        {
            name = null;
            sortName = null;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ArtistData(IEditable inEditable)
            : base(inEditable)
        {
            name = null;
            sortName = null;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inArtistData"></param>
        public ArtistData(ArtistData inArtistData)
            : base(inArtistData)
        {
            // Strings are immutable, so sharing the references gives an independent copy of these
            // two fields; base state is copied by the base constructor.
            name = inArtistData.name;
            sortName = inArtistData.sortName;
        }

        /// <summary>
        /// ToString method.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // May return null when no name has been set.
            return name;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ArtistData);
        }

        public override int GetHashCode()
        {
            // The runtime's identity hash for this instance, so it does not change when Name or
            // SortName is set.
            return RuntimeHelpers.GetHashCode(this);
        }

        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            // Called by the data contract serializer through the KnownType attribute; it returns
            // every type the application's known-object factory holds.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public bool Equals(ArtistData other)
        {
            if (other == null)
            {
                return (false);
            }
            // Comparison is current-culture and null-aware: two nulls match, but null and a string
            // don't. The first mismatch ends the check, and the base comparison decides only when
            // both strings match.
            if (!String.Equals(name, other.name, StringComparison.CurrentCulture))
            {
                return (false);
            }
            if (!String.Equals(sortName, other.sortName, StringComparison.CurrentCulture))
            {
                return (false);
            }
            return (base.Equals(other));
        }

        public override bool Equalise(Object inOther)
        {
            // A null or non-ArtistData argument returns false and changes nothing.
            ArtistData lOther = inOther as ArtistData;
            if (lOther == null)
            {
                return (false);
            }
            Boolean lIsEqualise = false;
            if (!String.Equals(name, lOther.name, StringComparison.CurrentCulture))
            {
                // Assigning through the property rather than the field keeps SetValue and change
                // notification in the path.
                Name = lOther.name;
                lIsEqualise = true;
            }
            if (!String.Equals(sortName, lOther.sortName, StringComparison.CurrentCulture))
            {
                SortName = lOther.sortName;
                lIsEqualise = true;
            }
            // True when at least one field was copied; only this class's two fields are brought in
            // line here.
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
                // Builds an instance with the default constructor, so it has no owning editable
                // and both names are null.
                return new ArtistData();
            };
        }

        public override Type[] GetKnownTypes()
        {
            return (new Type[] {
                typeof(ArtistData)});
        }

        /// <summary>
        /// Overrides. 
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            return (new ArtistData(this));
        }

        /// <summary>
        /// The same value for every instance, returned by GetTypeIdentifier.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("804111C6-1822-48A9-B379-C389F928C526");
    }
}
