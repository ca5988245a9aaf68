using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.Presets
{
    /// <summary>
    /// Float preset
    /// </summary>
    [DataContract, KnownType("GetKnownType")]
    public class FloatPreset : Preset
    {
        /// <summary>
        /// Value
        /// </summary>
        private float value;
        /// <summary>
        /// Gets or sets the value
        /// </summary>
        /// <value>
        /// float value.
        /// </value>
        [DataMember]
        public float Value
        {
            // Returns the stored value as it is, with no rounding to the tolerance used by the
            // setter.
            get
            {
                return value;
            }
            set
            {
                // The value changes only when it differs by more than the EqualsWithTol tolerance,
                // so a near-equal assignment keeps the old value.
                if (!this.value.EqualsWithTol(value))
                {
                    this.value = value;
                }
            }
        }
        /// <summary>
        /// Default constructor
        /// </summary>
        public FloatPreset()
        {
            value = 0.0f;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="inName">Name.</param>
        /// <param name="inValue">Value.</param>
        public FloatPreset(string inName, float inValue) : base(inName)
        {
            value = inValue;
        }
        /// <summary>
        /// Constructor with reader.
        /// </summary>
        /// <param name="inReader">Reader.</param>
        protected FloatPreset(IReader inReader) : base(inReader)
        {
            // Runs after the base constructor has read "Identifier". The "Value" key must match
            // the one WriteRaw writes.
            value = inReader.ReadFloat("Value");
        }
        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="inPreset">Preset</param>
        public FloatPreset(FloatPreset inPreset) : base(inPreset)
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
            // Anything that is not a FloatPreset, including another preset type with the same
            // identifier, becomes null here and compares unequal.
            return Equals(obj as FloatPreset);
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
            return typeof(float);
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
        /// Equals to float
        /// </summary>
        /// <param name="other">Comparer</param>
        /// <returns>True if equals</returns>
        public bool Equals(FloatPreset other)
        {
            if (other == null) return false;
            // Compared with tolerance, so two presets whose values differ by less than the
            // tolerance count as equal.
            if (!Value.EqualsWithTol(other.Value)) return false;
            return base.Equals(other);
        }
        /// <inheritdoc />
        public override Guid GetTypeIdentifier()
        {
            // Identifies this type in saved data. Changing the Guid would stop float presets saved
            // earlier from being recognised.
            return TypeIdentifier;
        }
        /// <inheritdoc />
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Factory used by the known-object system to build an empty preset before reading it.
            return () => new FloatPreset();
        }
        /// <inheritdoc />
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new FloatPreset(reader);
        }
        /// <inheritdoc />
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(FloatPreset) };
        }
        /// <inheritdoc />
        public override object Clone()
        {
            return new FloatPreset(this);
        }
        /// <inheritdoc />
        protected override long WriteRaw(IWriter inWriter)
        {
            // Base fields are written first and ReadRaw reads them first, so the two orders must
            // stay in step. The returned length is the sum of both parts.
            long length = base.WriteRaw(inWriter);
            length += inWriter.WriteFloat("Value", value);
            return length;
        }
        /// <inheritdoc />
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // Reads the same "Value" key that WriteRaw writes.
            value = inReader.ReadFloat("Value");
        }
        /// <summary>
        /// Type Identifier
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("00D7FC08-0164-40FE-B2C9-D4C0613A11DC");
    }
}
