/*
 * Base for measures that hold an NfcTag: Serialize writes the tag's ToString and the string
 * constructor reads it back with NfcTag.Parse, so those two must round-trip. It keeps the base
 * GetMeasureType, which reports Unknown and so prefix 'U', unless a subclass overrides it.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Nfc;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace GalriVo.Base.Data
{
    public abstract class NfcTagMeasureValue : MeasureValue<NfcTag>, INfcTagMeasureValue
    {
        /// <summary>
        /// Alias for Value, skipped by the serializers.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        [IgnoreEntityFramework]
        public NfcTag NfcTag
        {
            get { return Value; }
            set { Value = value; }
        }

        protected NfcTagMeasureValue(NfcTag inValue) : base(inValue) { }

        protected NfcTagMeasureValue(string inSerializedValue, int inSerializationVersion) : base(inSerializedValue, inSerializationVersion)
        {
            Value = NfcTag.Parse(inSerializedValue);
        }

        protected NfcTagMeasureValue(NfcTagMeasureValue inNfcTagMeasureValue) : base(inNfcTagMeasureValue)
        {
            Value = inNfcTagMeasureValue.Value;
        }

        public override string ToString()
        {
            return Value.ToString();
        }
        protected override string SerializeTypedValue(NfcTag inValue)
        {
            return inValue.ToString();
        }
    }
}
