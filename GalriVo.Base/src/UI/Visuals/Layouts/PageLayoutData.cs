/*
 * Page layout settings holding just an orientation, which defaults to Vertical. The setter sends
 * changes through SetValue with a callback that stores the field and raises the Orientation change
 * notification. The constructors, including the copy constructor used by Clone, assign the field
 * directly. Equals compares orientation and then the base state; Equalise copies a differing
 * orientation through the setter.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Properties;
using GalriVo.Base.Types;

namespace GalriVo.Base.UI.Visuals.Layouts
{
    [DataContract]
    [KnownType("GetKnownType")]
    public class PageLayoutData : ObjectInEditable, IEquatable<PageLayoutData>
    {
        private Orientation orientation;
        [EnumParameterType(Name = "PageLayoutData_Orientation", ResourceType = typeof(Resources), EnumType = typeof(Orientation))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(Orientation.Vertical)]
        public Orientation Orientation
        {
            get { return orientation; }
            set
            {
                SetValue(orientation, value, (v) => { orientation = v; OnPropertyChanged("Orientation"); }, "Orientation");
            }
        }

        #region Constructors 

        public PageLayoutData()
            : base()
        {
            this.orientation = Orientation.Vertical;
        }

        public PageLayoutData(IEditable inEditable)
            : base(inEditable)
        {
            this.orientation = Orientation.Vertical;
        }

        /// <summary>
        /// Copy constructor that Clone relies on; it passes the source to the base copy
        /// constructor, then copies the orientation field.
        /// </summary>
        public PageLayoutData(PageLayoutData inPageLayoutData)
            : base(inPageLayoutData)
        {
            this.orientation = inPageLayoutData.orientation;
        }
        #endregion

        /////////////////////////////////////////////////////////////////
        #region Object overrides
        public override string ToString()
        {
            // Prints the enum member name, for example Vertical.
            return orientation.ToString();
        }

        public override bool Equals(object obj)
        {
            var other = obj as PageLayoutData;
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
            // Reached by name from the KnownType attribute; yields every type held by the current
            // application context's known-object factory.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public bool Equals(PageLayoutData other)
        {
            if (other == null) return false;
            if (this.orientation != other.orientation) return false;
            return base.Equals(other);
        }

        /// <summary>
        /// Returns true only when the orientation differed and was passed to the setter. An
        /// argument that is not a PageLayoutData returns false and changes nothing.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            var other = inOther as PageLayoutData;
            if (other == null) return false;
            var ret = false;
            if (this.orientation != other.orientation)
            {
                Orientation = other.orientation;
                ret = true;
            }
            return ret;
        }

        private static readonly Guid TypeIdentifier = new Guid("4148B3F5-8929-44DA-8A41-C37A3F46B958");
        public override Guid GetTypeIdentifier()
        {
            return PageLayoutData.TypeIdentifier;
        }
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new PageLayoutData();
        }
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => null;
        }
        public override Type[] GetKnownTypes()
        {
            // Lists the Orientation enum as well as the class.
            return new[] { typeof(PageLayoutData), typeof(Orientation) };
        }
        public override object Clone()
        {
            return new PageLayoutData(this);
        }

        #endregion
    }
}
