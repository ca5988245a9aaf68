/*
 * Layout settings for a document-style visual: an orientation that defaults to Vertical, and an
 * optional pagination value that starts as null. Both properties route writes through SetValue
 * with a callback that stores the field and raises a change notification; the constructors assign
 * the fields directly. Pagination travels in the data contract as an int, with -1 standing for
 * null, through PaginationToSerialize. Equalise copies the other instance's differing values
 * through the public setters and reports whether anything changed.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Parameters.Validation;
using GalriVo.Base.Properties;
using GalriVo.Base.Types;

namespace GalriVo.Base.UI.Visuals.Layouts
{
    [DataContract]
    [KnownType("GetKnownType")]
    public class DocumentLayoutData : ObjectInEditable, IEquatable<DocumentLayoutData>
    {
        private Orientation orientation;
        [EnumParameterType(Name = "DocumentLayoutData_Orientation", ResourceType = typeof(Resources), EnumType = typeof(Orientation))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(Orientation.Vertical)]
        public Orientation Orientation
        {
            get { return orientation; }
            set
            {
                // The lambda does the actual store and the Orientation change notification;
                // SetValue receives the old value, the new value and the property name.
                SetValue(orientation, value, (v) => { orientation = v; OnPropertyChanged("Orientation"); }, "Orientation");
            }
        }
        private int? pagination;
        /// <summary>
        /// Excluded from serialization itself; PaginationToSerialize carries its value under the
        /// member name Pagination.
        /// </summary>
        [IntegerNullableParameterType(Name = "DocumentLayoutData_Pagination", ResourceType = typeof(Resources), Increment = 1, Min = Minimum.EqualsOrSuperiorThan, MinValue = 0)]
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public int? Pagination
        {
            get { return pagination; }
            set
            {
                SetValue(pagination, value, (v) => { pagination = v; OnPropertyChanged("Pagination"); }, "Pagination");
            }
        }
        [DataMember(Name = "Pagination")]
        [IgnoreEntityFramework]
        public int PaginationToSerialize
        {
            // Maps null to -1 on write: null gives -1 and 4 gives 4. The parameter attribute above
            // declares 0 as the minimum, so -1 lies outside that range.
            get { return Pagination.HasValue ? Pagination.Value : -1; }
            // Reading -1 restores null. Any other number, including other negatives, is stored as
            // is through the Pagination setter.
            set { if (value == -1) Pagination = null; else Pagination = value; }
        }

        #region Constructors 

        public DocumentLayoutData()
            : base()
        {
            // Fields are set directly, bypassing SetValue, so construction raises no change
            // notification.
            this.orientation = Orientation.Vertical;
            this.pagination = null;
        }

        public DocumentLayoutData(IEditable inEditable)
            : base(inEditable)
        {
            this.orientation = Orientation.Vertical;
            this.pagination = null;
        }

        public DocumentLayoutData(DocumentLayoutData inDocumentLayoutData)
            : base(inDocumentLayoutData)
        {
            this.orientation = inDocumentLayoutData.orientation;
            this.pagination = inDocumentLayoutData.pagination;
        }
        #endregion

        /////////////////////////////////////////////////////////////////
        #region Object overrides
        public override string ToString()
        {
            return orientation.ToString();
        }

        public override bool Equals(object obj)
        {
            var other = obj as DocumentLayoutData;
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
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public bool Equals(DocumentLayoutData other)
        {
            if (other == null) return false;
            if (this.orientation != other.orientation) return false;
            // Nullable comparison: null equals null, null differs from any number, and 0 differs
            // from null.
            if (this.pagination != other.pagination) return false;
            return base.Equals(other);
        }

        /// <summary>
        /// Example: this instance is Vertical with pagination null and the other is Vertical with
        /// pagination 2. Pagination is set to 2 through the setter and the method returns true. An
        /// argument that is not a DocumentLayoutData returns false and changes nothing.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            var other = inOther as DocumentLayoutData;
            if (other == null) return false;
            var ret = false;
            if (this.orientation != other.orientation)
            {
                Orientation = other.orientation;
                ret = true;
            }
            if (this.pagination != other.pagination)
            {
                Pagination = other.pagination;
                ret = true;
            }
            return ret;
        }

        private static readonly Guid TypeIdentifier = new Guid("157E8E46-EC81-4A96-ABF4-8D50A42CA512");
        public override Guid GetTypeIdentifier()
        {
            return DocumentLayoutData.TypeIdentifier;
        }
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new DocumentLayoutData();
        }
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => null;
        }
        public override Type[] GetKnownTypes()
        {
            // Includes the Orientation enum along with the class itself.
            return new[] { typeof(DocumentLayoutData), typeof(Orientation) };
        }
        public override object Clone()
        {
            return new DocumentLayoutData(this);
        }

        #endregion
    }
}
