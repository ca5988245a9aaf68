/*
 * Wraps a GpsCoordinates value as a measure whose serialized prefix is 'G'. Serialize writes the
 * coordinates through their ToString with nine decimals in the invariant culture, and the string
 * constructor reads them back with GpsCoordinates.Parse, so those two formats must stay
 * compatible. Unlike the double-based measures, Equals and Equalise compare coordinates with exact
 * Equals rather than a tolerance.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Geometry;
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace GalriVo.Base.Data
{
    public sealed class GpsCoordinatesMeasureValue : MeasureValue<GpsCoordinates>, IGpsCoordinatesMeasureValue, IEquatable<GpsCoordinatesMeasureValue>
    {
        /// <summary>
        /// Alias for Value, marked to be skipped by the XML and data-contract serializers and by
        /// the IgnoreEntityFramework attribute.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        [IgnoreEntityFramework]
        public GpsCoordinates Coordinates
        {
            get { return Value; }
            set { Value = value; }
        }

        public GpsCoordinatesMeasureValue(GpsCoordinates inValue) : base(inValue) { }

        public GpsCoordinatesMeasureValue(string inSerializedValue, int inSerializationVersion) : base(inSerializedValue, inSerializationVersion)
        {
            Value = GpsCoordinates.Parse(inSerializedValue);
        }

        public GpsCoordinatesMeasureValue(GpsCoordinatesMeasureValue inGpsCoordinatesMeasureValue) : base(inGpsCoordinatesMeasureValue)
        {
            // Builds a new GpsCoordinates from the source value instead of reusing the source's
            // instance.
            Value = new GpsCoordinates(inGpsCoordinatesMeasureValue.Value);
        }

        public override string ToString()
        {
            return Value.ToString();
        }
        public override bool Equals(object obj) { return Equals(obj as GpsCoordinatesMeasureValue); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public override MeasureTypes GetMeasureType()
        {
            return MeasureTypes.GpsCoordinates;
        }

        protected override string SerializeTypedValue(GpsCoordinates inValue)
        {
            // Serialize prefixes this text with "G:".
            return inValue.ToString("0.000000000", CultureInfo.InvariantCulture);
        }

        public bool Equals(GpsCoordinatesMeasureValue other)
        {
            if (other == null)
            {
                return false;
            }
            if (!Value.Equals(other.Value))
            {
                return false;
            }

            return base.Equals(other);
        }
        public override bool Equalise(object inOther)
        {
            GpsCoordinatesMeasureValue gpsCoordinatesMeasureValue = inOther as GpsCoordinatesMeasureValue;
            if (gpsCoordinatesMeasureValue == null)
            {
                return false;
            }
            var result = false;
            // Exact comparison; the method returns true only when the value is actually replaced.
            if (!Value.Equals(gpsCoordinatesMeasureValue.Value))
            {
                Value = gpsCoordinatesMeasureValue.Value;
                result = true;
            }

            return result;
        }

        public override object Clone()
        {
            return new GpsCoordinatesMeasureValue(this);
        }
    }
}
