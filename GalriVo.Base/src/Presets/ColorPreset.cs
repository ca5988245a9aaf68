/*
 * A preset that carries one Geometry.Color value, white by default, on top of what the Preset base
 * class holds. The color is stored as a nested readable/writable object under the "Value" key,
 * after the base fields. The preset registers with the known-object factory through its own type
 * id and creation delegates. Equality needs an equal color, compared with the null-safe static
 * object.Equals, and the base class's equality.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using Geometry = GalriVo.Base.Geometry;
namespace GalriVo.Base.Presets
{
    [DataContract]
    [KnownType("GetKnownType")]
    public class ColorPreset : Preset
    {
        #region Private Members
        private static readonly Guid TypeIdentifier = new Guid("9FF8D839-8E27-4BE1-B9D8-70C789435F08");

        /// <summary>
        /// The color is an object field, not a primitive, so reading, writing and copying treat it
        /// as a nested value.
        /// </summary>
        private Geometry.Color value;

        #endregion
        #region Public Properties
        [DataMember]
        public Geometry.Color Value
        {
            get { return value; }
            set
            {
                // Static object.Equals, so a null on either side compares without throwing; an
                // equal color is not reassigned.
                if (Equals(this.value, value)) 
                    return;
                this.value = value;
            }
        }
        #endregion

        #region Constructors

        public ColorPreset()
        {
            // A new preset starts white, so the value is not null by default.
            value = Geometry.Color.White;
        }

        public ColorPreset(String inName, Geometry.Color inValue)
            : base(inName)
        {
            value = inValue;
        }

        protected ColorPreset(IReader inReader)
            : base(inReader)
        {
            value = inReader.ReadReadable<Geometry.Color>("Value");
        }

        public ColorPreset(ColorPreset inPreset) : base(inPreset)
        {
            // Builds a new Geometry.Color from the source's color instead of assigning the same
            // reference.
            value = new Geometry.Color(inPreset.value);
        }
        #endregion

        #region Overrides of Preset
        public override bool Equals(object obj)
        {
            var other = obj as ColorPreset;
            // The as cast makes any object that is not a ColorPreset unequal. The colors are
            // compared null-safely before the base equality runs.
            if (other == null || !Equals(value, other.value))
                return false;
            return base.Equals(other);
        }

        /// <summary>
        /// The hash is the base preset's, from the identifier, so equal presets hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override Type GetValueType()
        {
            // Tells callers that the stored value is a Geometry.Color.
            return typeof(Geometry.Color);
        }
        #endregion
        #region Private Methods

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion
        #region Implementation of IEquatable<out DoublePreset>

        public bool Equals(DoublePreset other)
        {
            if (other == null)
            {
                return false;
            }
            if (!Equals(Value, other.Value))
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
            // Factory hooks that build a white preset, or one read back through the protected
            // reader constructor.
            return () => new ColorPreset();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (IReader reader) =>
            {
                return new ColorPreset(reader);
            };
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(ColorPreset) };
        }
        #endregion

        #region Implementation of ICloneable
        /// <summary>
        /// Copies through the copy constructor, which also rebuilds the color.
        /// </summary>
        public override object Clone()
        {
            return new ColorPreset(this);
        }
        #endregion

        #region Implementation of IWritable

        protected override long WriteRaw(IWriter inWriter)
        {
            long size = base.WriteRaw(inWriter);

            // The color is written as a nested writable under "Value", after the base fields.
            // ReadRaw and the reader constructor read it back with ReadReadable.
            size += inWriter.WriteWritable("Value", value);
            return size;
        }
        #endregion

        #region Implementation of IReadable

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            value = inReader.ReadReadable<Geometry.Color>("Value");
        }
        #endregion
    }
}
