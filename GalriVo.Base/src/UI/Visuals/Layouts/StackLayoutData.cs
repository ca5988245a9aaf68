/*
 * Holds the settings for a stack layout: an orientation plus a horizontal and a vertical
 * alignment, defaulting to vertical and centred. The values are persisted through DataContract
 * serialisation, and each setter hands storage and change notification to SetValue. Equality
 * covers the three fields and then the base, Equalise copies differing values through the setters,
 * and Clone uses the copy constructor. A fixed Guid and factory delegates identify and create the
 * type for the known-object system.
 */
using System;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.Types;

namespace GalriVo.Base.UI.Visuals.Layouts
{
    [DataContract]
    [KnownType("GetKnownType")]
    public class StackLayoutData : ObjectInEditable, IEquatable<StackLayoutData>
    {
        /// <summary>
        /// Identifies this type to the known-object system through GetTypeIdentifier; persisted
        /// data tagged with it depends on the value never changing.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("3F2A0BE8-195D-422E-87E9-138A8B2852EA");

        #region Public properties

        /// <summary>
        /// EmitDefaultValue = false drops only the enum's zero value. A member missing from
        /// data-contract input leaves the field at zero, because initialisers are not run.
        /// </summary>
        private Orientation orientation = Orientation.Vertical;
        [EnumParameterType(Name = "StackLayoutData_Orientation", ResourceType = typeof (Properties.Resources), EnumType = typeof (Orientation))]
        [DataMember(EmitDefaultValue = false)]
        [System.ComponentModel.DefaultValue(Orientation.Vertical)]
        public Orientation Orientation
        {
            get { return orientation; }
            set
            {
                // The field is set and the change raised only if SetValue invokes this callback.
                SetValue(orientation, value, v =>
                                                 {
                                                     orientation = v;
                                                     OnPropertyChanged("Orientation");
                                                 }, "Orientation");
            }
        }

        private HorizontalAlignment horizontalAlignment = HorizontalAlignment.Center;
        [EnumParameterType(Name = "StackLayoutData_HorizontalAlignment", ResourceType = typeof(Properties.Resources), EnumType = typeof(HorizontalAlignment))]
        [DataMember(EmitDefaultValue = false)]
        [System.ComponentModel.DefaultValue(HorizontalAlignment.Center)]
        public HorizontalAlignment HorizontalAlignment
        {
            get { return horizontalAlignment; }
            set
            {
                SetValue(horizontalAlignment, value, v =>
                {
                    horizontalAlignment = v;
                    OnPropertyChanged("HorizontalAlignment");
                }, "HorizontalAlignment");
            }
        }

        private VerticalAlignment verticalAlignment = VerticalAlignment.Center;
        [EnumParameterType(Name = "StackLayoutData_VerticalAlignment", ResourceType = typeof(Properties.Resources), EnumType = typeof(VerticalAlignment))]
        [DataMember(EmitDefaultValue = false)]
        [System.ComponentModel.DefaultValue(VerticalAlignment.Center)]
        public VerticalAlignment VerticalAlignment
        {
            get { return verticalAlignment; }
            set
            {
                SetValue(verticalAlignment, value, v =>
                {
                    verticalAlignment = v;
                    OnPropertyChanged("VerticalAlignment");
                }, "VerticalAlignment");
            }
        }

        #endregion // Public properties

        #region Public constructors

        public StackLayoutData() { }
        public StackLayoutData(IEditable inEditable) : base(inEditable) { }
        /// <summary>
        /// Copies the three values straight into the fields, skipping SetValue and change
        /// notifications.
        /// </summary>
        public StackLayoutData(StackLayoutData inStackLayoutData) : base(inStackLayoutData)
        {
            orientation = inStackLayoutData.orientation;
            horizontalAlignment = inStackLayoutData.horizontalAlignment;
            verticalAlignment = inStackLayoutData.verticalAlignment;
        }

        #endregion // Public constructors

        #region Public methods

        public override String ToString()
        {
            // Shows only the orientation, so layouts that differ only in alignment print alike.
            return orientation.ToString();
        }

        public override Boolean Equals(Object obj)
        {
            StackLayoutData classObj = obj as StackLayoutData;
            if (classObj == null) { return false; }
            else { return Equals(classObj); }
        }

        public override Int32 GetHashCode()
        {
            // The hash is based on object identity, not on the fields Equals compares.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        #endregion // Public methods

        #region Static methods

        [Preserve]
        static System.Collections.Generic.IEnumerable<System.Type> GetKnownType()
        {
            // The KnownType attribute refers to this method by name; it returns every type held by
            // the application's known-object factory.
            return Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion // Static methods

        #region IEquatable<StackLayoutData>

        /// <summary>
        /// Expects a non-null other; all three enum fields must match before the base comparison is
        /// consulted.
        /// </summary>
        public Boolean Equals(StackLayoutData other)
        {
            if (orientation != other.orientation) { return false; }
            if (horizontalAlignment != other.horizontalAlignment) { return false; }
            if (verticalAlignment != other.verticalAlignment) { return false; }
            return base.Equals(other);
        }

        #endregion // IEquatable<StackLayoutData>

        #region IEqualisable

        /// <summary>
        /// Example: when other differs only in horizontal alignment, HorizontalAlignment is set
        /// through its setter, which raises its change, and the result is true. Null or another
        /// type returns false without changes.
        /// </summary>
        public override Boolean Equalise(Object inOther)
        {
            StackLayoutData other = inOther as StackLayoutData;
            if (other == null) { return false; }
            Boolean equalised = false;
            if (orientation != other.orientation)
            {
                Orientation = other.orientation;
                equalised = true;
            }
            if (horizontalAlignment != other.horizontalAlignment)
            {
                HorizontalAlignment = other.horizontalAlignment;
                equalised = true;
            }
            if (verticalAlignment != other.verticalAlignment)
            {
                VerticalAlignment = other.verticalAlignment;
                equalised = true;
            }
            return equalised;
        }

        #endregion // IEqualisable

        #region IObjectInEditable implementation

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Creates an instance with vertical orientation and centred alignment.
            return () => new StackLayoutData();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => null;
        }

        public override Type[] GetKnownTypes()
        {
            // This class plus the three enum types its properties use.
            return new Type[]
                       {
                           typeof (StackLayoutData),
                           typeof(Orientation),
                           typeof(HorizontalAlignment),
                           typeof(VerticalAlignment)
                       };
        }

        #endregion // IObjectInEditable implementation

        #region ICloneable

        public override Object Clone()
        {
            // Returns a new instance built by the copy constructor with the same three settings.
            return new StackLayoutData(this);
        }

        #endregion // ICloneable
    }
}
