using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.Presets
{
    /// <summary>
    /// String preset
    /// </summary>
    [DataContract, KnownType("GetKnownType")]
    public class StringPreset : Preset
    {
        /// <summary>
        /// Value
        /// </summary>
        private string value;
        /// <summary>
        /// Gets or sets the value
        /// </summary>
        /// <value>
        /// string value
        /// </value>
        [DataMember]
        public string Value
        {
            get
            {
                return value;
            }
            set
            {
                // Ordinal, case-sensitive comparison. Null and null are equal, and null differs
                // from an empty string.
                if (!string.Equals(this.value, value))
                {
                    this.value = value;
                }
            }
        }
        /// <summary>
        /// Default constructor
        /// </summary>
        public StringPreset()
        {
            // A default-built preset holds a null value, not an empty string.
            value = null;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="inName">Name.</param>
        /// <param name="inValue">Value.</param>
        public StringPreset(string inName, string inValue) : base(inName)
        {
            value = inValue;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="inReader">Reader.</param>
        protected StringPreset(IReader inReader) : base(inReader)
        {
            // Runs after the base constructor has read "Identifier". The "Value" key must match
            // the one WriteRaw writes.
            value = inReader.ReadString("Value");
        }
        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="inPreset">Preset</param>
        public StringPreset(StringPreset inPreset) : base(inPreset)
        {
            value = inPreset.value;
        }
        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="obj">Object to compare to</param>
        /// <returns>True if both match</returns>
        public override bool Equals(object obj)
        {
            // Anything that is not a StringPreset, including another preset type with the same
            // identifier, becomes null here and compares unequal.
            return Equals(obj as StringPreset);
        }
        /// <summary>
        /// Hashcode
        /// </summary>
        /// <returns>Hashcode</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <inheritdoc />
        public override Type GetValueType()
        {
            return typeof(string);
        }
        /// <summary>
        /// Required by Unity
        /// </summary>
        /// <returns></returns>
        [Preserve]
        // ReSharper disable once UnusedMember.Local
        static IEnumerable<Type> GetKnownType()
        {
            // Gives the data contract serializer every type the known-object factory registers, so
            // preset types from loaded plugin assemblies can be read too.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        /// <summary>
        /// Equals to string
        /// </summary>
        /// <param name="other">Comparer</param>
        /// <returns>True if equals</returns>
        public bool Equals(StringPreset other)
        {
            if (other == null) return false;
            // Exact ordinal match. Two presets that both hold null values are equal.
            if (!string.Equals(Value, other.Value)) return false;
            return base.Equals(other);
        }
        /// <inheritdoc />
        public override Guid GetTypeIdentifier()
        {
            // Identifies this type in saved data. Changing the Guid would stop string presets
            // saved earlier from being recognised.
            return TypeIdentifier;
        }
        /// <inheritdoc />
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new StringPreset();
        }
        /// <inheritdoc />
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new StringPreset(reader);
        }
        /// <inheritdoc />
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(StringPreset) };
        }
        /// <inheritdoc />
        public override object Clone()
        {
            return new StringPreset(this);
        }
        /// <inheritdoc />
        protected override long WriteRaw(IWriter inWriter)
        {
            // Base fields are written first and ReadRaw reads them first, so the two orders must
            // stay in step. The returned length is the sum of both parts.
            long length = base.WriteRaw(inWriter);
            length += inWriter.WriteString("Value", ref value);
            return length;
        }
        /// <inheritdoc />
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // Reads the same "Value" key that WriteRaw writes.
            value = inReader.ReadString("Value");
        }
        /// <summary>
        /// Type Identifier
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("98B0ECB7-7E74-41DF-8809-6E57DAFAFDDE");
    }
}
