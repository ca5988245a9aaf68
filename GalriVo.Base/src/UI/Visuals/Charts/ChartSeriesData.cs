/*
 * Holds the settings for one chart series: the series kind, paths to the X and Y fields, the
 * aggregate function and a template string. Values are persisted through DataContract
 * serialisation. The two field paths are not serialised themselves; string identifier properties
 * convert to and from them. Every setter hands storage and change notification to SetValue as a
 * callback. Equals compares all five fields and then the base, Equalise copies whichever fields
 * differ from another instance through the setters, and Clone goes through the copy constructor.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Base.Parameters.Queries;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.UI.Visuals.Charts
{
    [DataContract]
    [KnownType("GetKnownType")]
    public class ChartSeriesData : ObjectInEditable, IEquatable<ChartSeriesData>
    {
        /// <summary>
        /// Returned by GetTypeIdentifier to identify this type to the known-object system; stored
        /// data tagged with it depends on the value staying the same.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("D109513B-8AFB-4C81-B6E8-EA610D91718D");

        #region Public properties

        /// <summary>
        /// EmitDefaultValue = false omits a member only when it holds the type's zero default, not
        /// the value named by DefaultValue. DataContractSerializer does not run field initialisers,
        /// so a member missing from the data leaves this field at the enum's zero value instead of
        /// going through this initialiser.
        /// </summary>
        private ChartSeriesType chartSeriesType = ChartSeriesType.Doughnut;
        [EnumParameterType(Name = "ChartSeriesData_ChartSeriesType", ResourceType = typeof(Properties.Resources), EnumType = typeof(ChartSeriesType))]
        [DataMember(EmitDefaultValue = false)]
        [System.ComponentModel.DefaultValue(ChartSeriesType.Doughnut)]
        public ChartSeriesType ChartSeriesType
        {
            get { return chartSeriesType; }
            set
            {
                // SetValue receives the old value, the new value, a callback that stores and
                // notifies, and the property name; the field changes only if SetValue calls the
                // callback.
                SetValue(chartSeriesType, value, v =>
                {
                    chartSeriesType = v;
                    OnPropertyChanged("ChartSeriesType");
                }, "ChartSeriesType");
            }
        }

        private IParameterTypePath xFieldPath = null;

        /// <summary>
        /// Persisted form of XFieldPath: it reads the path's identifier, or an empty string when no
        /// path is set.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [System.ComponentModel.DefaultValue(null)]
        public String XFieldParameterTypeIdentifier
        {
            get
            {
                if (xFieldPath == null) { return String.Empty; }
                return xFieldPath.GetIdentifier();
            }
            set
            {
                // Going through XFieldPath means a new path raises both the XFieldPath change and
                // this property's change.
                XFieldPath = value.GetParameterTypePathFromIdentifier();
                OnPropertyChanged("XFieldParameterTypeIdentifier");
            }
        }

        /// <summary>
        /// Kept out of XML and data-contract output; its value is persisted through
        /// XFieldParameterTypeIdentifier.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        [ParameterTypePathParameterType(Name = "ChartSeriesData_XFieldPath", ResourceType = typeof(Properties.Resources))]
        [IgnoreEntityFramework]
        public IParameterTypePath XFieldPath
        {
            get { return xFieldPath; }
            set
            {
                SetValue(xFieldPath, value, v =>
                {
                    xFieldPath = v;
                    OnPropertyChanged("XFieldPath");
                }, "XFieldPath");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [System.ComponentModel.DefaultValue(null)]
        public String YFieldParameterTypeIdentifier
        {
            get
            {
                // Same as the X field: an empty string when no path is set.
                if (yFieldPath == null) { return String.Empty; }
                return yFieldPath.GetIdentifier();
            }
            set
            {
                YFieldPath = value.GetParameterTypePathFromIdentifier();
                OnPropertyChanged("YFieldParameterTypeIdentifier");
            }
        }

        /// <summary>
        /// The OnlyNumerics filter on the attribute limits the choices for this path to numeric
        /// parameter types.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        [ParameterTypePathParameterType(Name = "ChartSeriesData_YFieldPath", ResourceType = typeof(Properties.Resources), ParameterTypeFilter = GalriVo.Base.Parameters.ParameterTypes.ParameterTypeFilters.OnlyNumerics)]
        [IgnoreEntityFramework]
        public IParameterTypePath YFieldPath
        {
            get { return yFieldPath; }
            set
            {
                SetValue(yFieldPath, value, v =>
                {
                    yFieldPath = v;
                    OnPropertyChanged("YFieldPath");
                }, "YFieldPath");
            }
        }

        private IParameterTypePath yFieldPath = null;

        /// <summary>
        /// Defaults to Count; the same EmitDefaultValue rule as for ChartSeriesType applies.
        /// </summary>
        private QueryFunction function = QueryFunction.Count;
        [EnumParameterType(Name = "ChartSeriesData_QueryFunction", ResourceType = typeof(Properties.Resources), EnumType = typeof(QueryFunction))]
        [DataMember(EmitDefaultValue = false)]
        [System.ComponentModel.DefaultValue(QueryFunction.Count)]
        public QueryFunction Function
        {
            get { return function; }
            set
            {
                SetValue(function, value, v =>
                                               {
                                                   function = v;
                                                   OnPropertyChanged("Function");
                                               }, "Function");
            }
        }

        private string template = null;
        [StringParameterType(Name = "ChartSeriesData_Template", ResourceType = typeof(Properties.Resources))]
        [DataMember(EmitDefaultValue = false)]
        [System.ComponentModel.DefaultValue(null)]
        public String Template
        {
            get { return template; }
            set
            {
                SetValue(template, value, v =>
                {
                    template = v;
                    OnPropertyChanged("Template");
                }, "Template");
            }
        }

        #endregion // Public properties

        #region Public constructors

        public ChartSeriesData() { }
        public ChartSeriesData(IEditable inEditable) : base(inEditable) { }
        /// <summary>
        /// Copies every field directly, without SetValue or notifications; the path objects are
        /// shared with the source instead of being copied.
        /// </summary>
        public ChartSeriesData(ChartSeriesData inChartSeriesData) : base(inChartSeriesData)
        {
            chartSeriesType = inChartSeriesData.chartSeriesType;
            xFieldPath = inChartSeriesData.xFieldPath;
            yFieldPath = inChartSeriesData.yFieldPath;
            function = inChartSeriesData.function;
            template = inChartSeriesData.template;
        }

        #endregion // Public constructors

        #region Public methods

        public override String ToString()
        {
            // Shows only the series kind, so series of the same kind print alike.
            return chartSeriesType.ToString();
        }

        public override Boolean Equals(Object obj)
        {
            ChartSeriesData classObj = obj as ChartSeriesData;
            if (classObj == null) { return false; }
            else { return Equals(classObj); }
        }

        public override Int32 GetHashCode()
        {
            // Identity-based hash, independent of the fields that Equals compares.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        #endregion // Public methods

        #region Static methods

        [Preserve]
        static System.Collections.Generic.IEnumerable<System.Type> GetKnownType()
        {
            // Named by the KnownType attribute, so the serialiser finds it by this name; it
            // returns every type the application's known-object factory holds.
            return Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion // Static methods

        #region IEquatable<ChartSeriesData>

        /// <summary>
        /// Expects a non-null other; Equals(Object) filters out null and other types first.
        /// </summary>
        public Boolean Equals(ChartSeriesData other)
        {
            if (chartSeriesType != other.chartSeriesType) { return false; }
            // Paths are compared by reference, so two distinct path objects with the same
            // identifier count as different; the template uses a current-culture comparison.
            if (xFieldPath != other.xFieldPath) { return false; }
            if (yFieldPath != other.yFieldPath) { return false; }
            if (function != other.function) { return false; }
            if (!String.Equals(template, other.template, StringComparison.CurrentCulture)) { return false; }
            return base.Equals(other);
        }

        #endregion // IEquatable<ChartSeriesData>

        #region IEqualisable

        /// <summary>
        /// Copies each field that differs from another ChartSeriesData through its public setter,
        /// so SetValue and the change events run. Returns true if at least one field was copied,
        /// and false for null, for another type or when nothing differs.
        /// </summary>
        public override Boolean Equalise(Object inOther)
        {
            ChartSeriesData other = inOther as ChartSeriesData;
            if (other == null) { return false; }
            Boolean equalised = false;
            if (chartSeriesType != other.chartSeriesType)
            {
                ChartSeriesType = other.chartSeriesType;
                equalised = true;
            }
            if (xFieldPath != other.xFieldPath)
            {
                XFieldPath = other.xFieldPath;
                equalised = true;
            }
            if (yFieldPath != other.yFieldPath)
            {
                YFieldPath = other.yFieldPath;
                equalised = true;
            }
            if (function != other.function)
            {
                Function = other.function;
                equalised = true;
            }
            if (!String.Equals(template, other.template, StringComparison.CurrentCulture))
            {
                Template = other.template;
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
            // Creates an instance with all default settings.
            return () => new ChartSeriesData();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => null;
        }

        public override Type[] GetKnownTypes()
        {
            // Lists this class and the two enum types its properties use.
            return new Type[]
                       {
                           typeof (ChartSeriesData),
                           typeof(ChartSeriesType),
                           typeof(QueryFunction)
                       };
        }

        #endregion // IObjectInEditable implementation

        #region ICloneable

        public override Object Clone()
        {
            // Copies through the copy constructor, so the clone shares the field path objects.
            return new ChartSeriesData(this);
        }

        #endregion // ICloneable
    }
}
