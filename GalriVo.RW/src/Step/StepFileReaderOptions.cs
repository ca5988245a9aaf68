/*
 * Holds the settings the STEP reader applies: whether shapes come in as surfaces, whether curves
 * and surfaces are simplified, the linear and angular tolerances, and the coordinate system's up
 * vector, front vector and handedness. Public setters route each change through base class helpers
 * together with a change notification, while the Raw setters write fields directly. The same eight
 * fields are copied, compared, equalised, written and read in one fixed order, so a new field must
 * be added to each of those places together.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Options;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Core.Geometry;
using GalriVo.RW.Properties;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.RW.Step
{
	/// <summary>
	/// KnownType names the static GetKnownType method by string, so the data contract serializer
	/// calls that method to learn which types may appear; renaming it breaks this link.
	/// </summary>
	[DataContract]
	[KnownType("GetKnownType")]
	public sealed class StepFileReaderOptions : Options, IEquatable<StepFileReaderOptions>
	{
        #region Constants

        /// <summary>
        /// Bound handed to EqualsWithTol when Equals and Equalise compare two linear tolerances, so
        /// near-identical values do not count as a change.
        /// </summary>
        private const double LinearToleranceComparison = 1E-11;
        /// <summary>
        /// Counterpart of LinearToleranceComparison for the angular tolerance in Equals and
        /// Equalise.
        /// </summary>
        private const double AngularToleranceComparison = 0.00000017453292519943297;
        #endregion

        #region Attributes

        /// <summary>
        /// Fixed identifier returned by GetTypeIdentifier for every instance of this type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("280417F3-ED3A-481E-878F-11BA87588D2A");
        private bool shapesAsSurfaces;
        private bool simplifyCurves;
        private bool simplifySurfaces;
        private double linearTolerance;
        private double angularTolerance;
        private CoordinateSystemUpVector coordinateSystemUpVector;
        private CoordinateSystemFrontVector coordinateSystemFrontVector;
        private CoordinateSystemType coordinateSystemType;

		#endregion

		#region Properties

        [BooleanParameterType(Name = "StepFileReaderOptions_ShapesAsSurfaces", ResourceType = typeof(Resources))]
        [DataMember]
        public bool ShapesAsSurfaces
        {
            get { return shapesAsSurfaces; }
            set
            {
                // The field is assigned only inside the delegate handed to SetValue, together with
                // a ParametersModified notification; the final true is the same undo/redo flag
                // that SetLinearTolerance exposes as inManageUndoRedo.
                SetValue(shapesAsSurfaces, value, delegate (bool b)
                {
                    shapesAsSurfaces = b;
                    OnPropertyChanged("ShapesAsSurfaces", PropertyModifications.ParametersModified);
                }, "ShapesAsSurfaces", true);
            }
        }

        [BooleanParameterType(Name = "StepFileReaderOptions_SimplifyCurves", ResourceType = typeof(Resources))]
        [DataMember]
        public bool SimplifyCurves
        {
            get { return simplifyCurves; }
            set
            {
                // Like the other boolean options, a change is reported as ParametersModified,
                // unlike the Minor level used for tolerances and coordinate settings.
                SetValue(simplifyCurves, value, delegate (bool b)
                {
                    simplifyCurves = b;
                    OnPropertyChanged("SimplifyCurves", PropertyModifications.ParametersModified);
                }, "SimplifyCurves", true);
            }
        }

        [BooleanParameterType(Name = "StepFileReaderOptions_SimplifySurfaces", ResourceType = typeof(Resources))]
        [DataMember]
        public bool SimplifySurfaces
        {
            get { return simplifySurfaces; }
            set
            {
                SetValue(simplifySurfaces, value, delegate (bool b)
                {
                    simplifySurfaces = b;
                    OnPropertyChanged("SimplifySurfaces", PropertyModifications.ParametersModified);
                }, "SimplifySurfaces", true);
            }
        }

        [LengthParameterType(Name = "StepFileReaderOptions_LinearTolerance", ResourceType = typeof(Resources), Prompt = "StepFileReaderOptions_LinearTolerance_Prompt")]
        [DataMember]
        public double LinearTolerance
        {
            get { return linearTolerance; }
            // The property setter always asks for undo/redo handling; call SetLinearTolerance
            // directly to choose otherwise.
            set { SetLinearTolerance(value, true); }
        }

        /// <summary>
        /// Passes the current and new values to SetLength, whose delegate stores the field and
        /// raises a Minor change; inManageUndoRedo is forwarded as given.
        /// </summary>
        public void SetLinearTolerance(double inValue, bool inManageUndoRedo)
        {
            SetLength(linearTolerance, inValue, delegate (double e)
            {
                linearTolerance = e;
                OnPropertyChanged("LinearTolerance", PropertyModifications.Minor);
            }, "LinearTolerance", inManageUndoRedo);
        }

        /// <summary>
        /// Writes the field with no SetLength call and no OnPropertyChanged, so anything listening
        /// for property changes is not told of the new value.
        /// </summary>
        public void SetLinearToleranceRaw(double inValue)
        {
            linearTolerance = inValue;
        }

        [AngleParameterType(Name = "StepFileReaderOptions_AngularTolerance", ResourceType = typeof(Resources), Prompt = "StepFileReaderOptions_AngularTolerance_Prompt")]
        [DataMember]
        public double AngularTolerance
        {
            get { return angularTolerance; }
            set { SetAngularTolerance(value, true); }
        }

        public void SetAngularTolerance(double inValue, bool inManageUndoRedo)
        {
            // Same scheme as SetLinearTolerance, but through SetAngle so the value is handled as
            // an angle.
            SetAngle(angularTolerance, inValue, delegate (double v)
            {
                angularTolerance = v;
                OnPropertyChanged("AngularTolerance", PropertyModifications.Minor);
            }, "AngularTolerance", inManageUndoRedo);
        }

        /// <summary>
        /// Bypasses SetAngle and raises no change notification.
        /// </summary>
        public void SetAngularToleranceRaw(double inValue)
        {
            angularTolerance = inValue;
        }

        /// <summary>
        /// Specifies the axis of the up vector of the coordinate system.
        /// </summary>
        [EnumByteParameterType(Name = "StepFileReaderOptions_CoordinateSystemUpVector", ResourceType = typeof(Resources),
                                Prompt = "StepFileReaderOptions_CoordinateSystemUpVector_Prompt",
                                EnumType = typeof(CoordinateSystemUpVector))]
        [DataMember]
        public CoordinateSystemUpVector CoordinateSystemUpVector
        {
            get { return coordinateSystemUpVector; }
            set
            {
                // Coordinate settings use SetValue like the boolean flags but report Minor, and
                // always pass true for undo/redo.
                SetValue(coordinateSystemUpVector, value, delegate (CoordinateSystemUpVector e)
                {
                    coordinateSystemUpVector = e;
                    OnPropertyChanged("CoordinateSystemUpVector", PropertyModifications.Minor);
                }, "CoordinateSystemUpVector", true);
            }
        }

        /// <summary>
        /// Specifies the axis of the front vector of the coordinate system.
        /// </summary>
        [EnumByteParameterType(Name = "StepFileReaderOptions_CoordinateSystemFrontVector", ResourceType = typeof(Resources),
                                Prompt = "StepFileReaderOptions_CoordinateSystemFrontVector_Prompt",
                                EnumType = typeof(CoordinateSystemFrontVector))]
        [DataMember]
        public CoordinateSystemFrontVector CoordinateSystemFrontVector
        {
            get { return coordinateSystemFrontVector; }
            set
            {
                SetValue(coordinateSystemFrontVector, value, delegate (CoordinateSystemFrontVector e)
                {
                    coordinateSystemFrontVector = e;
                    OnPropertyChanged("CoordinateSystemFrontVector", PropertyModifications.Minor);
                }, "CoordinateSystemFrontVector", true);
            }
        }

        /// <summary>
        /// Specifies the type of the coordinate system.
        /// </summary>
        [EnumByteParameterType(Name = "StepFileReaderOptions_CoordinateSystemType", ResourceType = typeof(Resources),
                                Prompt = "StepFileReaderOptions_CoordinateSystemType_Prompt",
                                EnumType = typeof(CoordinateSystemType))]
        [DataMember]
        public CoordinateSystemType CoordinateSystemType
        {
            get { return coordinateSystemType; }
            set
            {
                SetValue(coordinateSystemType, value, delegate (CoordinateSystemType e)
                {
                    coordinateSystemType = e;
                    OnPropertyChanged("CoordinateSystemType", PropertyModifications.Minor);
                }, "CoordinateSystemType", true);
            }
        }

		#endregion

		#region Constructors

		/// <summary>
		/// Defaults: no surface or simplification options, tolerances from the shared Base
		/// tolerance constants, up vector X, front vector ParityEven and left-handed axes.
		/// StepGeometrySimplifier falls back to the same flag and tolerance values when it has no
		/// options.
		/// </summary>
		public StepFileReaderOptions()
        {
            shapesAsSurfaces = false;
            simplifyCurves = false;
            simplifySurfaces = false;
            linearTolerance = GalriVo.Base.Maths.Tolerances.Length;
            angularTolerance = GalriVo.Base.Maths.Tolerances.AngleRadian;

            coordinateSystemUpVector = CoordinateSystemUpVector.X;
            coordinateSystemFrontVector = CoordinateSystemFrontVector.ParityEven;
            coordinateSystemType = CoordinateSystemType.LeftHanded;
		}

        /// <summary>
        /// Reached only through GetInstanciateWithReaderKnownObjectDelegate; after the base
        /// constructor has read its own state, it reads the fields in the order WriteRaw writes
        /// them and repeats ReadRaw's logic, so the two must change together.
        /// </summary>
        private StepFileReaderOptions(IReader inReader)
            : base(inReader)
        {
            // Restore file format backward compatibility
            if (inReader.FileVersion.IsBefore(1, 0, 28))
                shapesAsSurfaces = false;
            else
                shapesAsSurfaces = inReader.ReadBool("ShapesAsSurfaces");

            // Files before 1.0.28 get no ShapesAsSurfaces read and keep false; every field from
            // here on is read whatever the file version.
            simplifyCurves = inReader.ReadBool("SimplifyCurves");
            simplifySurfaces = inReader.ReadBool("SimplifySurfaces");
            linearTolerance = inReader.ReadDouble("LinearTolerance");
            angularTolerance = inReader.ReadDouble("AngularTolerance");
            // Enums are stored as single bytes and cast back; the cast itself does not check that
            // the byte names a defined member.
            coordinateSystemUpVector = (CoordinateSystemUpVector)inReader.ReadEnumAsByte("CoordinateSystemUpVector");
            coordinateSystemFrontVector = (CoordinateSystemFrontVector)inReader.ReadEnumAsByte("CoordinateSystemFrontVector");
            coordinateSystemType = (CoordinateSystemType)inReader.ReadEnumAsByte("CoordinateSystemType");
        }

		/// <summary>
		/// Copy without CopyingInfos; Clone uses this form.
		/// </summary>
		public StepFileReaderOptions(StepFileReaderOptions inStepFileReaderOptions)
			: this(inStepFileReaderOptions, null)
		{ }

        /// <summary>
        /// Copies the eight fields directly rather than through the setters, so no notifications or
        /// undo entries result; the source must not be null since its fields are read
        /// unconditionally.
        /// </summary>
        public StepFileReaderOptions(StepFileReaderOptions inStepFileReaderOptions, CopyingInfos inInfos)
            : base(inStepFileReaderOptions, inInfos)
		{
			shapesAsSurfaces = inStepFileReaderOptions.shapesAsSurfaces;
			simplifyCurves = inStepFileReaderOptions.simplifyCurves;
			simplifySurfaces = inStepFileReaderOptions.simplifySurfaces;
			linearTolerance = inStepFileReaderOptions.linearTolerance;
            angularTolerance = inStepFileReaderOptions.angularTolerance;
            coordinateSystemUpVector = inStepFileReaderOptions.coordinateSystemUpVector;
            coordinateSystemFrontVector = inStepFileReaderOptions.coordinateSystemFrontVector;
            coordinateSystemType = inStepFileReaderOptions.coordinateSystemType;
		}

        #endregion

        #region IRecordable Implementation

        public override string Title
        {
            get { return Resources.StepFileReaderOptions_Title; }
        }

        public override string Descr
        {
            get { return Resources.StepFileReaderOptions_Descr; }
        }
        #endregion


        #region Methods
        protected override string GetImageResourceName()
        {
            return @"GalriVo.Base.Images.stpfile.reader.options";
        }

        /// <summary>
        /// Returns false for null or for any object that is not a StepFileReaderOptions, otherwise
        /// defers to the typed Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            StepFileReaderOptions other = obj as StepFileReaderOptions;
            return other == null ? false : Equals(other);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }
        #endregion

        #region IViewModelCreator Implementation

        /// <summary>
        /// Ignores both arguments and passes this instance to a new EditableViewModel on each call.
        /// </summary>
        public override IViewModel CreateViewModel(ICommandContext inContext, ViewModelCreationOptions inOptions)
        {
            return new EditableViewModel<StepFileReaderOptions>(this);
        }
		#endregion

        #region IEquatable<StepFileReaderOptions> Implementation

        /// <summary>
        /// Compares fields in write order and returns false at the first difference; flags and
        /// enums must match exactly, tolerances go through EqualsWithTol, and base state is checked
        /// last.
        /// </summary>
        public bool Equals(StepFileReaderOptions other)
		{
            if (other == null)
                return false;

            if (shapesAsSurfaces != other.shapesAsSurfaces)
                return false;

            if (simplifyCurves != other.simplifyCurves)
                return false;

            if (simplifySurfaces != other.simplifySurfaces)
                return false;

            // The linear tolerances are compared through EqualsWithTol with
            // LinearToleranceComparison as the bound rather than with ==.
            if (!linearTolerance.EqualsWithTol(other.linearTolerance, LinearToleranceComparison))
                return false;

            if (!angularTolerance.EqualsWithTol(other.angularTolerance, AngularToleranceComparison))
                return false;

            if (coordinateSystemUpVector != other.coordinateSystemUpVector)
                return false;

            if (coordinateSystemFrontVector != other.coordinateSystemFrontVector)
                return false;

            if (coordinateSystemType != other.coordinateSystemType)
                return false;

            return base.Equals(other);
        }

        /// <summary>
        /// Copies each differing field from inOther through the public setters, so every copy
        /// raises its notification and requests undo/redo, and returns whether anything changed.
        /// Null or another type returns false and changes nothing.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            StepFileReaderOptions other = inOther as StepFileReaderOptions;
            if (other == null)
                return false;

            bool modified = false;
            if (shapesAsSurfaces != other.shapesAsSurfaces)
            {
                ShapesAsSurfaces = other.shapesAsSurfaces;
                modified = true;
            }

            if (simplifyCurves != other.simplifyCurves)
            {
                SimplifyCurves = other.simplifyCurves;
                modified = true;
            }

            if (simplifySurfaces != other.simplifySurfaces)
            {
                SimplifySurfaces = other.simplifySurfaces;
                modified = true;
            }

            // Uses the same tolerant comparison as Equals, so a tolerance that EqualsWithTol
            // judges equal is left as is and does not set modified.
            if (!linearTolerance.EqualsWithTol(other.linearTolerance, LinearToleranceComparison))
            {
                LinearTolerance = other.linearTolerance;
                modified = true;
            }

            if (!angularTolerance.EqualsWithTol(other.angularTolerance, AngularToleranceComparison))
            {
                AngularTolerance = other.angularTolerance;
                modified = true;
            }

            if (coordinateSystemUpVector != other.coordinateSystemUpVector)
            {
                CoordinateSystemUpVector = other.coordinateSystemUpVector;
                modified = true;
            }

            if (coordinateSystemFrontVector != other.coordinateSystemFrontVector)
            {
                CoordinateSystemFrontVector = other.coordinateSystemFrontVector;
                modified = true;
            }

            if (coordinateSystemType != other.coordinateSystemType)
            {
                CoordinateSystemType = other.coordinateSystemType;
                modified = true;
            }

            // The |= operator does not short-circuit, so base.Equalise always runs even when a
            // field here already changed, and its result is ORed into modified.
            modified |= base.Equalise(other);

            return modified;
        }
        #endregion

        #region IKnownObjectContainer Implementation

        /// <summary>
        /// Called by name through the class's KnownType attribute; returns every type registered
        /// with the application's KnownObjectFactory, not only this class.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new StepFileReaderOptions();
        }

        /// <summary>
        /// Gives outside code its only route to the private reader constructor.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new StepFileReaderOptions(reader);
        }

        /// <summary>
        /// Unlike the static GetKnownType, this lists only this class.
        /// </summary>
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(StepFileReaderOptions) };
        }

        #endregion

        #region ICloneable Implementation

        /// <summary>
        /// Clone and Copy differ only in whether CopyingInfos reaches the base copy constructor.
        /// </summary>
        public override object Clone()
		{
			return new StepFileReaderOptions(this);
		}

        public override object Copy(CopyingInfos inInfos)
        {
            return new StepFileReaderOptions(this, inInfos);
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Writes base state first, then the eight option fields in the order ReadRaw and the
        /// reader constructor expect, and returns the sum of the counts each write reports.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long nbWritten = base.WriteRaw(inWriter);
            nbWritten += inWriter.WriteBool("ShapesAsSurfaces", shapesAsSurfaces);
            nbWritten += inWriter.WriteBool("SimplifyCurves", simplifyCurves);
            nbWritten += inWriter.WriteBool("SimplifySurfaces", simplifySurfaces);
            nbWritten += inWriter.WriteDouble("LinearTolerance", linearTolerance);
            nbWritten += inWriter.WriteDouble("AngularTolerance", angularTolerance);
            // Enums are narrowed to a byte, matching ReadEnumAsByte on the read side.
            nbWritten += inWriter.WriteEnumAsByte<CoordinateSystemUpVector>("CoordinateSystemUpVector", (byte)coordinateSystemUpVector);
            nbWritten += inWriter.WriteEnumAsByte<CoordinateSystemFrontVector>("CoordinateSystemFrontVector", (byte)coordinateSystemFrontVector);
            nbWritten += inWriter.WriteEnumAsByte<CoordinateSystemType>("CoordinateSystemType", (byte)coordinateSystemType);

            return nbWritten;
        }

        protected override void ReadRaw(IReader inReader)
        {
            // Base state is read first, then each field in WriteRaw's order; keep this order, the
            // reader constructor and WriteRaw in step.
            base.ReadRaw(inReader);
            // Restore file format backward compatibility
            if (inReader.FileVersion.IsBefore(1, 0, 28))
                shapesAsSurfaces = false;
            else
                shapesAsSurfaces = inReader.ReadBool("ShapesAsSurfaces");

            simplifyCurves = inReader.ReadBool("SimplifyCurves");
            simplifySurfaces = inReader.ReadBool("SimplifySurfaces");
            linearTolerance = inReader.ReadDouble("LinearTolerance");
            angularTolerance = inReader.ReadDouble("AngularTolerance");
            coordinateSystemUpVector = (CoordinateSystemUpVector)inReader.ReadEnumAsByte("CoordinateSystemUpVector");
            coordinateSystemFrontVector = (CoordinateSystemFrontVector)inReader.ReadEnumAsByte("CoordinateSystemFrontVector");
            coordinateSystemType = (CoordinateSystemType)inReader.ReadEnumAsByte("CoordinateSystemType");
        }

        #endregion
    }
}
