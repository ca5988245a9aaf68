/*
 * Relative-humidity measure built on the double measure. Parsing, serialization and display come
 * from DoubleMeasureValue, and this class adds the Hygrometry measure type (prefix 'H') and
 * comparison by tolerance. Equals and Equalise treat values within
 * Maths.Tolerances.HygrometryRelative of each other as equal, so small differences neither break
 * equality nor get copied.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.Properties;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace GalriVo.Base.Data
{
    public sealed class HygrometryMeasureValue : DoubleMeasureValue, IHygrometryMeasureValue, IEquatable<HygrometryMeasureValue>
    {
        /// <summary>
        /// Alias for Value that carries the parameter metadata, with a relative unit; the
        /// serializers skip it.
        /// </summary>
        [HygrometryParameterType(ResourceType = typeof(Resources), Name = nameof(MeasureData) + "_" + nameof(Hygrometry), Unit = GalriVo.Base.Parameters.Units.Hygrometry.Relative)]
        [XmlIgnore]
        [IgnoreDataMember]
        [IgnoreEntityFramework]
        public double Hygrometry
        {
            get { return Value; }
            set { Value = value; }
        }

        public HygrometryMeasureValue(double inValue) : base(inValue) { }

        /// <summary>
        /// DoubleMeasureValue parses the invariant-culture text into Value.
        /// </summary>
        public HygrometryMeasureValue(string inSerializedValue, int inSerializationVersion) : base(inSerializedValue, inSerializationVersion) { }

        public HygrometryMeasureValue(HygrometryMeasureValue inHygrometryMeasureValue) : base(inHygrometryMeasureValue) { }

        public override bool Equals(object obj) { return Equals(obj as HygrometryMeasureValue); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public override MeasureTypes GetMeasureType()
        {
            return MeasureTypes.Hygrometry;
        }

        public bool Equals(HygrometryMeasureValue other)
        {
            if (other == null)
            {
                return false;
            }
            if (!Value.EqualsWithTol(other.Value, Maths.Tolerances.HygrometryRelative))
            {
                return false;
            }

            // The base check adds that both sides report the same measure type.
            return base.Equals(other);
        }
        public override bool Equalise(object inOther)
        {
            HygrometryMeasureValue hygrometryMeasureValue = inOther as HygrometryMeasureValue;
            if (hygrometryMeasureValue == null)
            {
                return false;
            }
            var result = false;
            // A difference inside the tolerance leaves this value untouched, and the method then
            // returns false.
            if (!Value.EqualsWithTol(hygrometryMeasureValue.Value, Maths.Tolerances.HygrometryRelative))
            {
                Value = hygrometryMeasureValue.Value;
                result = true;
            }

            return result;
        }

        public override object Clone()
        {
            return new HygrometryMeasureValue(this);
        }
    }
}
