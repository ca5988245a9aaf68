/*
 * Pressure measure built on the double measure. Parsing, serialization and display come from
 * DoubleMeasureValue, and this class adds the Pressure measure type (prefix 'P') and treats values
 * within Maths.Tolerances.Pressure of each other as equal.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Extensions;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace GalriVo.Base.Data
{
    public sealed class PressureMeasureValue : DoubleMeasureValue, IPressureMeasureValue, IEquatable<PressureMeasureValue>
    {
        /// <summary>
        /// Alias for Value, skipped by the serializers.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        [IgnoreEntityFramework]
        public double Pressure
        {
            get { return Value; }
            set { Value = value; }
        }

        public PressureMeasureValue(double inValue) : base(inValue) { }

        /// <summary>
        /// DoubleMeasureValue parses the invariant-culture text, e.g. "1013.25" taken from
        /// "P:1013.25".
        /// </summary>
        public PressureMeasureValue(string inSerializedValue, int inSerializationVersion) : base(inSerializedValue, inSerializationVersion) { }

        public PressureMeasureValue(PressureMeasureValue inPressureMeasureValue) : base(inPressureMeasureValue) { }

        public override bool Equals(object obj) { return Equals(obj as PressureMeasureValue); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public override MeasureTypes GetMeasureType()
        {
            return MeasureTypes.Pressure;
        }

        public bool Equals(PressureMeasureValue other)
        {
            if (other == null)
            {
                return false;
            }
            // Equal within the tolerance rather than exactly; the base call then checks the
            // measure type.
            if (!Value.EqualsWithTol(other.Value, Maths.Tolerances.Pressure))
            {
                return false;
            }

            return base.Equals(other);
        }
        /// <summary>
        /// A value within tolerance is left as it is and the method returns false; otherwise the
        /// other value is copied and the method returns true.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            PressureMeasureValue pressureMeasureValue = inOther as PressureMeasureValue;
            if (pressureMeasureValue == null)
            {
                return false;
            }
            var result = false;
            if (!Value.EqualsWithTol(pressureMeasureValue.Value, Maths.Tolerances.Pressure))
            {
                Value = pressureMeasureValue.Value;
                result = true;
            }

            return result;
        }

        public override object Clone()
        {
            return new PressureMeasureValue(this);
        }
    }
}
