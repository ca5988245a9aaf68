/*
 * A preset that carries one bool value on top of what the Preset base class holds. It plugs into
 * the known-object factory with its own type id and creation delegates. It serializes through
 * DataContract and through the WriteRaw/ReadRaw pair, which handle the base fields first and then
 * the "Value" key. Two presets are equal only when their values match and the base equality also
 * holds.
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
    public class BoolPreset : Preset
    {
        #region Private Members
        /// <summary>
        /// Fixed id that the known-object factory uses for this type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("F0DE225A-784B-4DCB-9604-12D6EBF45AF7");

        private bool value;

        #endregion
        #region Public Properties
        [DataMember]
        public bool Value
        {
            get { return value; }
            set
            {
                // An unchanged value returns early; the only effect of a set is the store itself.
                if (this.value == value) 
                    return;
                this.value = value;
            }
        }
        #endregion

        #region Constructors

        public BoolPreset()
        {
            value = false;
        }

        public BoolPreset(String inName, bool inValue)
            : base(inName)
        {
            value = inValue;
        }

        protected BoolPreset(IReader inReader)
            : base(inReader)
        {
            // The base fields are read first through base(inReader), then the "Value" key that
            // WriteRaw writes.
            value = inReader.ReadBool("Value");
        }

        public BoolPreset(BoolPreset inPreset) : base(inPreset)
        {
            value = inPreset.value;
        }
        #endregion

        #region Overrides of Preset
        public override bool Equals(object obj)
        {
            return Equals(obj as BoolPreset);
        }

        /// <summary>
        /// The hash is the base preset's, from the identifier, so equal presets hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Reports the CLR type of the stored value.
        /// </summary>
        public override Type GetValueType()
        {
            return typeof(bool);
        }
        #endregion
        #region Private Methods

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion
        #region Implementation of IEquatable<out BoolPreset>

        /// <summary>
        /// A null or different value fails fast; only then is the base comparison run.
        /// </summary>
        public bool Equals(BoolPreset other)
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
            // Factory hooks that build an empty preset, or one rebuilt from a reader through the
            // protected constructor.
            return () => new BoolPreset();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (IReader reader) =>
            {
                return new BoolPreset(reader);
            };
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(BoolPreset) };
        }
        #endregion

        #region Implementation of ICloneable
        /// <summary>
        /// Copies through the copy constructor, which copies the base state and then the value.
        /// </summary>
        public override object Clone()
        {
            return new BoolPreset(this);
        }
        #endregion

        #region Implementation of IWritable

        /// <summary>
        /// The size is the base size plus what the writer reports for "Value". ReadRaw reads the
        /// fields in this same order.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long size = base.WriteRaw(inWriter);

            size += inWriter.WriteBool("Value", value);
            return size;
        }
        #endregion

        #region Implementation of IReadable

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            value = inReader.ReadBool("Value");
        }
        #endregion
    }
}
