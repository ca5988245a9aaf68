/*
 * Holds one editable bottle location as three double coordinates and an integer priority. Each
 * setter passes its field through the inherited SetValue with a delegate that writes the field and
 * raises OnPropertyChanged. Equals tests the coordinates with EqualsWithTol and the priority
 * exactly before deferring to base.Equals, and Equalise copies differing values from another
 * instance through the setters. The remaining overrides supply a fixed type Guid, a factory, a
 * known-type list and a copy-constructor Clone.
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
    /// UserBottleLocationData represents a data container for a bottle location.
    /// UserBottleLocationData inherits ObjectInEditable, which provides it the undo/redo functionality.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class UserBottleLocationData : ObjectInEditable, IEquatable<UserBottleLocationData> {
        // define this class guid that is used at serializing and deserializing.
        private static readonly Guid TypeIdentifier = new Guid("3653C7C8-0ADD-4A4C-A12E-8347272E56D6");
        
        #region Data

        /// <summary>
        /// These fields change after construction only through the property setters below.
        /// </summary>
        private Double x;
        private Double y;
        private Double z;
        private Int32 priority;

        #endregion

        #region Accessors

        /// <summary>
        /// A coordinate or priority of 0 is omitted from serialized data because of
        /// EmitDefaultValue false, and stays 0 when read back.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0.0)]
        public Double X {
            get {
                return x;
            }
            set {
                // Writing the field inside the delegate, not before SetValue, keeps the old value
                // available to SetValue when it is called.
                SetValue<Double>(x, value, delegate (Double v) {
                    x = v;
                    OnPropertyChanged("X");
                }, "X");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0.0)]
        public Double Y {
            get {
                return y;
            }
            set {
                SetValue<Double>(y, value, delegate (Double v) {
                    y = v;
                    OnPropertyChanged("Y");
                }, "Y");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0.0)]
        public Double Z {
            get {
                return z;
            }
            set {
                SetValue<Double>(z, value, delegate (Double v) {
                    z = v;
                    OnPropertyChanged("Z");
                }, "Z");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0)]
        public Int32 Priority {
            get {
                return priority;
            }
            set {
                SetValue<Int32>(priority, value, delegate (Int32 v) {
                    priority = v;
                    OnPropertyChanged("Priority");
                }, "Priority");
            }
        }
        #endregion Accessors

        #region Constructors and finalizers

        /// <summary>
        /// Initialize a new instance of <see cref="UserBottleLocationData"/> with default values
        /// </summary>
        public UserBottleLocationData() :base() {
            // Both constructors give the same zero state; only the base constructor receives
            // different input.
            x = 0.0;
            y = 0.0;
            z = 0.0;
            priority = 0;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="UserBottleLocationData"/> with the given <see cref="IEditable"/>
        /// </summary>
        /// <param name="inEditable"></param>
        public UserBottleLocationData(IEditable inEditable) : base(inEditable) {
            x = 0.0;
            y = 0.0;
            z = 0.0;
            priority = 0;
        }

        /// <summary>
        /// initialize this instace with other provied instace.
        /// </summary>
        /// <param name="inUserBottleLocationData"></param>
        public UserBottleLocationData(UserBottleLocationData inUserBottleLocationData) : base(inUserBottleLocationData) {
            // Copies the four fields from a non-null source after the base constructor has handled
            // the inherited state.
            x = inUserBottleLocationData.x;
            y = inUserBottleLocationData.y;
            z = inUserBottleLocationData.z;
            priority = inUserBottleLocationData.priority;
        }


        #endregion Constructors and finalizers

        #region Methods

        public override string ToString() {
            // String.Format uses the current culture, so x = 1.5, y = 2, z = 0 with priority 4
            // prints "(1.5, 2, 0) - 4", or "(1,5, 2, 0) - 4" under a comma-decimal culture.
            return String.Format("({0}, {1}, {2})", x, y, z)+" - "+priority.ToString();
        }

        public override Boolean Equals(Object obj) {
            return Equals(obj as UserBottleLocationData); 
        }

        public override Int32 GetHashCode() {
            // Reference-based hash, fixed for the object's lifetime regardless of coordinate
            // edits.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }
        [Preserve]
        private static IEnumerable<Type> GetKnownType() {
            // Reached only by name through the KnownType attribute during data-contract
            // serialization.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public bool Equals(UserBottleLocationData other) {
            if (other == null) {
                return false;
            }
            // Coordinates use EqualsWithTol while priority uses exact integer comparison, and the
            // first mismatch returns false.
            if (!x.EqualsWithTol(other.x)) {
                return false;
            }
            if (!y.EqualsWithTol(other.y)) {
                return false;
            }
            if (!z.EqualsWithTol(other.z)) {
                return false;
            }
            if (priority != other.priority) {
                return false;
            }
            // The base comparison runs only after all four fields here have matched.
            return base.Equals(other);
        }

        public override bool Equalise(object inOther) {
            UserBottleLocationData other = inOther as UserBottleLocationData;
            if (other == null) {
                return false;
            }
            bool result = false;
            // Each differing value is assigned through its property so the change is announced; a
            // null or foreign argument returns false earlier with no change.
            if (!x.EqualsWithTol(other.x)) {
                X = other.x;
                result = true;
            }
            if (!y.EqualsWithTol(other.y)) {
                Y = other.y;
                result = true;
            }
            if (!z.EqualsWithTol(other.z)) {
                Z = other.z;
                result = true;
            }
            if (priority != other.priority) {
                Priority = other.priority;
                result = true;
            }
            // True when at least one of the four properties was assigned.
            return result;
        }

        public override Guid GetTypeIdentifier() {
            return UserBottleLocationData.TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() {
            // Objects made by this factory come from the parameterless constructor, at the origin
            // with priority 0.
            return delegate () {
                return new UserBottleLocationData();
            };
        }

        public override Type[] GetKnownTypes() {
            return new Type[] {
                typeof(UserBottleLocationData)
            };
        }

        public override object Clone() {
            // A field added to this class must also be copied in the copy constructor, or Clone
            // will reset it to its default.
            return new UserBottleLocationData(this);
        }

        #endregion Methods
    }
}
