/*
 * Holds the reader settings for IGES import: two simplification flags, a linear and an angular
 * tolerance, and three coordinate-system enums. Each public setter hands its new value to a
 * SetValue, SetLength or SetAngle helper together with a callback, and only that callback stores
 * the field and raises OnPropertyChanged. The same seven fields are handled in step by the reader
 * constructor, the copy constructor, Equals, Equalise, WriteRaw and ReadRaw, so a field added to
 * one of these has to be added to all of them. Serialized reads must follow the key order used by
 * WriteRaw, after the base class data. The known-object members expose a fixed Guid and factory
 * delegates so the type can be rebuilt from stored data.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Commands;
using GalriVo.Base.Types;
using GalriVo.Base.Options;
using GalriVo.Base.Actions;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.Extensions;
using GalriVo.Base.Editables;
using GalriVo.Base.Context;
using GalriVo.Core.Geometry;

namespace GalriVo.RW.Iges
{
    /// <summary>
    /// Class IgesFileReaderOptions that represents le options du reader.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class IgesFileReaderOptions : Options, IEquatable<IgesFileReaderOptions>
    {
        /// <summary>
        /// The type identifier.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("8FF05CB8-DE9E-4331-A2A6-02931527AFD1");

        /// <summary>
        /// The linear tolerance for coordinate comparison (1e-11).
        /// </summary>
        private const Double LinearToleranceComparison = 0.00000000001;

        /// <summary>
        /// The angular tolerance for angle comparison (1e-5 degree, in radians).
        /// </summary>
        private const Double AngularToleranceComparison = 1.7453292519943297e-07;

        /// <summary>
        /// Indicates if we should simplify the curves.
        /// </summary>
        private Boolean simplifyCurves;

        /// <summary>
        /// Indicates if we should simplify the surfaces.
        /// </summary>
        private Boolean simplifySurfaces;

        /// <summary>
        /// Indicates the tolerance qte.
        /// </summary>
        private Double linearTolerance;

        /// <summary>
        /// Indicates the angular tolerance.
        /// </summary>
        private Double angularTolerance;

        /// <summary>
        ///     Gets and sets the simplify curves option.
        /// </summary>
        [BooleanParameterType(Name = "IgesFileReaderOptions_SimplifyCurves", ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public Boolean SimplifyCurves
        {
            get
            {
                return simplifyCurves;
            }
            set
            {
                // The field is assigned only inside the callback, so the stored value and the
                // change notification both go through the SetValue helper; the flags report
                // PropertyModifications.Other, while the tolerance and coordinate-system
                // properties report PropertyModifications.Z.
                this.SetValue(simplifyCurves, value, (b) =>
                {
                    simplifyCurves = b;
                    OnPropertyChanged("SimplifyCurves", PropertyModifications.Other);
                }, "SimplifyCurves", true);
            }
        }

        /// <summary>
        ///     Gets and sets the simplify surfaces option.
        /// </summary>
        [BooleanParameterType(Name = "IgesFileReaderOptions_SimplifySurfaces", ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public Boolean SimplifySurfaces
        {
            get
            {
                return simplifySurfaces;
            }
            set
            {
                this.SetValue(simplifySurfaces, value, (b) =>
                {
                    simplifySurfaces = b;
                    OnPropertyChanged("SimplifySurfaces", PropertyModifications.Other);
                }, "SimplifySurfaces", true);
            }
        }

        /// <summary>
        /// Linear tolerance for coordinate comparison.
        /// </summary>
        [DataMember]
        [LengthParameterType(Name = "IgesFileReaderOptions_LinearTolerance", ResourceType = typeof(Properties.Resources), Prompt = "IgesFileReaderOptions_LinearTolerance_Prompt")]
        public Double LinearTolerance
        {
            get
            {
                return linearTolerance;
            }
            set
            {

                // Uses SetLength instead of SetValue, matching the LengthParameterType attribute
                // on this property; the callback is the only place the field is written.
                this.SetLength(linearTolerance, value, (e) =>
                {
                    linearTolerance = e;
                    OnPropertyChanged("LinearTolerance", PropertyModifications.Z);
                }, "LinearTolerance", true);
            }
        }

        /// <summary>
        /// Angular tolerance for coordinate comparison.
        /// </summary>
        [DataMember]
        [AngleParameterType(Name = "IgesFileReaderOptions_AngularTolerance", ResourceType = typeof(Properties.Resources), Prompt = "IgesFileReaderOptions_AngularTolerance_Prompt")]
        public Double AngularTolerance
        {
            get
            {
                return angularTolerance;
            }
            set
            {
                // Uses SetAngle, matching the AngleParameterType attribute; the value is stored as
                // it arrives in the callback, and Equals and Equalise treat it as radians through
                // AngularToleranceComparison.
                this.SetAngle(angularTolerance, value, (e) =>
                {
                    angularTolerance = e;
                    OnPropertyChanged("AngularTolerance", PropertyModifications.Z);
                }, "AngularTolerance", true);
            }
        }

        /// <summary>
        /// Backing field for CoordinateSystemUpVector; it is persisted as a single byte by WriteRaw
        /// and ReadRaw.
        /// </summary>
        private CoordinateSystemUpVector coordinateSystemUpVector;

        /// <summary>
        /// Backing field for CoordinateSystemFrontVector, persisted as a byte in the same way.
        /// </summary>
        private CoordinateSystemFrontVector coordinateSystemFrontVector;

        /// <summary>
        /// Backing field for CoordinateSystemType, persisted as a byte in the same way.
        /// </summary>
        private CoordinateSystemType coordinateSystemType;

        /// <summary>
        /// Gets and sets the up vector of the coordinate system.
        /// </summary>
        [EnumByteParameterType(Name = "IgesFileReaderOptions_CoordinateSystemUpVector", ResourceType = typeof(Properties.Resources), Prompt = "IgesFileReaderOptions_CoordinateSystemUpVector_Prompt", EnumType = typeof(CoordinateSystemUpVector))]
        [DataMember]
        public CoordinateSystemUpVector CoordinateSystemUpVector
        {
            get
            {
                return coordinateSystemUpVector;
            }
            set
            {
                this.SetValue(coordinateSystemUpVector, value, (e) =>
                {
                    coordinateSystemUpVector = e;
                    OnPropertyChanged("CoordinateSystemUpVector", PropertyModifications.Z);
                }, "CoordinateSystemUpVector", true);
            }
        }

        /// <summary>
        /// Gets and sets the front vector of the coordinate system.
        /// </summary>
        [EnumByteParameterType(Name = "IgesFileReaderOptions_CoordinateSystemFrontVector", ResourceType = typeof(Properties.Resources), Prompt = "IgesFileReaderOptions_CoordinateSystemFrontVector_Prompt", EnumType = typeof(CoordinateSystemFrontVector))]
        [DataMember]
        public CoordinateSystemFrontVector CoordinateSystemFrontVector
        {
            get
            {
                return coordinateSystemFrontVector;
            }
            set
            {
                this.SetValue(coordinateSystemFrontVector, value, (e) =>
                {
                    coordinateSystemFrontVector = e;
                    OnPropertyChanged("CoordinateSystemFrontVector", PropertyModifications.Z);
                }, "CoordinateSystemFrontVector", true);
            }
        }

        /// <summary>
        /// Gets and sets the type of the coordinate system.
        /// </summary>
        [EnumByteParameterType(Name = "IgesFileReaderOptions_CoordinateSystemType", ResourceType = typeof(Properties.Resources), Prompt = "IgesFileReaderOptions_CoordinateSystemType_Prompt", EnumType = typeof(CoordinateSystemType))]
        [DataMember]
        public CoordinateSystemType CoordinateSystemType
        {
            get
            {
                return coordinateSystemType;
            }
            set
            {
                this.SetValue(coordinateSystemType, value, (e) =>
                {
                    coordinateSystemType = e;
                    OnPropertyChanged("CoordinateSystemType", PropertyModifications.Z);
                }, "CoordinateSystemType", true);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IgesFileReaderOptions"/> class.
        /// </summary>
        /// <inheritdoc/>
        public IgesFileReaderOptions() : base()
        {
            // Defaults set here are what the parameterless factory delegate produces, so changing
            // them changes every newly created options object.
            simplifyCurves = false;
            simplifySurfaces = false;
            linearTolerance = 1e-9;
            // This default is a hundred times AngularToleranceComparison, so under the same
            // degree-to-radian conversion it stands for 0.001 degree.
            angularTolerance = 1.7453292519943296e-05;
            // default(...) gives each enum its zero value, the same value a stored zero byte would
            // be read back as.
            this.coordinateSystemUpVector = default(CoordinateSystemUpVector);
            this.coordinateSystemFrontVector = default(CoordinateSystemFrontVector);
            this.coordinateSystemType = default(CoordinateSystemType);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="IgesFileReaderOptions"/> class.
        /// </summary>
        /// <param name="inReader">Reader used.</param>
        /// <inheritdoc cref="Options(IReader)"/>
        private IgesFileReaderOptions(IReader inReader)
          : base(inReader)
        {
            // Reads the fields directly after the base constructor has consumed its own data,
            // using the same keys and order as WriteRaw; this mirrors ReadRaw but runs without any
            // property change notification.
            simplifyCurves = inReader.ReadBool("SimplifyCurves");
            simplifySurfaces = inReader.ReadBool("SimplifySurfaces");
            linearTolerance = inReader.ReadDouble("LinearTolerance");
            angularTolerance = inReader.ReadDouble("AngularTolerance");
            this.coordinateSystemUpVector = (CoordinateSystemUpVector)inReader.ReadEnumAsByte("CoordinateSystemUpVector");
            this.coordinateSystemFrontVector = (CoordinateSystemFrontVector)inReader.ReadEnumAsByte("CoordinateSystemFrontVector");
            this.coordinateSystemType = (CoordinateSystemType)inReader.ReadEnumAsByte("CoordinateSystemType");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IgesFileReaderOptions" /> class.
        /// </summary>
        /// <param name="inIgesFileReaderOptions">The in iges file reader options.</param>
        public IgesFileReaderOptions(IgesFileReaderOptions inIgesFileReaderOptions) : this(inIgesFileReaderOptions, null)
        {
        }
        /// <summary>
        /// Copy copy constructor.
        /// </summary>
        /// <param name="inIgesFileReaderOptions">The <see cref="IgesFileReaderOptions"/> to copy.</param>
        /// <param name="inInfos">Infos to use when copying, can be <c>null</c>.</param>
        /// <inheritdoc cref="Options(Options, CopyingInfos)"/>
        public IgesFileReaderOptions(IgesFileReaderOptions inIgesFileReaderOptions, CopyingInfos inInfos)
          : base(inIgesFileReaderOptions, inInfos)
        {
            // Copies the fields directly instead of using the setters, so building a copy raises
            // no property change notifications; the base constructor has already copied the
            // inherited state with inInfos.
            this.simplifyCurves = inIgesFileReaderOptions.simplifyCurves;
            this.simplifySurfaces = inIgesFileReaderOptions.simplifySurfaces;
            this.linearTolerance = inIgesFileReaderOptions.linearTolerance;
            this.angularTolerance = inIgesFileReaderOptions.angularTolerance;
            this.coordinateSystemUpVector = inIgesFileReaderOptions.coordinateSystemUpVector;
            this.coordinateSystemFrontVector = inIgesFileReaderOptions.coordinateSystemFrontVector;
            this.coordinateSystemType = inIgesFileReaderOptions.coordinateSystemType;

        }

        #region Methods and Functions

        #region Overrides

        /// <inheritdoc/>
        public override String Title
        {
            get
            {
                return Properties.Resources.IgesFileReaderOptions_Title;
            }
        }

        /// <inheritdoc/>
        public override String Descr
        {
            get
            {
                return Properties.Resources.IgesFileReaderOptions_Descr;
            }
        }

        /// <inheritdoc/>
        protected override String GetImageResourceName()
        {
            return "GalriVo.Base.Images.stpfile.reader.options";
        }

        /// <inheritdoc/>
        public override Boolean Equals(Object obj)
        {
            // A null argument or an object of another type fails the as cast and yields false
            // before the typed Equals is reached.
            IgesFileReaderOptions felly = obj as IgesFileReaderOptions;
            if (felly == null)
            {
                return false;
            }

            return Equals(felly);
        }

        /// <inheritdoc/>
        public override Int32 GetHashCode()
        {
            // Returns the identity-based hash of this instance, so the result does not depend on
            // any of the option values compared by Equals.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <inheritdoc/>
        public override IViewModel CreateViewModel(ICommandContext inContext, ViewModelCreationOptions inOptions)
        {
            // The view model is built around this same instance, not a copy.
            return new EditableViewModel<IgesFileReaderOptions>(this);
        }

        #endregion Overrides

        /// <inheritdoc/>
        public Boolean Equals(IgesFileReaderOptions other)
        {
            // Compares the fields in a fixed order and returns at the first mismatch; the flags
            // and enums must match exactly, while the two tolerances are compared with
            // EqualsWithTol using the private comparison constants.
            if (other == null)
            {
                return false;
            }

            if (this.simplifyCurves != other.simplifyCurves)
            {
                return false;
            }

            if (this.simplifySurfaces != other.simplifySurfaces)
            {
                return false;
            }

            if (!this.linearTolerance.EqualsWithTol(other.linearTolerance, LinearToleranceComparison))
            {
                return false;
            }

            if (!this.angularTolerance.EqualsWithTol(other.angularTolerance, AngularToleranceComparison))
            {
                return false;
            }

            if (this.coordinateSystemUpVector != other.coordinateSystemUpVector)
            {
                return false;
            }

            if (this.coordinateSystemFrontVector != other.coordinateSystemFrontVector)
            {
                return false;
            }

            if (this.coordinateSystemType != other.coordinateSystemType)
            {
                return false;
            }

            // Checked last, so two objects with identical reader settings still differ when the
            // inherited Options state differs.
            if (!base.Equals(other))
            {
                return false;
            }

            return true;
        }

        /// <inheritdoc/>
        public override Boolean Equalise(Object inOther)
        {
            // Makes this object match inOther field by field and reports whether anything changed;
            // a null argument or an object of another type returns false and changes nothing.
            IgesFileReaderOptions felly = inOther as IgesFileReaderOptions;
            if (felly == null)
            {
                return false;
            }
            Boolean result = false;
            if (this.simplifyCurves != felly.simplifyCurves)
            {
                // Assigns through the public property, not the field, so each copied value goes
                // through the setter helper and raises its own change notification.
                this.SimplifyCurves = felly.simplifyCurves;
                result = true;
            }
            if (this.simplifySurfaces != felly.simplifySurfaces)
            {
                this.SimplifySurfaces = felly.simplifySurfaces;
                result = true;
            }
            // A tolerance is copied only when EqualsWithTol says the two values differ, so a
            // difference that passes the comparison tolerance leaves the current value and does
            // not set result.
            if (!this.linearTolerance.EqualsWithTol(felly.linearTolerance, LinearToleranceComparison))
            {
                this.LinearTolerance = felly.linearTolerance;
                result = true;
            }
            if (!this.angularTolerance.EqualsWithTol(felly.angularTolerance, AngularToleranceComparison))
            {
                this.AngularTolerance = felly.angularTolerance;
                result = true;
            }
            if (this.coordinateSystemUpVector != felly.coordinateSystemUpVector)
            {
                this.CoordinateSystemUpVector = felly.coordinateSystemUpVector;
                result = true;
            }
            if (this.coordinateSystemFrontVector != felly.coordinateSystemFrontVector)
            {
                this.CoordinateSystemFrontVector = felly.coordinateSystemFrontVector;
                result = true;
            }
            if (this.coordinateSystemType != felly.coordinateSystemType)
            {
                this.CoordinateSystemType = felly.coordinateSystemType;
                result = true;
            }
            // The base class is always equalised, even when none of this class's fields changed,
            // and its result is merged into the returned flag.
            if (base.Equalise(felly))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Gets the known types used by the data contract serialization.
        /// </summary>
        /// <returns>The known types.</returns>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // The KnownType attribute on the class names this method as a string, so renaming it
            // breaks the data contract lookup; the list comes from the application's known-object
            // factory each time it is called.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion Methods and Functions


        #region IKnow

        /// <inheritdoc/>
        public override Guid GetTypeIdentifier()
        {
            // Returns the same static Guid for every instance, so all IgesFileReaderOptions
            // objects share one type identifier.
            return TypeIdentifier;
        }

        /// <inheritdoc/>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Creates an object holding the constructor defaults, such as a linear tolerance of
            // 1e-9 and both simplification flags off.
            return () => new IgesFileReaderOptions();
        }

        /// <inheritdoc/>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Routes to the private reader constructor, which is the only way outside code can
            // build an instance from an IReader.
            return (IReader reader) => new IgesFileReaderOptions(reader);
        }

        /// <inheritdoc/>
        public override Type[] GetKnownTypes()
        {
            // Lists only this class; the wider set for data contract serialization comes from
            // GetKnownType.
            return new[]
            {
        typeof(IgesFileReaderOptions)
      };
        }

        /// <inheritdoc/>
        public override Object Clone()
        {
            // Clone goes through the copy constructor with null copying infos, while Copy below
            // forwards the caller's infos to the base copy.
            return new IgesFileReaderOptions(this);
        }

        /// <inheritdoc/>
        public override Object Copy(CopyingInfos inInfos)
        {
            return new IgesFileReaderOptions(this, inInfos);
        }

        #endregion IKnow

        #region IO

        /// <inheritdoc/>
        protected override Int64 WriteRaw(IWriter inWriter)
        {
            // Writes the base data first, then the seven fields under fixed keys; the return value
            // is the sum of what each writer call reports, added to the base total.
            Int64 ret = base.WriteRaw(inWriter);
            ret += inWriter.WriteBool("SimplifyCurves", this.simplifyCurves);
            ret += inWriter.WriteBool("SimplifySurfaces", this.simplifySurfaces);
            ret += inWriter.WriteDouble("LinearTolerance", this.linearTolerance);
            ret += inWriter.WriteDouble("AngularTolerance", this.angularTolerance);
            // The enum is cast to Byte before writing, and the reader side casts the byte back, so
            // this round trip depends on the enum values fitting in one byte.
            ret += inWriter.WriteEnumAsByte<CoordinateSystemUpVector>("CoordinateSystemUpVector", (Byte)this.coordinateSystemUpVector);
            ret += inWriter.WriteEnumAsByte<CoordinateSystemFrontVector>("CoordinateSystemFrontVector", (Byte)this.coordinateSystemFrontVector);
            ret += inWriter.WriteEnumAsByte<CoordinateSystemType>("CoordinateSystemType", (Byte)this.coordinateSystemType);

            return ret;
        }

        /// <inheritdoc/>
        protected override void ReadRaw(IReader inReader)
        {
            // Reads the base data first so the reader is positioned at this class's keys, then
            // assigns the fields directly in the same order WriteRaw wrote them, without raising
            // change notifications.
            base.ReadRaw(inReader);
            this.simplifyCurves = inReader.ReadBool("SimplifyCurves");
            this.simplifySurfaces = inReader.ReadBool("SimplifySurfaces");
            this.linearTolerance = inReader.ReadDouble("LinearTolerance");
            this.angularTolerance = inReader.ReadDouble("AngularTolerance");
            this.coordinateSystemUpVector = (CoordinateSystemUpVector)inReader.ReadEnumAsByte("CoordinateSystemUpVector");
            this.coordinateSystemFrontVector = (CoordinateSystemFrontVector)inReader.ReadEnumAsByte("CoordinateSystemFrontVector");
            this.coordinateSystemType = (CoordinateSystemType)inReader.ReadEnumAsByte("CoordinateSystemType");
        }
        #endregion IO
    }
}
