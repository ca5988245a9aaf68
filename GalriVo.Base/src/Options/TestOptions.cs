using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.Properties;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;

namespace GalriVo.Base.Options{
    /// <summary>
    /// Test des options
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class TestOptions : Options, IEquatable<TestOptions> {
        #region Properties
        /// <summary>
        /// Stored as a single byte on write and cast back on read, so every Length member must fit
        /// in 0 to 255.
        /// </summary>
        public Length TestEnumValue { get; set; }

        public bool TestBoolValue { get; set; }

        public string TestTextValue { get; set; }

        public int TestIntegerValue { get; set; }

        public int TestIntegerMinValue { get; set; }

        public int TestIntegerMaxValue { get; set; }

        public float TestFloatValue { get; set; }

        public float TestFloatMinValue { get; set; }

        public float TestFloatMaxValue { get; set; }
        #endregion
        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public TestOptions() {
            // These defaults apply only to new instances. The reader constructor overwrites every
            // one of them.
            TestEnumValue = Length.Foot;
            TestBoolValue = true;
            // The text value is written through a ref parameter in WriteRaw, so a copy of the
            // property is handed to the writer rather than the property itself.
            TestTextValue = "This is a string";
            // The integer value starts midway between its minimum and maximum bounds, which are
            // set just below.
            TestIntegerValue = 50;
            TestIntegerMinValue = 0;
            TestIntegerMaxValue = 100;
            // The float value starts midway between its float minimum and maximum bounds, as the
            // integer value does.
            TestFloatValue = 50f;
            TestFloatMinValue = 0f;
            TestFloatMaxValue = 100f;
        }
        /// <summary>
        /// Constructor with reader
        /// </summary>
        /// <param name="inReader">Reader to read datas</param>
        private TestOptions(IReader inReader)
            : base(inReader) {
            // The base constructor has already consumed its own data. These reads must follow the
            // order and names used in WriteRaw, or every later value is misaligned.
            TestEnumValue = (Length)inReader.ReadEnumAsByte("TestEnumValue");
            TestBoolValue = inReader.ReadBool("TestBoolValue");
            TestTextValue = inReader.ReadString("TestTextValue");
            TestIntegerValue = inReader.ReadInt("TestIntegerValue");
            TestIntegerMinValue = inReader.ReadInt("TestIntegerMinValue");
            TestIntegerMaxValue = inReader.ReadInt("TestIntegerMaxValue");
            // The float fields come after the three integer fields, matching the write sequence.
            TestFloatValue = inReader.ReadFloat("TestFloatValue");
            TestFloatMinValue = inReader.ReadFloat("TestFloatMinValue");
            TestFloatMaxValue = inReader.ReadFloat("TestFloatMaxValue");
        }
        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="inTestOptions">Object to be copied</param>
        public TestOptions(TestOptions inTestOptions)
            : this(inTestOptions, null) {
        }

        /// <summary>
        /// Copy constructor with copying informations
        /// </summary>
        /// <param name="inTestOptions">Object to be copied</param>
        /// <param name="inInfos">Copying informations</param>
        public TestOptions(TestOptions inTestOptions, CopyingInfos inInfos)
            : base(inTestOptions, inInfos) {
            TestEnumValue = inTestOptions.TestEnumValue;
            TestBoolValue = inTestOptions.TestBoolValue;
            TestTextValue = inTestOptions.TestTextValue;
            TestIntegerValue = inTestOptions.TestIntegerValue;
            TestIntegerMinValue = inTestOptions.TestIntegerMinValue;
            TestIntegerMaxValue = inTestOptions.TestIntegerMaxValue;
            TestFloatValue = inTestOptions.TestFloatValue;
            TestFloatMinValue = inTestOptions.TestFloatMinValue;
            TestFloatMaxValue = inTestOptions.TestFloatMaxValue;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Object title
        /// </summary>
        public override string Title {
            get {
                // Literal text is returned, not a localised resource, so this title does not
                // change with the interface language.
                return "Test Options";
            }
        }

        /// <summary>
        /// Object description
        /// </summary>
        public override string Descr {
            get {
                return "Test Description";
            }
        }
        #endregion
        #region ISharedResource Members

        /// <summary>
        /// Resource image name
        /// </summary>
        /// <returns>Image resource name</returns>
        protected override string GetImageResourceName() {
            // This resource name must match an embedded image under the base assembly's Images
            // folder.
            return "GalriVo.Base.Images.test.options";
        }
        #endregion
        #region IEquatable<View> Members

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="obj">An object to compare with this object.</param>
        /// <returns>true if the current object is equal to the other parameter; otherwise, false.</returns>
        public override bool Equals(object obj) {
            // Any object that is not TestOptions, including null, compares unequal before the
            // typed overload runs.
            TestOptions aOther = obj as TestOptions;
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
            // The hash comes from object identity, so it stays the same when properties change.
            // Two instances that compare equal can still hash differently.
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
            // The editable view model wraps this instance itself, so edits made in the interface
            // land directly on this object.
            return new EditableViewModel<TestOptions>(this);
        }
        #endregion

        #region IEquatable<TestOptions> Members

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>true if the current object is equal to the other parameter; otherwise, false.</returns>
        public bool Equals(TestOptions other) {
            // Beyond the null check, equality is decided entirely by the base comparison.
            if(other == null) {
                return false;
            }
            
           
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
            // Only another TestOptions can be equalised. Anything else returns false and leaves
            // this object untouched.
            TestOptions aOther = inOther as TestOptions;
            if(aOther == null) {
                return false;
            }

            bool aModified = false;
            // The result is true when the base or any own property changed.
            aModified |= base.Equalise(aOther);
            if(TestEnumValue != aOther.TestEnumValue) { TestEnumValue = aOther.TestEnumValue; aModified = true; }
            if(TestBoolValue != aOther.TestBoolValue) { TestBoolValue = aOther.TestBoolValue; aModified = true; }
            if(TestTextValue != aOther.TestTextValue) { TestTextValue = aOther.TestTextValue; aModified = true; }
            if(TestIntegerValue != aOther.TestIntegerValue) { TestIntegerValue = aOther.TestIntegerValue; aModified = true; }
            if(TestIntegerMinValue != aOther.TestIntegerMinValue) { TestIntegerMinValue = aOther.TestIntegerMinValue; aModified = true; }
            if(TestIntegerMaxValue != aOther.TestIntegerMaxValue) { TestIntegerMaxValue = aOther.TestIntegerMaxValue; aModified = true; }
            if(TestFloatValue != aOther.TestFloatValue) { TestFloatValue = aOther.TestFloatValue; aModified = true; }
            if(TestFloatMinValue != aOther.TestFloatMinValue) { TestFloatMinValue = aOther.TestFloatMinValue; aModified = true; }
            if(TestFloatMaxValue != aOther.TestFloatMaxValue) { TestFloatMaxValue = aOther.TestFloatMaxValue; aModified = true; }
          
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
            // The data-contract serializer resolves its known types from the application-wide
            // factory. ApplicationContext.Current must therefore be set before any serialization
            // touches this type.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion
        #region IKnownDataSerializable Membres

        /// <summary>
        /// Gets the type identifier
        /// </summary>
        /// <returns>Type identifier</returns>
        public override Guid GetTypeIdentifier() {
            // This GUID tags the type in saved data. Changing it stops existing files from
            // resolving to this class.
            return TypeIdentifier;
        }

        /// <summary>
        /// Gets the delegate to call to instanciate a new duplicate from this template
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() {
            // The factory uses this delegate to make blank instances. They receive the defaults
            // from the parameterless constructor.
            return () => new TestOptions();
        }

        /// <summary>
        /// Gets the delegate to call to instanciate a new duplicate from this template
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() {
            // This path runs the private reader constructor, which is the only way from outside to
            // build an instance from a reader.
            return reader => new TestOptions(reader);
        }

        /// <summary>
        /// Gets the known types
        /// </summary>
        public override Type[] GetKnownTypes() {
            // The language type is listed alongside the options type so that it is registered in
            // the same factory.
            return new Type[]
                       {
                           typeof (TestOptions),
                           typeof (GalriVo.Base.Data.Language)
                       };
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public override object Clone() {
            // A clone is the same as a copy with no copying information.
            return new TestOptions(this);
        }
        #endregion

        #region IDuplicable Members

        /// <summary>
        /// Duplicates this object
        /// </summary>
        /// <param name="inInfos">Copying informations</param>
        /// <returns>Duplicated object</returns>
        public override object Copy(CopyingInfos inInfos) {
            return new TestOptions(this, inInfos);
        }
        #endregion
        #region ISerializable Members

        /// <summary>
        /// Ecrit le contenu de l'objet
        /// </summary>
        /// <param name="inWriter">Writer</param>
        /// <returns>Ecriture length</returns>
        protected override long WriteRaw(IWriter inWriter) {
            // Base data is written first so the reader constructor and ReadRaw can read it back in
            // the same order.
            long aLength = base.WriteRaw(inWriter);
           
            // The local copy lets the writer take a ref parameter without touching the property.
            string aTestTextValue = TestTextValue;
            
            // The enum is narrowed to a byte here, so a value above 255 would be truncated.
            aLength += inWriter.WriteEnumAsByte<Length>("TestEnumValue", (byte) (TestEnumValue) );
            aLength += inWriter.WriteBool("TestBoolValue", TestBoolValue);
            aLength += inWriter.WriteString("TestTextValue", ref aTestTextValue);
            aLength += inWriter.WriteInt("TestIntegerValue", TestIntegerValue);
            aLength += inWriter.WriteInt("TestIntegerMinValue", TestIntegerMinValue);
            aLength += inWriter.WriteInt("TestIntegerMaxValue", TestIntegerMaxValue);
            aLength += inWriter.WriteFloat("TestFloatValue", TestFloatValue);
            aLength += inWriter.WriteFloat("TestFloatMinValue", TestFloatMinValue);
            aLength += inWriter.WriteFloat("TestFloatMaxValue", TestFloatMaxValue);
            // The returned total covers the base length plus every field written here.
            return aLength;
        }
        /// <summary>
        /// Lit le contenu de l'objet
        /// </summary>
        /// <param name="inReader">Reader</param>
        protected override void ReadRaw(IReader inReader) {
            // Every field is overwritten in place, in the exact order WriteRaw uses.
            base.ReadRaw(inReader);

            TestEnumValue = (Length)inReader.ReadEnumAsByte("TestEnumValue");
            TestBoolValue = inReader.ReadBool("TestBoolValue");
            TestTextValue = inReader.ReadString("TestTextValue");
            TestIntegerValue = inReader.ReadInt("TestIntegerValue");
            TestIntegerMinValue = inReader.ReadInt("TestIntegerMinValue");
            TestIntegerMaxValue = inReader.ReadInt("TestIntegerMaxValue");
            TestFloatValue = inReader.ReadFloat("TestFloatValue");
            TestFloatMinValue = inReader.ReadFloat("TestFloatMinValue");
            TestFloatMaxValue = inReader.ReadFloat("TestFloatMaxValue");
        }
        #endregion

        #region Private Members

        /// <summary>
        /// Type identifier
        /// </summary>
        static readonly Guid TypeIdentifier = new Guid("17B666D6-D2DD-4A76-9699-904D88806BF7");
        #endregion
    }
}
