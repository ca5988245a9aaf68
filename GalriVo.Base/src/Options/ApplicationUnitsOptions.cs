/*
 * Holds the application-wide unit choices (length, angle, time, mass, temperature, volume)
 * together with the display precision and step increment for lengths and angles. Public setters
 * pass the old value, the new value and an apply delegate to SetValue or SetAngle; the delegate
 * writes the field and raises OnPropertyChanged. The object is saved through WriteRaw and read
 * back through the reader constructor or ReadRaw, which read the same fields in the same order and
 * check the file version to default the fields that older files lack. Data-contract loading is
 * patched afterwards in OnDeserialized. Equals, Equalise and the copy constructors all work over
 * the same ten fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.Properties;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;

namespace GalriVo.Base.Options {
    /// <summary>
    /// Unités générales de l'application
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class ApplicationUnitsOptions : Options, IEquatable<ApplicationUnitsOptions> {
        #region Attributes
        /// <summary>
        /// Starting step for length increments. It is used by the default constructor, for files
        /// older than 1.0.41 and when a deserialized value is zero.
        /// </summary>
        public const double DefaultLengthIncrement = 0.001;
        /// <summary>
        /// Equals π/180, one degree expressed in radians. Equals and Equalise compare
        /// angleIncrement with Maths.Tolerances.AngleRadian, so the increment is held in radians
        /// whatever the Angle display unit is.
        /// </summary>
        public const double DefaultAngleIncrement = 0.017453292519943295;

        /// <summary>
        /// Backing fields. The reader constructor, ReadRaw, the copy constructor and OnDeserialized
        /// write these directly, with no change notification; only the public setters raise
        /// OnPropertyChanged.
        /// </summary>
        Length length;
        /// <summary>
        /// Read and written as an int. No range check is applied here, so a negative or very large
        /// value is stored as given.
        /// </summary>
        int lengthPrecision;
        /// <summary>
        /// Step used when editing lengths. OnDeserialized replaces an exact zero with
        /// DefaultLengthIncrement.
        /// </summary>
        double lengthIncrement;
        Angle angle;
        int anglePrecision;
        /// <summary>
        /// Angular step in radians. It is defaulted the same way as lengthIncrement when it is zero
        /// or missing from an older file.
        /// </summary>
        double angleIncrement;
        Time time;
        Mass mass;
        Temperature temperature;
        Volume volume;
        #endregion
        #region Properties
        /// <summary>
        /// Length
        /// </summary>
        /// <value>Length</value>
        [EnumByteParameterType(Name = "ApplicationUnitsOptions_Length", ResourceType = typeof(Resources), EnumType = typeof(Length))]
        [DataMember]
        public Length Length {
            get {
                return length;
            }
            set {
                // The apply delegate is where the field is assigned and PropertyModifications.Data
                // is reported; the trailing true is the undo/redo flag for this property.
                this.SetValue(length, value, e => {
                                             length = e;
                                             OnPropertyChanged("Length", PropertyModifications.Data);
                                         }, "Length", true);
            }
        }

        /// <summary>
        /// Length rounding
        /// </summary>
        [IntegerParameterType(Name = "ApplicationUnitsOptions_LengthPrecision", ResourceType = typeof(Resources), Prompt = "ApplicationUnitsOptions_LengthPrecision_Prompt")]
        [DataMember]
        public int LengthPrecision {
            get {
                return lengthPrecision;
            }
            set {
                // Same SetValue pattern as Length, with the undo/redo flag fixed to true.
                this.SetValue(lengthPrecision, value, e => {
                                                 lengthPrecision = e;
                                                 OnPropertyChanged("LengthPrecision", PropertyModifications.Data);
                                             }, "LengthPrecision", true);
            }
        }

        /// <summary>
        /// Length increment
        /// </summary>
        [LengthParameterType(Name = "ApplicationUnitsOptions_LengthIncrement", ResourceType = typeof(Resources), Prompt = "ApplicationUnitsOptions_LengthIncrement_Prompt")]
        [DataMember]
        public double LengthIncrement {
            get {
                return lengthIncrement;
            }
            set {
                // The property setter always takes part in undo/redo. Call SetLengthIncrement with
                // false to change the value without recording it.
                SetLengthIncrement(value, true);
            }
        }
        
        /// <summary>
        /// Lets the caller choose whether the change is recorded for undo/redo. The value still
        /// goes through SetValue and the apply delegate, so PropertyChanged is raised from that
        /// delegate.
        /// </summary>
        public void SetLengthIncrement(double inValue, bool inManageUndoRedo) {
            this.SetValue(lengthIncrement, inValue, e => {
                                            lengthIncrement = e;
                                            OnPropertyChanged("LengthIncrement", PropertyModifications.Data);
                                        }, "LengthIncrement", inManageUndoRedo);
        }
        /// <summary>
        /// Assigns the field directly. It bypasses SetValue, so no PropertyChanged is raised and
        /// nothing is passed for undo/redo.
        /// </summary>
        public void SetLengthIncrementRaw(double inValue) {
            lengthIncrement= inValue;
        }

        /// <summary>
        /// Angle
        /// </summary>
        [EnumByteParameterType(Name = "ApplicationUnitsOptions_Angle", ResourceType = typeof(Resources), EnumType = typeof(Angle))]
        [DataMember]
        public Angle Angle {
            get {
                return angle;
            }
            set {
                // Same SetValue pattern as the other enum-backed properties.
                this.SetValue(angle, value, e => {
                                           angle = e;
                                           OnPropertyChanged("Angle", PropertyModifications.Data);
                                       }, "Angle", true);
            }
        }

        /// <summary>
        /// Angle trunc
        /// </summary>
        [IntegerParameterType(Name = "ApplicationUnitsOptions_AnglePrecision", ResourceType = typeof(Resources), Prompt = "ApplicationUnitsOptions_AnglePrecision_Prompt")]
        [DataMember]
        public int AnglePrecision {
            get {
                return anglePrecision;
            }
            set {
                this.SetValue(anglePrecision, value, e => {
                                                anglePrecision = e;
                                                OnPropertyChanged("AnglePrecision", PropertyModifications.Data);
                                            }, "AnglePrecision", true);
            }
        }

        /// <summary>
        /// Angle increment
        /// </summary>
        [AngleParameterType(Name = "ApplicationUnitsOptions_AngleIncrement", ResourceType = typeof(Resources), Prompt = "ApplicationUnitsOptions_AngleIncrement_Prompt")]
        [DataMember]
        public double AngleIncrement {
            get {
                return angleIncrement;
            }
            set {
                // Always records for undo/redo. Use SetAngleIncrement directly to choose
                // otherwise.
                SetAngleIncrement(value, true);
            }
        }
        
        /// <summary>
        /// This setter goes through SetAngle rather than SetValue, unlike every other setter here.
        /// A change to how AngleIncrement is written must therefore be made in SetAngle.
        /// </summary>
        public void SetAngleIncrement(double inValue, bool inManageUndoRedo) {
            SetAngle(angleIncrement, inValue, v =>
                {
                    angleIncrement = v;
                    OnPropertyChanged("AngleIncrement", PropertyModifications.Data);
                }, "AngleIncrement", inManageUndoRedo);
        }
        /// <summary>
        /// Direct field write with no notification and no undo/redo, the angular counterpart of
        /// SetLengthIncrementRaw.
        /// </summary>
        public void SetAngleIncrementRaw(double inValue) {
            angleIncrement = inValue;
        }

        /// <summary>
        /// Time
        /// </summary>
        [EnumByteParameterType(Name = "ApplicationUnitsOptions_Time", ResourceType = typeof(Resources), EnumType = typeof(Time))]
        [DataMember]
        public Time Time {
            get {
                return time;
            }
            set {
                // Time, Mass, Temperature and Volume use the same SetValue pattern, each with the
                // undo/redo flag fixed to true.
                this.SetValue(time, value, e => {
                                           time = e;
                                           OnPropertyChanged("Time", PropertyModifications.Data);
                                       }, "Time", true);
            }
        }

        /// <summary>
        /// Mass
        /// </summary>
        [EnumByteParameterType(Name = "ApplicationUnitsOptions_Mass", ResourceType = typeof(Resources), EnumType = typeof(Mass))]
        [DataMember]
        public Mass Mass {
            get {
                return mass;
            }
            set {
                this.SetValue(mass, value, e => {
                                          mass = e;
                                          OnPropertyChanged("Mass", PropertyModifications.Data);
                                      }, "Mass", true);
            }
        }

        /// <summary>
        /// Temperature
        /// </summary>
        [EnumByteParameterType(Name = "ApplicationUnitsOptions_Temperature", ResourceType = typeof(Resources), EnumType = typeof(Temperature))]
        [DataMember]
        public Temperature Temperature {
            get {
                return temperature;
            }
            set {
                this.SetValue(temperature, value, e => {
                                             temperature = e;
                                             OnPropertyChanged("Temperature", PropertyModifications.Data);
                                         }, "Temperature", true);
            }
        }

        /// <summary>
        /// Volume
        /// </summary>
        [EnumByteParameterType(Name = "ApplicationUnitsOptions_Volume", ResourceType = typeof(Resources), EnumType = typeof(Volume))]
        [DataMember]
        public Volume Volume {
            get {
                return volume;
            }
            set {
                this.SetValue(volume, value, e => {
                                            volume = e;
                                            OnPropertyChanged("Volume", PropertyModifications.Data);
                                        }, "Volume", true);
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public ApplicationUnitsOptions() {
            // These defaults are what a fresh instance carries. GetInstanciateKnownObjectDelegate
            // builds objects through this constructor.
            length = Length.Millimeter;
            // Two decimal places by default for both lengths and angles.
            lengthPrecision = 2;
            lengthIncrement = DefaultLengthIncrement;
            angle = Angle.Degree;
            anglePrecision = 2;
            angleIncrement = DefaultAngleIncrement;
            time = Time.Second;
            mass = Mass.Kilogram;
            temperature = Temperature.Celsius;
            volume = Volume.CubicMeter;
        }
        /// <summary>
        /// Constructor with reader
        /// </summary>
        /// <param name="inReader">Reader to read datas</param>
        private ApplicationUnitsOptions(IReader inReader)
            : base(inReader) {
            // Reads must follow the exact order of WriteRaw, after the base reader has consumed
            // its own data. Reordering either method misaligns every later field.
            length = (Length) inReader.ReadEnumAsByte("Length");
            lengthPrecision = inReader.ReadInt("LengthPrecision");
            angle = (Angle) inReader.ReadEnumAsByte("Angle");
            anglePrecision = inReader.ReadInt("AnglePrecision");
            time = (Time) inReader.ReadEnumAsByte("Time");
            mass = (Mass) inReader.ReadEnumAsByte("Mass");
            // Volume and the two increments come last. Files written before they existed simply
            // end earlier and are handled by the version checks below.
            temperature = (Temperature) inReader.ReadEnumAsByte("Temperature");
            
            // A file written before 1.0.12 has no Volume entry, so nothing is read and CubicMeter
            // is used. Example: a 1.0.5 file leaves volume at CubicMeter and also takes the
            // defaults in the next branch.
            if(inReader.FileVersion.IsBefore(1, 0, 12)) {
                volume = Volume.CubicMeter;
            } else {
                volume = (Volume) inReader.ReadEnumAsByte("Volume");
            }
            // Files before 1.0.41 carry no increments, so both get defaults without consuming
            // input. Example: a 1.0.20 file reads Volume here but sets lengthIncrement to 0.001
            // and angleIncrement to π/180.
            if (inReader.FileVersion.IsBefore(1, 0, 41)) {
                lengthIncrement = DefaultLengthIncrement;
                angleIncrement  = DefaultAngleIncrement;
            } else {
                // Length increment is read before angle increment, matching the write order.
                lengthIncrement = inReader.ReadDouble("LengthIncrement");
                angleIncrement = inReader.ReadDouble("AngleIncrement");
            }
        }
        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="inApplicationUnitsOptions">Object to be copied</param>
        public ApplicationUnitsOptions(ApplicationUnitsOptions inApplicationUnitsOptions)
            : this(inApplicationUnitsOptions, null) {
        }

        /// <summary>
        /// Copy constructor with copying informations
        /// </summary>
        /// <param name="inApplicationUnitsOptions">Object to be copied</param>
        /// <param name="inInfos">Copying informations</param>
        public ApplicationUnitsOptions(ApplicationUnitsOptions inApplicationUnitsOptions, CopyingInfos inInfos)
            : base(inApplicationUnitsOptions, inInfos) {
            // Copies all ten fields directly, so the copy raises no change notification. The base
            // constructor handles inInfos; the single-argument constructor passes null.
            length = inApplicationUnitsOptions.length;
            lengthPrecision = inApplicationUnitsOptions.lengthPrecision;
            lengthIncrement = inApplicationUnitsOptions.lengthIncrement;
            angle = inApplicationUnitsOptions.angle;
            anglePrecision = inApplicationUnitsOptions.anglePrecision;
            angleIncrement = inApplicationUnitsOptions.angleIncrement;
            time = inApplicationUnitsOptions.time;
            mass = inApplicationUnitsOptions.mass;
            temperature = inApplicationUnitsOptions.temperature;
            volume = inApplicationUnitsOptions.volume;
        }
        #endregion

        /// <summary>
        /// Runs after data-contract deserialization. Under that path a member absent from the
        /// payload leaves its double field at 0, because the default constructor is not run.
        /// </summary>
        protected override void OnDeserialized(StreamingContext inContext) {
            base.OnDeserialized(inContext);

            // The test is for exact zero. Example: a missing LengthIncrement arrives as 0 and
            // becomes 0.001, while a stored 0.0005 is kept as is.
            if(lengthIncrement == 0) {
                lengthIncrement = DefaultLengthIncrement;
            }

            // Same zero check for the angular step, restoring π/180.
            if(angleIncrement == 0) {
                angleIncrement = DefaultAngleIncrement;
            }
        }
        #region Properties
        /// <summary>
        /// Object title
        /// </summary>
        public override string Title {
            get {
                // Title and description come from the resource class, so they follow its
                // localisation.
                return Resources.ApplicationUnitsOptions_Title;
            }
        }

        /// <summary>
        /// Object description
        /// </summary>
        public override string Descr {
            get {
                return Resources.ApplicationUnitsOptions_Descr;
            }
        }
        #endregion
        #region IIconedObject Members

        /// <summary>
        /// Resource image name
        /// </summary>
        /// <returns>Image resource name</returns>
        protected override string GetImageResourceName() {
            // Fixed embedded-resource name for this object's image.
            return "GalriVo.Base.Images.application.units.options";
        }
        #endregion
        #region IEquatable<View> Members

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="obj">An object to compare with this object.</param>
        /// <returns>true if the current object is equal to the other parameter; otherwise, false.</returns>
        public override bool Equals(object obj) {
            // Anything that is not an ApplicationUnitsOptions, including null, returns false
            // before the typed comparison runs.
            ApplicationUnitsOptions aOther = obj as ApplicationUnitsOptions;
            if(aOther == null) {
                return false;
            }

            return Equals(aOther);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current object</returns>
        public override int GetHashCode() {
            // Returns the identity-based hash. It stays the same while the properties change.
            return RuntimeHelpers.GetHashCode(this);
        }
        #endregion

        #region IViewModelFactory Members

        /// <summary>
        /// Creates a view model.
        /// </summary>
        /// <param name="inContext">Context</param>
        /// <param name="inOptions">Creation options</param>
        /// <returns>A view model.</returns>
        public override
            IViewModel CreateViewModel(ICommandContext inContext, ViewModelCreationOptions inOptions) {
            // The view model wraps this same instance, not a copy, so edits made through it change
            // this object.
            return new EditableViewModel<ApplicationUnitsOptions>(this);
        }
        #endregion

        #region IEquatable<ApplicationUnitsOptions> Members

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>true if the current object is equal to the other parameter; otherwise, false.</returns>
        public bool Equals(ApplicationUnitsOptions other) {
            // Enums and precisions must match exactly; the two increments only have to agree
            // within a tolerance. The comparison stops at the first difference and only then
            // defers to base.Equals.
            if(other == null) {
                return false;
            }
            if(length != other.length) {
                return false;
            }
            if(lengthPrecision != other.lengthPrecision) {
                return false;
            }
            // Increments closer than Maths.Tolerances.Length count as equal, so small
            // floating-point drift after a save-and-load does not make two objects unequal.
            if (!lengthIncrement.EqualsWithTol(other.lengthIncrement, Maths.Tolerances.Length)) {
                return false;
            }
            if(angle != other.angle) {
                return false;
            }
            if(anglePrecision != other.anglePrecision) {
                return false;
            }
            // The angular increment is compared with the radian tolerance, consistent with it
            // being stored in radians.
            if (!angleIncrement.EqualsWithTol(other.angleIncrement, Maths.Tolerances.AngleRadian)) {
                return false;
            }
            if(time != other.time) {
                return false;
            }
            if(mass != other.mass) {
                return false;
            }
            if(temperature != other.temperature) {
                return false;
            }
            if(volume != other.volume) {
                return false;
            }
            // Only reached when every field of this class matched.
            return base.Equals(other);
        }

        #endregion

        #region ILinkable Membres

        /// <summary>
        /// Copie les propriétés de l'objet passé dans l'objet courant en fonction des
        /// conditions passées en paramètres
        /// </summary>
        /// <param name="inOther">Objet à comparer</param>
        /// <returns>Vrai si les deux objets étaient différents</returns>
        public override bool Equalise(object inOther) {
            // A null or differently typed argument copies nothing and returns false.
            ApplicationUnitsOptions aOther = inOther as ApplicationUnitsOptions;
            if(aOther == null) {
                return false;
            }

            bool aModified = false;
            // Each differing value is assigned through its public property, not its field. Every
            // change therefore goes through SetValue or SetAngle with undo/redo enabled and raises
            // PropertyChanged.
            if(length != aOther.length) {
                Length = aOther.length;
                aModified = true;
            }
            if(lengthPrecision != aOther.lengthPrecision) {
                LengthPrecision = aOther.lengthPrecision;
                aModified = true;
            }
            // Uses the same tolerance as Equals, so a difference within Maths.Tolerances.Length is
            // not copied and does not set aModified.
            if (!lengthIncrement.EqualsWithTol(aOther.lengthIncrement, Maths.Tolerances.Length)) {
                LengthIncrement = aOther.lengthIncrement;
                aModified = true;
            }
            if(angle != aOther.angle) {
                Angle = aOther.angle;
                aModified = true;
            }
            if(anglePrecision != aOther.anglePrecision) {
                AnglePrecision = aOther.anglePrecision;
                aModified = true;
            }
            // A difference below Maths.Tolerances.AngleRadian leaves angleIncrement untouched.
            if (!angleIncrement.EqualsWithTol(aOther.angleIncrement, Maths.Tolerances.AngleRadian)) {
                AngleIncrement = aOther.angleIncrement;
                aModified = true;
            }
            if(time != aOther.time) {
                Time = aOther.time;
                aModified = true;
            }
            if(mass != aOther.mass) {
                Mass = aOther.mass;
                aModified = true;
            }
            if(temperature != aOther.temperature) {
                Temperature = aOther.temperature;
                aModified = true;
            }
            if(volume != aOther.volume) {
                Volume = aOther.volume;
                aModified = true;
            }

            // The |= operator always calls base.Equalise, even when a field here already changed,
            // so base data is equalised in every case. The result is true if any own or base value
            // was copied.
            aModified |= base.Equalise(aOther);
            return aModified;
        }
        #endregion
        #region ISerializable Membres

        /// <summary>
        /// Gets all known datacontract types
        /// </summary>
        /// <returns>Types</returns>
        [Preserve]
        static IEnumerable<Type> GetKnownType() {
            // Located by name through the KnownType("GetKnownType") attribute on the class, so
            // renaming this method breaks data-contract type resolution. It returns every type the
            // current known-object factory lists.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion
        #region IKnownDataSerializable Membres

        /// <summary>
        /// Gets the type identifier
        /// </summary>
        /// <returns>Type identifier</returns>
        public override Guid GetTypeIdentifier() {
            // Returns the static Guid, identical for every instance of this type.
            return TypeIdentifier;
        }

        /// <summary>
        /// Gets the delegate to call to instanciate a new duplicate from this template
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() {
            // Builds a default-valued instance through the parameterless constructor.
            return () => new ApplicationUnitsOptions();
        }

        /// <summary>
        /// Gets the delegate to call to instanciate a new duplicate from this template
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() {
            // Gives outside callers access to the private reader constructor, including its
            // version-dependent defaults.
            return reader => new ApplicationUnitsOptions(reader);
        }

        /// <summary>
        /// Gets the known types
        /// </summary>
        public override Type[] GetKnownTypes() {
            // Lists only this class; the data-contract list comes from GetKnownType.
            return new Type[] { typeof(ApplicationUnitsOptions) };
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public override object Clone() {
            // Same as Copy with null copying infos, since both end in the two-argument copy
            // constructor.
            return new ApplicationUnitsOptions(this);
        }
        #endregion

        #region IDuplicable Members

        /// <summary>
        /// Duplicates this object
        /// </summary>
        /// <param name="inInfos">Copying informations</param>
        /// <returns>Duplicated object</returns>
        public override object Copy(CopyingInfos inInfos) {
            // Passes inInfos to the base copy constructor; the ten unit fields are copied
            // unchanged either way.
            return new ApplicationUnitsOptions(this, inInfos);
        }
        #endregion
        #region ISerializable Members

        /// <summary>
        /// Ecrit le contenu de l'objet
        /// </summary>
        /// <param name="inWriter">Writer</param>
        /// <returns>Ecriture length</returns>
        protected override long WriteRaw(IWriter inWriter) {
            // The base content is written first, then the fields in an order that the reader
            // constructor and ReadRaw must mirror. The returned length is the sum of what each
            // write reports.
            long aLength = base.WriteRaw(inWriter);
            // Enums are stored as a single byte each, so enum values above 255 would not fit this
            // format.
            aLength += inWriter.WriteEnumAsByte<Length>("Length", (byte)(length) );
            aLength += inWriter.WriteInt("LengthPrecision", lengthPrecision);
            aLength += inWriter.WriteEnumAsByte<Angle>("Angle", (byte)(angle) );
            aLength += inWriter.WriteInt("AnglePrecision", anglePrecision);
            aLength += inWriter.WriteEnumAsByte<Time>("Time", (byte)(time) );
            aLength += inWriter.WriteEnumAsByte<Mass>("Mass", (byte)(mass) );
            aLength += inWriter.WriteEnumAsByte<Temperature>("Temperature", (byte)(temperature) );
            // Volume and the increments are always written. The version checks on reading only
            // concern files written before these entries existed.
            aLength += inWriter.WriteEnumAsByte<Volume>("Volume", (byte)(volume) );
            aLength += inWriter.WriteDouble("LengthIncrement", lengthIncrement);
            aLength += inWriter.WriteDouble("AngleIncrement", angleIncrement);
            return aLength;
        }
        /// <summary>
        /// Lit le contenu de l'objet
        /// </summary>
        /// <param name="inReader">Reader</param>
        protected override void ReadRaw(IReader inReader) {
            // Reloads an existing instance in place, in the same order as the reader constructor.
            // Fields are assigned directly, so no PropertyChanged is raised and nothing is
            // recorded for undo/redo.
            base.ReadRaw(inReader);

            length = (Length) inReader.ReadEnumAsByte("Length");
            lengthPrecision = inReader.ReadInt("LengthPrecision");
            angle = (Angle) inReader.ReadEnumAsByte("Angle");
            anglePrecision = inReader.ReadInt("AnglePrecision");
            time = (Time) inReader.ReadEnumAsByte("Time");
            mass = (Mass) inReader.ReadEnumAsByte("Mass");
            temperature = (Temperature) inReader.ReadEnumAsByte("Temperature");
            // Same 1.0.12 cut-off as the reader constructor: older data has no Volume byte, so
            // CubicMeter is used.
            if(inReader.FileVersion.IsBefore(1, 0, 12)) {
                volume = Volume.CubicMeter;
            } else {
                volume = (Volume) inReader.ReadEnumAsByte("Volume");
            }
            // Same 1.0.41 cut-off: older data stops before the increments, which then take their
            // defaults.
            if(inReader.FileVersion.IsBefore(1, 0, 41)) {
                lengthIncrement = DefaultLengthIncrement;
                angleIncrement = DefaultAngleIncrement;
            } else {
                // These read values are not checked for zero here. Only OnDeserialized replaces
                // zero increments.
                lengthIncrement = inReader.ReadDouble("LengthIncrement");
                angleIncrement = inReader.ReadDouble("AngleIncrement");
            }
        }
        #endregion

        #region Private Members

        /// <summary>
        /// Type identifier
        /// </summary>
        static readonly Guid TypeIdentifier = new Guid("2271B0F9-FDB4-417B-BE86-B2010108C116");
        #endregion
    }
}
