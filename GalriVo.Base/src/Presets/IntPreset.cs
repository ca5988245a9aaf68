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
    /// Int preset
    /// </summary>
    [DataContract, KnownType("GetKnownType")]
    public class IntPreset : Preset
    {
        /// <summary>
        /// Value
        /// </summary>
        private int value;
        /// <summary>
        /// Gets or sets the value
        /// </summary>
        /// <value>
        /// int value.
        /// </value>
        [DataMember]
        public int Value
        {
            get
            {
                return value;
            }
            set
            {
                // Integers are compared exactly, unlike the float and double presets, which use a
                // tolerance.
                if (this.value != value)
                {
                    this.value = value;
                }
            }
        }
        /// <summary>
        /// Default constructor
        /// </summary>
        public IntPreset()
        {
            value = 0;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="inName">Name.</param>
        /// <param name="inValue">Value.</param>
        public IntPreset(string inName, int inValue) : base(inName)
        {
            value = inValue;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="inReader">Reader.</param>
        protected IntPreset(IReader inReader) : base(inReader)
        {
            // Runs after the base constructor has read "Identifier". The "Value" key must match
            // the one WriteRaw writes.
            value = inReader.ReadInt("Value");
        }
        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="inPreset">Preset</param>
        public IntPreset(IntPreset inPreset) : base(inPreset)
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
            // Anything that is not an IntPreset, including another preset type with the same
            // identifier, becomes null here and compares unequal.
            return Equals(obj as IntPreset);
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
            return typeof(int);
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
        /// Equals to int
        /// </summary>
        /// <param name="other">Comparer</param>
        /// <returns>True if equals</returns>
        public bool Equals(IntPreset other)
        {
            if (other == null) return false;
            if (Value != other.Value) return false;
            return base.Equals(other);
        }
        /// <inheritdoc />
        public override Guid GetTypeIdentifier()
        {
            // Identifies this type in saved data. Changing the Guid would stop int presets saved
            // earlier from being recognised.
            return TypeIdentifier;
        }
        /// <inheritdoc />
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new IntPreset();
        }
        /// <inheritdoc />
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new IntPreset(reader);
        }
        /// <inheritdoc />
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(IntPreset) };
        }
        /// <inheritdoc />
        public override object Clone()
        {
            return new IntPreset(this);
        }
        /// <inheritdoc />
        protected override long WriteRaw(IWriter inWriter)
        {
            // Base fields are written first and ReadRaw reads them first, so the two orders must
            // stay in step. The returned length is the sum of both parts.
            long length = base.WriteRaw(inWriter);
            length += inWriter.WriteInt("Value", value);
            return length;
        }
        /// <inheritdoc />
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // Reads the same "Value" key that WriteRaw writes.
            value = inReader.ReadInt("Value");
        }
        /// <summary>
        /// Type Identifier
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("C7B48C5A-32F7-4A5F-A264-CE77802B782D");
    }
}
