/*
 * Holds a chart's title and description as an editable object that can be serialized by data
 * contract, compared, cloned and made equal to another instance. Each property setter passes
 * SetValue the old value, the new value, a callback that stores the field and raises the change,
 * and the property name. Equalise aligns one instance with another through those setters so
 * notifications fire, while Clone goes through the copy constructor. The known-object members
 * supply a type identifier, a parameterless factory and the known types used for serialization.
 */
using System;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.Types;

namespace GalriVo.Base.UI.Visuals.Charts
{
    /// <summary>
    /// Editable chart header data: a title and a description.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class ChartData : ObjectInEditable, IEquatable<ChartData>
    {
        /// <summary>
        /// Stable identifier returned by GetTypeIdentifier; keep it unchanged for stored objects to
        /// resolve.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("5518992B-4120-4A76-BCF3-A2D9F736D593");

        #region Public properties

        private string title = null;
        /// <summary>
        /// With EmitDefaultValue false, a null Title is left out of serialized output; the
        /// DefaultValue of null matches the field's initial value.
        /// </summary>
        [StringParameterType(Name = "ChartData_Title", ResourceType = typeof(Properties.Resources))]
        [DataMember(EmitDefaultValue = false)]
        [System.ComponentModel.DefaultValue(null)]
        public String Title
        {
            get { return title; }
            set
            {
                // The field is written only inside the callback, so SetValue decides whether the
                // value is stored and the change is raised.
                SetValue(title, value, v =>
                {
                    title = v;
                    OnPropertyChanged("Title");
                }, "Title");
            }
        }

        private string description = null;
        [StringParameterType(Name = "ChartData_Description", ResourceType = typeof(Properties.Resources))]
        [DataMember(EmitDefaultValue = false)]
        [System.ComponentModel.DefaultValue(null)]
        public String Description
        {
            get { return description; }
            set
            {
                // Same pattern as Title; the name passed last matches the name raised in the
                // callback.
                SetValue(description, value, v =>
                {
                    description = v;
                    OnPropertyChanged("Description");
                }, "Description");
            }
        }

        #endregion // Public properties

        #region Public constructors

        /// <summary>
        /// Called by the known-object factory delegate below; both strings start null.
        /// </summary>
        public ChartData() { }
        /// <summary>
        /// Hands the editable to the base constructor; title and description stay null.
        /// </summary>
        public ChartData(IEditable inEditable) : base(inEditable) { }
        /// <summary>
        /// Copy constructor used by Clone; strings are immutable, so copying the references is
        /// enough.
        /// </summary>
        public ChartData(ChartData inChartData) : base(inChartData)
        {
            title = inChartData.title;
            description = inChartData.description;
        }

        #endregion // Public constructors

        #region Public methods

        public override String ToString()
        {
            // Returns null when no title is set.
            return title;
        }

        public override Boolean Equals(Object obj)
        {
            // The as cast gives null for a null argument or any non-ChartData object, so both
            // return false before the typed Equals, which would dereference its argument.
            ChartData classObj = obj as ChartData;
            if (classObj == null) { return false; }
            else { return Equals(classObj); }
        }

        /// <summary>
        /// Identity-based hash, unlike the value-based Equals above.
        /// </summary>
        public override Int32 GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        #endregion // Public methods

        #region Static methods

        [Preserve]
        static System.Collections.Generic.IEnumerable<System.Type> GetKnownType()
        {
            // Resolved by name through the KnownType attribute; returns whatever the current
            // application context's known-object factory lists, not only ChartData.
            return Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion // Static methods

        #region IEquatable<ChartData>

        /// <summary>
        /// Assumes other is not null; both strings use culture-aware comparison and two nulls are
        /// equal.
        /// </summary>
        public Boolean Equals(ChartData other)
        {
            // Culture-aware comparison is case-sensitive, so titles "Sales" and "sales" make the
            // instances unequal.
            if (!String.Equals(title, other.title, StringComparison.CurrentCulture)) { return false; }
            if (!String.Equals(description, other.description, StringComparison.CurrentCulture)) { return false; }
            // Runs only after both strings match, so inherited state also counts toward equality.
            return base.Equals(other);
        }

        #endregion // IEquatable<ChartData>

        #region IEqualisable

        /// <summary>
        /// Copies differing strings through the setters so notifications fire; false for null or a
        /// different type.
        /// </summary>
        public override Boolean Equalise(Object inOther)
        {
            ChartData other = inOther as ChartData;
            if (other == null) { return false; }
            // Stays false when both strings already match, so equalising identical objects reports
            // no change and raises nothing.
            Boolean equalised = false;
            if (!String.Equals(title, other.title, StringComparison.CurrentCulture))
            {
                // Title is handled before Description, so its notification comes first when both
                // differ.
                Title = other.title;
                equalised = true;
            }
            if (!String.Equals(description, other.description, StringComparison.CurrentCulture))
            {
                Description = other.description;
                equalised = true;
            }
            return equalised;
        }

        #endregion // IEqualisable

        #region IObjectInEditable implementation

        public override Guid GetTypeIdentifier()
        {
            // Every instance returns the same GUID because the field is static readonly.
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Creates an empty instance through the parameterless constructor for the known-object
            // registry.
            return () => new ChartData();
        }

        /// <summary>
        /// Reader-based creation yields null for this type.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => null;
        }

        /// <summary>
        /// Only ChartData is listed, since its serialized members are plain strings.
        /// </summary>
        public override Type[] GetKnownTypes()
        {
            return new Type[]
                       {
                           typeof(ChartData)
                       };
        }

        #endregion // IObjectInEditable implementation

        #region ICloneable

        public override Object Clone()
        {
            // Goes through the copy constructor, which first passes this to the base copy
            // constructor for inherited state.
            return new ChartData(this);
        }

        #endregion // ICloneable
    }
}
