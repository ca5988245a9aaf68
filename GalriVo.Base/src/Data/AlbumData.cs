using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Parameters;
using GalriVo.Base.Properties;
using GalriVo.Base.RW.Serializers;
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;
using GalriVo.Base.Types;
using System.Collections.Generic;

namespace GalriVo.Base.Data
{
    /// <summary>
    /// Represents a customized ObjectInEditable.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class AlbumData : ObjectInEditable, 
        IAlbumData,
        IEquatable<AlbumData>
    {
        /// <summary>
        /// This is a fixed identity for the type in the known-object registry, so it must stay the
        /// same for existing data to keep resolving.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("FA311BBD-3C77-41C4-BC94-E5A4942C5951");

        private string name;
        /// <summary>
        /// The name of the album.
        /// </summary>
        [StringParameterType(Name = "AlbumData_Name", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        [System.ComponentModel.DefaultValue(null)]
        public string Name
        {
            get { return name; }
            // SetValue receives the old value, the new value and an apply callback that assigns
            // the field and raises the change notification; the property name is passed as the
            // last argument.
            set { SetValue(name, value,
                v =>
                {
                    name = v;
                    OnPropertyChanged("Name");
                }, "Name"); }
        }

        private string sortName;
        /// <summary>
        /// The name used to sort the album.
        /// </summary>
        [StringParameterType(Name = "AlbumData_Name", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        [System.ComponentModel.DefaultValue(null)]
        public string SortName
        {
            get { return sortName; }
            set
            {
                SetValue(sortName, value,
                v =>
                {
                    sortName = v;
                    OnPropertyChanged("SortName");
                }, "SortName");
            }
        }

        private int year;
        /// <summary>
        /// The year the album was realeased.
        /// </summary>
        [YearParameterType(Name = "AlbumData_Year", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        [System.ComponentModel.DefaultValue(null)]
        public int Year
        {
            get { return year; }
            set
            {
                SetValue(year, value,
                v =>
                {
                    year = v;
                    OnPropertyChanged("Year");
                }, "Year");
            }
        }
        
        private byte[] cover;
        [DataMember]
        public byte[] Cover
        {
            get { return cover; }
            set
            {
                SetValue(cover, value,
                v =>
                {
                    cover = v;
                    OnPropertyChanged("Cover");
                }, "Cover");
            }
        }

        /// <summary>
        /// Creates a new instance of the class.
        /// </summary>
        public AlbumData()
        {
            name = null;
            sortName = null;
            year = 0;
            // The cover starts as an empty array rather than null. Equals treats an empty cover as
            // different from a null one.
            cover = new byte[0];
        }

        /// <summary>
        /// Creates a new instance of the class by copying an existing instance.
        /// </summary>
        /// <param name="inEditable"></param>
        public AlbumData(IEditable inEditable)
            : base(inEditable)
        {
            // This constructor copies only the base state; the album fields start empty, just as
            // they do in the parameterless constructor.
            name = null;
            sortName = null;
            year = 0;
            cover = new byte[0];
        }

        /// <summary>
        /// Creates a new instance of the class by copying an existing instance.
        /// </summary>
        /// <param name="inAlbumData"></param>
        public AlbumData(AlbumData inAlbumData)
            : base(inAlbumData)
        {
            // Strings are immutable, so sharing the references with the source is enough.
            name = inAlbumData.name;
            sortName = inAlbumData.sortName;
            year = inAlbumData.year;
            // The cover is cloned so that the copy and the source never share one byte array; a
            // null cover becomes an empty array.
            cover = inAlbumData.cover != null ? (byte[])inAlbumData.cover.Clone() : new byte[0];
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // This returns the album name, which may be null.
            return name;
        }

        /// <summary>Determines whether the specified object is equal to the current object.</summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as AlbumData); // use Equals method below
        }

        /// <summary>Serves as the default hash function. </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // The hash is based on object identity rather than on the compared fields, so two
            // albums that are Equal can still hash differently in a dictionary or set.
            return RuntimeHelpers.GetHashCode(this);
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            ApplicationContext context = ApplicationContext.Current;
            return context.KnownObjectFactory.GetAll();
        }

        /// <summary>Determines whether the specified object is equal to the current object.</summary>
        /// <param name="other"> An object to compare with this object.</param>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
        public bool Equals(AlbumData other)
        {
            if (other == null) return false;
            if (!string.Equals(name, other.name, StringComparison.CurrentCulture)) return false;
            if (!string.Equals(sortName, other.sortName, StringComparison.CurrentCulture)) return false;
            if (year != other.year) return false;
            // Cover arrays are compared element by element, so two distinct arrays with the same
            // bytes count as equal; a null cover equals only another null cover.
            if (!StructuralComparisons.StructuralEqualityComparer.Equals(cover, other.cover)) return false;
            // The album fields are checked first, so the base comparison runs only when all of
            // them already match.
            return base.Equals(other);
        }

        /// <summary>
        /// Only the album's own fields are merged here; state held by the base object is not copied
        /// by this method.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            AlbumData other = inOther as AlbumData;

            if (other == null)
            {
                return false;
            }

            bool modified = false;

            // Each field is assigned through its property so that the change is undoable and
            // raises a notification; fields that already match are left untouched and record
            // nothing.
            if (!string.Equals(name, other.name, StringComparison.CurrentCulture)) { Name = other.name; modified = true; }
            if (!string.Equals(sortName, other.sortName, StringComparison.CurrentCulture)) { SortName = other.sortName; modified = true; }
            if (year != other.year) { Year = other.year; modified = true; }

            // The other record's cover array is assigned directly, not copied, so after merging
            // both records share the same array.
            if (!StructuralComparisons.StructuralEqualityComparer.Equals(cover, other.cover)) { Cover = other.cover; modified = true; }
            // This is true only if at least one field was changed; a non-album argument returns
            // false and changes nothing.
            return modified;
        }

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return delegate () { return new AlbumData(); };
        }

        public override Type[] GetKnownTypes()
        {
            return (new Type[] { typeof(AlbumData) });
        }

        public override Object Clone()
        {
            return new AlbumData(this);
        }
    }
}
