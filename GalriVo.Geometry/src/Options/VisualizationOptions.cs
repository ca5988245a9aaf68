/*
 * Stores visualization settings: linear and angular tolerances, a level-of-detail mode, a length
 * filter with its threshold, and hole removal with its radius, and exposes the two tolerances
 * through ITolerancesProvider. Setters route through the base SetLength, SetAngle or SetValue with
 * an apply callback that writes the field and raises a property-changed notification; the two
 * tolerances also have setters with an undo/redo switch and raw setters that assign the field
 * alone. Persistence uses DataContract serialization or the IWriter/IReader path, where reads from
 * older file versions skip later fields and use defaults instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Maths;
using GalriVo.Base.Options;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Options
{
    /// <summary>
    /// As with the other options types, GetKnownType supplies the DataContract known types from the
    /// application's known-object factory.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class VisualizationOptions : Base.Options.Options, IEquatable<VisualizationOptions>, ITolerancesProvider
    {
        /// <summary>
        /// Constant GUID returned by GetTypeIdentifier, the same for every instance.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("B773FF5F-63B4-4356-9623-186D3D145B0F");

        private double linearTolerance;

        private double angularTolerance;

        private LodMode lod;

        private bool filterByLength;

        private double filterByLengthValue;

        private bool removeHoles;

        private double removeHolesRadius;

        [LengthParameterType(Name = "VisualizationOptions_LinearTolerance", ResourceType = typeof(Resources), Prompt = "VisualizationOptions_LinearTolerance_Prompt")]
        [DataMember]
        public double LinearTolerance
        {
            get
            {
                return linearTolerance;
            }
            set
            {
                // Delegates to SetLinearTolerance with undo/redo management on, so property edits
                // and direct calls share one path.
                SetLinearTolerance(value, true);
            }
        }

        /// <summary>
        /// Set the linear tolerance value.
        /// </summary>
        public void SetLinearTolerance(double inValue, bool inManageUndoRedo)
        {
            // inManageUndoRedo is passed straight through, letting callers change the tolerance
            // without recording an undo step while the callback still raises the notification.
            SetLength(linearTolerance, inValue, (double v) => { linearTolerance = v; OnPropertyChanged("LinearTolerance", PropertyModifications.Value); }, "LinearTolerance", inManageUndoRedo);
        }

        /// <summary>
        /// Assigns the field only: no SetLength call, no undo record and no property-changed
        /// notification.
        /// </summary>
        public void SetLinearToleranceRaw(double inValue)
        {
            linearTolerance = inValue;
        }

        [AngleParameterType(Name = "VisualizationOptions_AngularTolerance", ResourceType = typeof(Resources), Prompt = "VisualizationOptions_AngularTolerance_Prompt")]
        [DataMember]
        public double AngularTolerance
        {
            get
            {
                return angularTolerance;
            }
            set
            {
                SetAngularTolerance(value, true);
            }
        }

        /// <summary>
        /// Set the angular tolerance value.
        /// </summary>
        public void SetAngularTolerance(double inValue, bool inManageUndoRedo)
        {
            // Goes through SetAngle rather than SetLength; the field holds radians, as the
            // constructor's degree conversion shows.
            SetAngle(angularTolerance, inValue, (double v) => { angularTolerance = v; OnPropertyChanged("AngularTolerance", PropertyModifications.Value); }, "AngularTolerance", inManageUndoRedo);
        }

        public void SetAngularToleranceRaw(double inValue)
        {
            // Like SetLinearToleranceRaw, this bypasses SetAngle, undo/redo and notification.
            angularTolerance = inValue;
        }

        [EnumByteParameterType(Name = "VisualizationOptions_Lod", ResourceType = typeof(Resources), Prompt = "VisualizationOptions_Lod_Prompt", EnumType = typeof(LodMode))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(LodMode.None)]
        public LodMode Lod
        {
            get
            {
                return lod;
            }
            set
            {
                SetValue(lod, value, (LodMode v) => { lod = v; OnPropertyChanged("Lod", PropertyModifications.Value); }, "Lod", inManageUndoRedo: true);
            }
        }

        [BooleanParameterType(Name = "VisualizationOptions_FilterByLength", ResourceType = typeof(Resources), Prompt = "VisualizationOptions_FilterByLength_Prompt")]
        [DataMember]
        public bool FilterByLength
        {
            get
            {
                return filterByLength;
            }
            set
            {
                SetValue(filterByLength, value, (bool e) => { filterByLength = e; OnPropertyChanged("FilterByLength", PropertyModifications.Value); }, "FilterByLength", inManageUndoRedo: true);
            }
        }

        [LengthParameterType(Name = "VisualizationOptions_FilterByLengthValue", ResourceType = typeof(Resources), Prompt = "VisualizationOptions_FilterByLengthValue_Prompt")]
        [DataMember]
        public double FilterByLengthValue
        {
            get
            {
                return filterByLengthValue;
            }
            set
            {
                SetLength(filterByLengthValue, value, (double e) => { filterByLengthValue = e; OnPropertyChanged("FilterByLengthValue", PropertyModifications.Value); }, "FilterByLengthValue", inManageUndoRedo: true);
            }
        }

        /// <summary>
        /// Like its neighbours, this property is written by both the DataContract serializer and
        /// the IWriter path.
        /// </summary>
        [BooleanParameterType(Name = "VisualizationOptions_RemoveHoles", ResourceType = typeof(Resources), Prompt = "VisualizationOptions_RemoveHoles_Prompt")]
        [DataMember]
        public bool RemoveHoles
        {
            get
            {
                return removeHoles;
            }
            set
            {
                SetValue(removeHoles, value, (bool e) => { removeHoles = e; OnPropertyChanged("RemoveHoles", PropertyModifications.Value); }, "RemoveHoles", inManageUndoRedo: true);
            }
        }

        [LengthParameterType(Name = "VisualizationOptions_RemoveHolesRadius", ResourceType = typeof(Resources), Prompt = "VisualizationOptions_RemoveHolesRadius_Prompt")]
        [DataMember]
        public double RemoveHolesRadius
        {
            get
            {
                return removeHolesRadius;
            }
            set
            {
                SetLength(removeHolesRadius, value, (double e) => { removeHolesRadius = e; OnPropertyChanged("RemoveHolesRadius", PropertyModifications.Value); }, "RemoveHolesRadius", inManageUndoRedo: true);
            }
        }

        /// <summary>
        /// Defaults: linear tolerance 0.01, angular tolerance 10 degrees converted to radians
        /// (about 0.1745), two-level LOD, length filter off with threshold 0.02, hole removal off
        /// with radius 0.005.
        /// </summary>
        public VisualizationOptions()
            : base()
        {
            linearTolerance = 0.01;
            angularTolerance = Angle.DegreesToRadians(10.0);
            lod = LodMode.TwoLevels;
            filterByLength = false;
            filterByLengthValue = 0.02;
            removeHoles = false;
            removeHolesRadius = 0.005;
        }

        /// <summary>
        /// Private, reached only through the reader delegate. Fields added in later file versions
        /// are read only when the file passes the matching IsBefore check; otherwise they get the
        /// same defaults as the parameterless constructor. For example, a file for which
        /// IsBefore(1, 0, 5) is true but IsBefore(1, 0, 3) is false reads both tolerances and Lod
        /// from the stream, then gets false and 0.02 for the filter and false and 0.005 for hole
        /// removal. ReadRaw repeats this logic, so both must change together.
        /// </summary>
        private VisualizationOptions(IReader inReader) : base(inReader)
        {
            linearTolerance = inReader.ReadDouble("LinearTolerance");
            angularTolerance = inReader.ReadDouble("AngularTolerance");

            // When this check is true no Lod entry is read at all and TwoLevels is assigned
            // instead.
            if (inReader.FileVersion.IsBefore(1, 0, 3))
            {
                lod = LodMode.TwoLevels;
            }
            else
            {
                lod = (LodMode)inReader.ReadEnumAsByte("Lod");
            }

            // The filter flag and its threshold are gated as a pair and defaulted together.
            if (inReader.FileVersion.IsBefore(1, 0, 5))
            {
                filterByLength = false;
                filterByLengthValue = 0.02;
            }
            else
            {
                filterByLength = inReader.ReadBool("FilterByLength");
                filterByLengthValue = inReader.ReadDouble("FilterByLengthValue");
            }

            // The remove-holes pair has the highest version gate here; a new field would need its
            // own later gate in both this constructor and ReadRaw.
            if (inReader.FileVersion.IsBefore(1, 0, 32))
            {
                removeHoles = false;
                removeHolesRadius = 0.005;
            }
            else
            {
                removeHoles = inReader.ReadBool("RemoveHoles");
                removeHolesRadius = inReader.ReadDouble("RemoveHolesRadius");
            }
        }

        public VisualizationOptions(VisualizationOptions inVisualizationOptions)
            : this(inVisualizationOptions, null)
        { }

        /// <summary>
        /// Copies base state with the given CopyingInfos, null when reached through the
        /// one-argument constructor or Clone, then all seven fields directly without notifications.
        /// </summary>
        public VisualizationOptions(VisualizationOptions inVisualizationOptions, CopyingInfos inInfos)
            : base(inVisualizationOptions, inInfos)
        {
            linearTolerance = inVisualizationOptions.linearTolerance;
            angularTolerance = inVisualizationOptions.angularTolerance;
            lod = inVisualizationOptions.lod;
            filterByLength = inVisualizationOptions.filterByLength;
            filterByLengthValue = inVisualizationOptions.filterByLengthValue;
            removeHoles = inVisualizationOptions.removeHoles;
            removeHolesRadius = inVisualizationOptions.removeHolesRadius;
        }

        /// <summary>
        /// Runs after DataContract deserialization. Since that deserializer does not call a
        /// constructor, a radius missing from the data is left at 0 and is replaced here with the
        /// 0.005 default. A radius stored as exactly 0 is likewise read back as 0.005. No other
        /// field is adjusted here.
        /// </summary>
        protected override void OnDeserialized(StreamingContext inContext)
        {
            base.OnDeserialized(inContext);

            if (removeHolesRadius == 0)
            {
                removeHolesRadius = 0.005;
            }
        }

        public override string Title
        {
            get { return Resources.VisualizationOptions_Title; }
        }

        public override string Descr
        {
            get { return Resources.VisualizationOptions_Descr; }
        }

        protected override string GetImageResourceName()
        {
            return "GalriVo.Base.Images.visualization.options";
        }

        public override bool Equals(object obj)
        {
            var other = obj as VisualizationOptions;

            if (other == null)
            {
                return false;
            }

            return Equals(other);
        }

        public override int GetHashCode()
        {
            // Identity-based hash from RuntimeHelpers.GetHashCode, unaffected by the field values.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// ITolerancesProvider view of the linear tolerance; the same value as LinearTolerance,
        /// read-only.
        /// </summary>
        public double VisualizationLinearTolerance
        {
            get { return linearTolerance; }
        }

        /// <summary>
        /// Read-only angular tolerance for ITolerancesProvider, in radians.
        /// </summary>
        public double VisualizationAngularTolerance
        {
            get { return angularTolerance; }
        }

        public override IViewModel CreateViewModel(ICommandContext inContext, ViewModelCreationOptions inOptions)
        {
            return new EditableViewModel<VisualizationOptions>(this);
        }

        /// <summary>
        /// Returns false at the first differing field, then compares base state. The linear
        /// tolerance and the two lengths use the default EqualsWithTol tolerance, while the angular
        /// tolerance uses Tolerances.AngleRadian because it is stored in radians.
        /// </summary>
        public bool Equals(VisualizationOptions other)
        {
            if (other == null)
            {
                return false;
            }

            if (!this.linearTolerance.EqualsWithTol(other.linearTolerance))
            {
                return false;
            }

            if (!this.angularTolerance.EqualsWithTol(other.angularTolerance, Tolerances.AngleRadian))
            {
                return false;
            }

            if (this.lod != other.lod)
            {
                return false;
            }

            if (this.filterByLength != other.filterByLength)
            {
                return false;
            }

            if (!this.filterByLengthValue.EqualsWithTol(other.filterByLengthValue))
            {
                return false;
            }

            if (this.removeHoles != other.removeHoles)
            {
                return false;
            }

            if (!this.removeHolesRadius.EqualsWithTol(other.removeHolesRadius))
            {
                return false;
            }

            return base.Equals(other);
        }

        /// <summary>
        /// Uses the same comparisons as Equals; each field outside tolerance is set through its
        /// public property, so the tolerances go through SetLinearTolerance and SetAngularTolerance
        /// with undo/redo on and every change raises a notification. base.Equalise always runs
        /// afterwards through |=, and the result is true if anything changed at either level. A
        /// non-VisualizationOptions argument returns false with no changes.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            var options = inOther as VisualizationOptions;
            if (options == null)
            {
                return false;
            }

            var result = false;

            if (!this.linearTolerance.EqualsWithTol(options.linearTolerance))
            {
                this.LinearTolerance = options.linearTolerance;
                result = true;
            }

            if (!this.angularTolerance.EqualsWithTol(options.angularTolerance, Tolerances.AngleRadian))
            {
                this.AngularTolerance = options.angularTolerance;
                result = true;
            }

            if (lod != options.lod)
            {
                Lod = options.lod;
                result = true;
            }

            if (filterByLength != options.filterByLength)
            {
                FilterByLength = options.filterByLength;
                result = true;
            }

            if (!this.filterByLengthValue.EqualsWithTol(options.filterByLengthValue))
            {
                FilterByLengthValue = options.filterByLengthValue;
                result = true;
            }

            if (this.removeHoles != options.removeHoles)
            {
                RemoveHoles = options.removeHoles;
                result = true;
            }

            if (!this.removeHolesRadius.EqualsWithTol(options.removeHolesRadius))
            {
                RemoveHolesRadius = options.removeHolesRadius;
                result = true;
            }

            result |= base.Equalise(options);

            return result;
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Every type registered with the current known-object factory becomes a DataContract
            // known type.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Factory delegate producing an instance with the constructor defaults.
            return () => new VisualizationOptions();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Factory delegate that reaches the private reader constructor.
            return (reader) => new VisualizationOptions(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new[] { GetType() };
        }

        public override object Clone()
        {
            // Clone is the CopyingInfos copy with null infos.
            return new VisualizationOptions(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new VisualizationOptions(this, inInfos);
        }

        protected override long WriteRaw(IWriter inWriter)
        {
            // Writes all seven fields unconditionally, after the base data, in the order the
            // reading side consumes them; the version gates apply only when reading. The return
            // value sums the base count and each write's count.
            var result = base.WriteRaw(inWriter);

            result += inWriter.WriteDouble("LinearTolerance", linearTolerance);
            result += inWriter.WriteDouble("AngularTolerance", angularTolerance);
            // Lod is cast to byte and written as one byte; the reading side casts that byte back
            // to LodMode.
            result += inWriter.WriteEnumAsByte<LodMode>("Lod", (byte)lod);
            result += inWriter.WriteBool("FilterByLength", filterByLength);
            result += inWriter.WriteDouble("FilterByLengthValue", filterByLengthValue);
            result += inWriter.WriteBool("RemoveHoles", removeHoles);
            result += inWriter.WriteDouble("RemoveHolesRadius", removeHolesRadius);

            return result;
        }

        protected override void ReadRaw(IReader inReader)
        {
            // Mirrors the reader constructor on an existing instance: base part first, then the
            // same version-gated reads, with fields assigned directly and no undo entries or
            // notifications.
            base.ReadRaw(inReader);

            linearTolerance = inReader.ReadDouble("LinearTolerance");
            angularTolerance = inReader.ReadDouble("AngularTolerance");

            if (inReader.FileVersion.IsBefore(1, 0, 3))
            {
                lod = LodMode.TwoLevels;
            }
            else
            {
                lod = (LodMode)inReader.ReadEnumAsByte("Lod");
            }

            if (inReader.FileVersion.IsBefore(1, 0, 5))
            {
                filterByLength = false;
                filterByLengthValue = 0.02;
            }
            else
            {
                filterByLength = inReader.ReadBool("FilterByLength");
                filterByLengthValue = inReader.ReadDouble("FilterByLengthValue");
            }

            if (inReader.FileVersion.IsBefore(1, 0, 32))
            {
                removeHoles = false;
                removeHolesRadius = 0.005;
            }
            else
            {
                removeHoles = inReader.ReadBool("RemoveHoles");
                removeHolesRadius = inReader.ReadDouble("RemoveHolesRadius");
            }
        }
    }
}
