/*
 * A preset that carries one byte value (0 to 255) on top of what the Preset base class holds. It
 * registers with the known-object factory through its own type id and creation delegates. It
 * serializes through DataContract and through WriteRaw/ReadRaw, base fields first and then the
 * "Value" key. Equality needs the same byte and the base class's equality.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.Presets
{
    [DataContract]
    [KnownType("GetKnownType")]
    public class BytePreset : Preset
    {
        #region Private Members
        /// <summary>
        /// Fixed id that the known-object factory uses for this type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("5340A380-DED3-4807-8383-6912FE39F8DD");

        private byte value;

        #endregion
        #region Public Properties
        [DataMember]
        public byte Value
        {
            get { return value; }
            set
            {
                // An equal byte returns early; otherwise the new value is simply stored.
                if (this.value == value) 
                    return;
                this.value = value;
            }
        }
        #endregion

        #region Constructors

        public BytePreset()
        {
            value = 0;
        }

        public BytePreset(String inName, byte inValue)
            : base(inName)
        {
            value = inValue;
        }

        protected BytePreset(IReader inReader)
            : base(inReader)
        {
            // The base fields come first through base(inReader); the byte is then read under the
            // "Value" key used by WriteRaw.
            value = inReader.ReadByte("Value");
        }

        public BytePreset(BytePreset inPreset) : base(inPreset)
        {
            value = inPreset.value;
        }
        #endregion

        #region Overrides of Preset
        public override bool Equals(object obj)
        {
            return Equals(obj as BytePreset);
        }

        /// <summary>
        /// The hash is the base preset's, from the identifier, so equal presets hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Tells callers that the stored value is a byte.
        /// </summary>
        public override Type GetValueType()
        {
            return typeof(byte);
        }
        #endregion
        #region Private Methods

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion
        #region Implementation of IEquatable<out BytePreset>

        /// <summary>
        /// A null argument or a differing byte returns false before the base comparison is reached.
        /// </summary>
        public bool Equals(BytePreset other)
        {
            if (other == null)
            {
                return false;
            }
            if (value != other.value)
            {
                return false;
            }
            return base.Equals(other);
        }
        #endregion

        #region Implementation of IKnownObject

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Factory hooks that build an empty preset, or one read back through the protected
            // reader constructor.
            return () => new BytePreset();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (IReader reader) =>
            {
                return new BytePreset(reader);
            };
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(BytePreset) };
        }
        #endregion

        #region Implementation of ICloneable
        /// <summary>
        /// The copy constructor copies the base state and the byte.
        /// </summary>
        public override object Clone()
        {
            return new BytePreset(this);
        }
        #endregion

        #region Implementation of IWritable

        /// <summary>
        /// Returns the base size plus the writer's size for the byte. ReadRaw reads the fields in
        /// the same order and under the same key.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long size = base.WriteRaw(inWriter);

            size += inWriter.WriteByte("Value", value);
            return size;
        }
        #endregion

        #region Implementation of IReadable

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            value = inReader.ReadByte("Value");
        }
        #endregion
    }
}
