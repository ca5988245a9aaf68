/*
 * Generic base for typed measure values whose text form is "prefix:value". Serialize writes the
 * character from GetPrefix, the ':' separator and the subclass's SerializeTypedValue output. The
 * static Generate reads the prefix back and dispatches to the matching subclass's string
 * constructor, so the two prefix tables must agree. Base equality checks only that both sides
 * report the same measure type; subclasses compare their values first and then call it.
 */
using System;
using System.Text;

namespace GalriVo.Base.Data
{
    public abstract class MeasureValue<T> : IMeasureValue, IEquatable<MeasureValue<T>>
    {
        public const char Separator = ':';
        public T Value { get; set; }

        protected MeasureValue(T inValue)
        {
            Value = inValue;
        }

        /// <summary>
        /// Leaves Value at its default; each subclass constructor that chains here must assign
        /// Value itself.
        /// </summary>
        protected MeasureValue(string inSerializedValue, int inSerializationVersion) { }

        /// <summary>
        /// Copies nothing; the subclass copy constructor sets Value.
        /// </summary>
        protected MeasureValue(MeasureValue<T> inMeasureValue) { }

        public override bool Equals(object obj) { return Equals(obj as MeasureValue<T>); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public virtual MeasureTypes GetMeasureType()
        {
            return MeasureTypes.Unknown;
        }

        /// <summary>
        /// A pressure measure, for example, reports Pressure and gets 'P'. RfidData throws
        /// NotImplementedException, and any type missing from the switch throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public virtual char GetPrefix()
        {
            switch (GetMeasureType())
            {
                case MeasureTypes.Unknown: return 'U';
                case MeasureTypes.Temperature: return 'T';
                case MeasureTypes.Hygrometry: return 'H';
                case MeasureTypes.Pressure: return 'P';
                case MeasureTypes.GpsCoordinates: return 'G';
                case MeasureTypes.GsmData: return 'S';
                case MeasureTypes.RfidData: throw new NotImplementedException("Usage of 'R' prefix must be implemented");
                default: throw new ArgumentOutOfRangeException(nameof(GetMeasureType), GetMeasureType(), null);
            }
        }

        /// <summary>
        /// Needs at least two characters: an empty string fails at index 0 and a one-character
        /// string fails in Remove. For example "P:1013.25" gives prefix 'P' and hands "1013.25" to
        /// PressureMeasureValue. Only the first two characters are removed and the second is not
        /// checked, so the value text may itself contain ':'.
        /// </summary>
        public static IMeasureValue Generate(string inSerializedMeasureValue, int inSerializationVersion)
        {
            char prefix = inSerializedMeasureValue[0];
            string serializedValue = inSerializedMeasureValue.Remove(0, 2);  // delete 'x' value prefix and separator ':'
            switch (prefix)
            {
                case 'U': return new UnknownMeasureValue(serializedValue, inSerializationVersion);
                case 'T': return new TemperatureMeasureValue(serializedValue, inSerializationVersion);
                case 'H': return new HygrometryMeasureValue(serializedValue, inSerializationVersion);
                case 'P': return new PressureMeasureValue(serializedValue, inSerializationVersion);
                case 'G': return new GpsCoordinatesMeasureValue(serializedValue, inSerializationVersion);
                case 'S': return new GsmDataMeasureValue(serializedValue, inSerializationVersion);
                case 'R': throw new NotImplementedException("Usage of 'R' prefix must be implemented");
                default: throw new ArgumentOutOfRangeException(string.Format("Unknowned prefix : {0}", prefix));
            }
        }

        /// <summary>
        /// Value is not compared here; that is left to the subclasses.
        /// </summary>
        public bool Equals(MeasureValue<T> other)
        {
            if (other == null)
            {
                return false;
            }
            if (!GetMeasureType().Equals(other.GetMeasureType()))
            {
                return false;
            }
            return true;
        }

        public virtual string Serialize()
        {
            var sb = new StringBuilder();
            sb.Append(GetPrefix());
            sb.Append(Separator);
            sb.Append(SerializeTypedValue(Value));

            return sb.ToString();
        }

        protected abstract string SerializeTypedValue(T inValue);

        public abstract bool Equalise(object inOther);

        public abstract object Clone();
    }
}
