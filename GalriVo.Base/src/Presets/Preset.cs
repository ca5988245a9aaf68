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
    /// Preset
    /// </summary>
    [DataContract, KnownType("GetKnownType")]
    public abstract class Preset : IPreset, IKnownObject, Types.ICloneable, IWritable, IReadable, IEquatable<Preset>
    {
        /// <summary>
        /// Name
        /// </summary>
        private string identifier;
        /// <summary>
        /// Gets or sets the name
        /// </summary>
        /// <value>
        /// string name.
        /// </value>
        [DataMember]
        public string Identifier
        {
            get
            {
                return identifier;
            }
            set
            {
                // The identifier is stored as given, with no check for null or duplicates.
                identifier = value;
            }
        }
        /// <summary>
        /// Default constructor
        /// </summary>
        protected Preset()
        {
            identifier = null;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="inName">Name.</param>
        protected Preset(string inName)
        {
            Identifier = inName;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="inReader">Reader</param>
        protected Preset(IReader inReader)
        {
            // The base part is always read first, before the derived constructors read "Value".
            identifier = inReader.ReadString("Identifier");
        }
        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="inPreset">Preset</param>
        protected Preset(Preset inPreset)
        {
            identifier = inPreset.identifier;
        }
        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="obj">Object to compare to</param>
        /// <returns>True if both match</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as Preset);
        }
        /// <summary>
        /// Hashcode
        /// </summary>
        /// <returns>Hashcode</returns>
        public override int GetHashCode()
        {
            // Based on the identifier only, which Equals always compares, so equal presets hash alike.
            return identifier == null ? 0 : identifier.GetHashCode();
        }
        /// <inheritdoc />
        public bool Equals(Preset other)
        {
            if (other == null) return false;
            // Compares only the identifier, ordinally. Two presets with null identifiers match
            // here, and derived types add their value check on top.
            if (!string.Equals(identifier, other.identifier)) return false;
            return true;
        }
        /// <inheritdoc />
        public abstract Type GetValueType();
        /// <summary>
        /// Required by Unity
        /// </summary>
        /// <returns></returns>
        [Preserve]
        // ReSharper disable once UnusedMember.Local
        static IEnumerable<Type> GetKnownType()
        {
            // Lists every type the known-object factory registers, so the serializer can resolve
            // derived presets.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        //////////////
        //// IKnownObject
        /// <inheritdoc />
        public abstract Guid GetTypeIdentifier();
        /// <inheritdoc />
        public abstract InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate();
        /// <inheritdoc />
        public abstract InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate();
        /// <inheritdoc />
        public abstract Type[] GetKnownTypes();

        //////////////
        //// ICloneable
        /// <inheritdoc />
        public abstract object Clone();

        //////////////
        //// IWritable
        /// <inheritdoc />
        public long Write(IWriter inWriter)
        {
            // Write is the non-virtual entry point. Subclasses extend WriteRaw and call the base
            // first so that the identifier always leads.
            return WriteRaw(inWriter);
        }
        /// <summary>
        /// Protected write entity
        /// </summary>
        /// <param name="inWriter">Writer</param>
        /// <returns>Size in bytes</returns>
        protected virtual long WriteRaw(IWriter inWriter)
        {
            // Writes the "Identifier" key, which both the reader constructor and ReadRaw expect.
            return inWriter.WriteString("Identifier", ref identifier);
        }

        //////////////
        //// IReadable
        /// <inheritdoc />
        public void Read(IReader inReader)
        {
            // Read is the non-virtual entry point. Subclasses extend ReadRaw and call the base
            // first, in the same order as WriteRaw.
            ReadRaw(inReader);
        }
        /// <summary>
        /// Read raw
        /// </summary>
        /// <param name="inReader">Reader</param>
        protected virtual void ReadRaw(IReader inReader)
        {
            identifier = inReader.ReadString("Identifier");
        }
        /// <inheritdoc />
        public virtual void AfterRead(IReader inReader)
        {

        }
    }
}
