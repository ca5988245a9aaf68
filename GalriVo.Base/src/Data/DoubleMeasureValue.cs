/*
 * Base for measures held as a double; it parses and serializes the number in the invariant
 * culture, so the stored text does not depend on the user's culture, while ToString formats it for
 * display.
 */
using System.Globalization;

namespace GalriVo.Base.Data
{
    public abstract class DoubleMeasureValue : MeasureValue<double>
    {
        protected DoubleMeasureValue(double inValue) : base(inValue) { }

        /// <summary>
        /// The base string constructor leaves Value unset, so it is parsed here.
        /// </summary>
        protected DoubleMeasureValue(string inSerializedValue, int inSerializationVersion) : base(inSerializedValue, inSerializationVersion)
        {
            Value = double.Parse(inSerializedValue, CultureInfo.InvariantCulture);
        }

        protected DoubleMeasureValue(DoubleMeasureValue inDoubleMeasureValue) : base(inDoubleMeasureValue)
        {
            Value = inDoubleMeasureValue.Value;
        }

        public override string ToString()
        {
            // Display only: two decimals in the current culture, e.g. 3.14159 becomes "3.14", or
            // "3,14" where the comma is the decimal mark.
            return Value.ToString("0.00", CultureInfo.CurrentCulture);
        }
        protected override string SerializeTypedValue(double inValue)
        {
            return inValue.ToString(CultureInfo.InvariantCulture);
        }
    }
}
