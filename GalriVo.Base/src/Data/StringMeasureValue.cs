
namespace GalriVo.Base.Data
{
    /// <summary>
    /// Keeps the text unchanged and serializes it verbatim; since Generate strips only the
    /// two-character prefix, a serialized "x:ab:cd" would give a subclass the Value "ab:cd".
    /// </summary>
    public abstract class StringMeasureValue : MeasureValue<string>
    {
        protected StringMeasureValue(string inValue) : base(inValue)
        {
            Value = inValue;
        }

        protected StringMeasureValue(string inSerializedValue, int inSerializationVersion) : base(inSerializedValue, inSerializationVersion)
        {
            Value = inSerializedValue;
        }

        protected StringMeasureValue(StringMeasureValue inStringMeasureValue) : base(inStringMeasureValue)
        {
            Value = inStringMeasureValue.Value;
        }

        public override string ToString()
        {
            // A null Value is returned as null.
            return Value;
        }

        protected override string SerializeTypedValue(string inValue)
        {
            return inValue;
        }
    }
}
