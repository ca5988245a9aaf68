/*
 * Holds the editable state of one bottle: name, mark, comments, price, translation and rotation on
 * three axes, a 3D shape name and a colour split into four ARGB bytes. Every public setter passes
 * the old value, the new value, a field-writing delegate and the property name to the inherited
 * SetValue, and that delegate raises OnPropertyChanged after writing the field. Equals tests each
 * field in turn and then defers to base.Equals, while Equalise uses the same tests to copy
 * differing values from another instance through the setters. The remaining overrides give
 * serialization a fixed type Guid, a factory and a known-type list, and Clone goes through the
 * copy constructor.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using GalriVo.Base.Context;

namespace GalriVo.Base.Data {
    /// <summary>
    /// UserBottleData represents a data container for a bottle.
    /// UserBottleData inherits ObjectInEditable, which provides it the undo/redo functionality.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class UserBottleData : ObjectInEditable,IEquatable<UserBottleData>{
        // define this class guid that is used at serializing and deserializing.
        private static readonly Guid TypeIdentifier = new Guid("0B09B63B-7D04-47C6-9A63-EBA6950100A9");

        #region Data

        /// <summary>
        /// Backing fields are written directly only by the constructors; after construction, every
        /// change made through a property passes through SetValue first.
        /// </summary>
        private string name;
        private bool readOnly;
        private short mark;
        private string comments;
        private double price;
        private double translationX;
        private double translationY;
        private double translationZ;
        private double rotationX;
        private double rotationY;
        private double rotationZ;
        private string shape3DName;
        /// <summary>
        /// The colour is kept as four separate bytes, each 0 to 255, so it serializes and compares
        /// field by field without a colour type.
        /// </summary>
        private byte argbColorA;
        private byte argbColorR;
        private byte argbColorG;
        private byte argbColorB;
        #endregion
        #region Accessors

        /// <summary>
        /// With EmitDefaultValue false, a value equal to its type default (null, false, 0) is left
        /// out of the serialized data, so a Name of null is omitted but an empty string is written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public String Name {
            get {
                return name;
            }
            set {
                // The lambda is the only code on this path that assigns the field and raises the
                // change notification, so any new property should follow the same SetValue
                // pattern.
                SetValue<String>(name, value, delegate (String v) {
                    name = v;
                    OnPropertyChanged("Name"); 
                }, "Name");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(false)]
        public Boolean ReadOnly {
            get {
                return readOnly;
            }
            set {
                SetValue<Boolean>(readOnly, value, delegate (Boolean v) {
                    readOnly = v;
                    OnPropertyChanged("ReadOnly");
                }, "ReadOnly");
            }
        }

        /// <summary>
        /// Mark is also the whole output of ToString, so a mark of 3 prints as "3".
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0)]
        public Int16 Mark {
            get {
                return mark;
            }
            set {
                SetValue<Int16>(mark, value, delegate (Int16 v) {
                    mark = v;
                    OnPropertyChanged("Mark");
                }, "Mark");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public String Comments {
            get {
                return comments;
            }
            set {
                SetValue<String>(comments, value, delegate (String v) {
                    comments = v;
                    OnPropertyChanged("Comments"); 
                }, "Comments");
            }
        }

        /// <summary>
        /// Price and the six pose doubles are compared with EqualsWithTol in Equals and Equalise
        /// rather than with ==.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0.0)]
        public Double Price {
            get {
                return price;
            }
            set {
                SetValue<Double>(price, value, delegate (Double v) {
                    price = v;
                    OnPropertyChanged("Price"); 
                }, "Price");
            }
        }

        /// <summary>
        /// The translation and rotation fields are independent doubles with no range check here;
        /// any double, including negative ones, is stored as given.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0.0)]
        public Double TranslationX {
            get {
                return translationX;
            }
            set {
                SetValue<Double>(translationX, value, delegate (Double v) {
                    translationX = v;
                    OnPropertyChanged("TranslationX");
                }, "TranslationX");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0.0)]
        public Double TranslationY {
            get {
                return translationY;
            }
            set {
                SetValue<Double>(translationY, value, delegate (Double v) {
                    translationY = v;
                    OnPropertyChanged("TranslationY");
                }, "TranslationY");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0.0)]
        public Double TranslationZ {
            get {
                return translationZ;
            }
            set {
                SetValue<Double>(translationZ, value, delegate (Double v) {
                    translationZ = v;
                    OnPropertyChanged("TranslationZ");
                }, "TranslationZ");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0.0)]
        public Double RotationX {
            get {
                return rotationX;
            }
            set {
                SetValue<Double>(rotationX, value, delegate (Double v) {
                    rotationX = v;
                    OnPropertyChanged("RotationX");
                }, "RotationX");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0.0)]
        public Double RotationY {
            get {
                return rotationY;
            }
            set {
                SetValue<Double>(rotationY, value, delegate (Double v) {
                    rotationY = v;
                    OnPropertyChanged("RotationY");
                }, "RotationY");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0.0)]
        public Double RotationZ {
            get {
                return rotationZ;
            }
            set {
                SetValue<Double>(rotationZ, value, delegate (Double v) {
                    rotationZ = v;
                    OnPropertyChanged("RotationZ");
                }, "RotationZ");
            }
        }

        /// <summary>
        /// Unlike Name and Comments, the shape name is compared ordinally, so case and
        /// culture-sensitive differences always count as a change.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public String Shape3DName {
            get {
                return shape3DName;
            }
            set {
                SetValue<String>(shape3DName, value, delegate (String v) {
                    shape3DName = v;
                    OnPropertyChanged("Shape3DName"); 
                }, "Shape3DName");
            }
        }

        /// <summary>
        /// All four colour bytes default to 0, and a zero byte is omitted from serialized output by
        /// EmitDefaultValue.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0)]
        public Byte ArgbColorA {
            get {
                return argbColorA;
            }
            set {
                SetValue<Byte>(argbColorA, value, delegate (Byte v) {
                    argbColorA = v;
                    OnPropertyChanged("ArgbColorA");
                }, "ArgbColorA");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0)]
        public Byte ArgbColorR {
            get {
                return argbColorR;
            }
            set {
                SetValue<Byte>(argbColorR, value, delegate (Byte v) {
                    argbColorR = v;
                    OnPropertyChanged("ArgbColorR");
                }, "ArgbColorR");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0)]
        public Byte ArgbColorG {
            get {
                return argbColorG;
            }
            set {
                SetValue<Byte>(argbColorG, value, delegate (Byte v) {
                    argbColorG = v;
                    OnPropertyChanged("ArgbColorG");
                }, "ArgbColorG");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0)]
        public Byte ArgbColorB {
            get {
                return argbColorB;
            }
            set {
                SetValue<Byte>(argbColorB, value, delegate (Byte v) {
                    argbColorB = v;
                    OnPropertyChanged("ArgbColorB");
                }, "ArgbColorB");
            }
        }

        #endregion Accessors


        #region Constructors and finalizers

        /// <summary>
        /// Initialize a new instance of <see cref="UserBottleData"/> with default values
        /// </summary>
        public UserBottleData() :base() {
            // This constructor leaves comments and shape3DName null, which is also what a
            // deserialized instance keeps when those members were omitted.
            name = null;
            readOnly = false;
            mark = 0;
            comments = null;
            price = 0.0;
            translationX = 0.0;
            translationY = 0.0;
            translationZ = 0.0;
            rotationX = 0.0;
            rotationY = 0.0;
            rotationZ = 0.0;
            shape3DName = null;
            argbColorA = 0;
            argbColorR = 0;
            argbColorG = 0;
            argbColorB = 0;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="UserBottleData"/> with the given <see cref="IEditable"/>
        /// </summary>
        /// <param name="inEditable"></param>
        public UserBottleData(IEditable inEditable) : base(inEditable) {
            name = null;
            readOnly = false;
            mark = 0;
            // Here comments and shape3DName start as empty strings, not null; String.Equals treats
            // null and "" as different, so an instance built this way does not equal one from the
            // parameterless constructor.
            comments = String.Empty;
            price = 0.0;
            translationX = 0.0;
            translationY = 0.0;
            translationZ = 0.0;
            rotationX = 0.0;
            rotationY = 0.0;
            rotationZ = 0.0;
            shape3DName = String.Empty;
            argbColorA = 0;
            argbColorR = 0;
            argbColorG = 0;
            argbColorB = 0;
        }

        /// <summary>
        /// initialize this instace with other provied instace.
        /// </summary>
        /// <param name="inUserBottleData"></param>
        public UserBottleData(UserBottleData inUserBottleData) : base(inUserBottleData) {
            // The source must be non-null because each field is read from it; strings are
            // immutable, so sharing their references gives an independent copy of this class's
            // fields.
            name = inUserBottleData.name;
            readOnly = inUserBottleData.readOnly;
            mark = inUserBottleData.mark;
            comments = inUserBottleData.comments;
            price = inUserBottleData.price;
            translationX = inUserBottleData.translationX;
            translationY = inUserBottleData.translationY;
            translationZ = inUserBottleData.translationZ;
            rotationX = inUserBottleData.rotationX;
            rotationY = inUserBottleData.rotationY;
            rotationZ = inUserBottleData.rotationZ;
            shape3DName = inUserBottleData.shape3DName;
            argbColorA = inUserBottleData.argbColorA;
            argbColorR = inUserBottleData.argbColorR;
            argbColorG = inUserBottleData.argbColorG;
            argbColorB = inUserBottleData.argbColorB;
        }


        #endregion Constructors and finalizers

        #region Methods

        public override string ToString() {
            // Only the mark is shown, so two bottles with different names but the same mark print
            // identically.
            return mark.ToString();
        }
 
        public override Boolean Equals(Object obj) {
            // The as cast turns any non-UserBottleData argument, including null, into null, which
            // the typed overload rejects.
            return Equals(obj as UserBottleData); 
        }

        public override Int32 GetHashCode() {
            // RuntimeHelpers.GetHashCode returns the reference-based hash and ignores any
            // override, so the value stays fixed while properties are edited.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }
        /// <summary>
        /// No code here calls this method directly; the DataContract serializer invokes it by name
        /// through the KnownType attribute and receives every type the KnownObjectFactory returns.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType() {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public bool Equals(UserBottleData other) {
            // Each test returns false at the first mismatch, so later and more costly checks such
            // as base.Equals run only when all fields here match.
            if (other == null) {
                return false;
            }
            // Name and comments compare under the current culture, so the result can depend on the
            // thread's culture settings.
            if (!String.Equals(name, other.name, StringComparison.CurrentCulture)) {
                return false;
            }
            if (readOnly != other.readOnly) {
                return false;
            }
            if (mark != other.mark) {
                return false;
            }
            if (!String.Equals(comments, other.comments, StringComparison.CurrentCulture)) {
                return false;
            }
            // A double counts as equal when EqualsWithTol accepts it, so two prices need not be
            // bit-identical to match.
            if (!price.EqualsWithTol(other.price)) {
                return false;
            }
            if (!translationX.EqualsWithTol(other.translationX)) {
                return false;
            }
            if (!translationY.EqualsWithTol(other.translationY)) {
                return false;
            }
            if (!translationZ.EqualsWithTol(other.translationZ)) {
                return false;
            }
            if (!rotationX.EqualsWithTol(other.rotationX)) {
                return false;
            }
            if (!rotationY.EqualsWithTol(other.rotationY)) {
                return false;
            }
            if (!rotationZ.EqualsWithTol(other.rotationZ)) {
                return false;
            }
            if (!String.Equals(shape3DName, other.shape3DName, StringComparison.Ordinal)) {
                return false;
            }
            if (argbColorA != other.argbColorA) {
                return false;
            }
            if (argbColorR != other.argbColorR) {
                return false;
            }
            if (argbColorG != other.argbColorG) {
                return false;
            }
            if (argbColorB != other.argbColorB) {
                return false;
            }
            // The base comparison runs last, after all sixteen fields of this class have matched.
            return base.Equals(other);
        }

        public override bool Equalise(object inOther) {
            // A null argument or one of another type fails the cast, and the method then returns
            // false without touching any field.
            UserBottleData other = inOther as UserBottleData;
            if (other == null) {
                return false;
            }
            // result becomes true if at least one property is assigned, telling the caller whether
            // anything changed.
            bool result = false;
            if (!String.Equals(name, other.name, StringComparison.CurrentCulture)) {
                // Assigning through the property, not the field, sends each change through
                // SetValue and OnPropertyChanged.
                Name = other.name;
                result = true;
            }
            if (readOnly != other.readOnly) {
                ReadOnly = other.readOnly;
                result = true;
            }
            if (mark != other.mark) {
                Mark = other.mark;
                result = true;
            }
            if (!String.Equals(comments, other.comments, StringComparison.CurrentCulture)) {
                Comments = other.comments;
                result = true;
            }
            // Because the tolerance test decides, a price of 9.5 against 12.0 is copied, but two
            // values EqualsWithTol accepts are left as they are, so they may stay slightly apart.
            if (!price.EqualsWithTol(other.price)) {
                Price = other.price;
                result = true;
            }
            if (!translationX.EqualsWithTol(other.translationX)) {
                TranslationX = other.translationX;
                result = true;
            }
            if (!translationY.EqualsWithTol(other.translationY)) {
                TranslationY = other.translationY;
                result = true;
            }
            if (!translationZ.EqualsWithTol(other.translationZ)) {
                TranslationZ = other.translationZ;
                result = true;
            }
            if (!rotationX.EqualsWithTol(other.rotationX)) {
                RotationX = other.rotationX;
                result = true;
            }
            if (!rotationY.EqualsWithTol(other.rotationY)) {
                RotationY = other.rotationY;
                result = true;
            }
            if (!rotationZ.EqualsWithTol(other.rotationZ)) {
                RotationZ = other.rotationZ;
                result = true;
            }
            if (!String.Equals(shape3DName, other.shape3DName, StringComparison.Ordinal)) {
                Shape3DName = other.shape3DName;
                result = true;
            }
            if (argbColorA != other.argbColorA) {
                ArgbColorA = other.argbColorA;
                result = true;
            }
            if (argbColorR != other.argbColorR) {
                ArgbColorR = other.argbColorR;
                result = true;
            }
            if (argbColorG != other.argbColorG) {
                ArgbColorG = other.argbColorG;
                result = true;
            }
            if (argbColorB != other.argbColorB) {
                ArgbColorB = other.argbColorB;
                result = true;
            }
            // Only this class's fields are copied; no base state is equalised here, so base.Equals
            // may still differ afterwards.
            return result;
        }

        public override Guid GetTypeIdentifier() {
            // The Guid is fixed per class and returned for every instance, so it must not change
            // once data has been serialized with it.
            return UserBottleData.TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() {
            // The factory uses the parameterless constructor, so objects it makes start with null
            // comments and shape name and no IEditable.
            return delegate () {
                return new UserBottleData();
            };
        }

        public override Type[] GetKnownTypes() {
            // Only this one type is listed, unlike GetKnownType, which returns every type in the
            // factory.
            return new Type[] {
                typeof(UserBottleData)
            };
        }

        public override object Clone() {
            // Clone relies on the copy constructor, so a new field must be added there as well or
            // clones will carry its default value.
            return new UserBottleData(this);
        }

        #endregion Methods
    }
}
