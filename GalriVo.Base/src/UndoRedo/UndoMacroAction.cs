using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Macros;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Base.UndoRedo
{
    /// <summary>
    /// This type defines the macro action for the 'Undo' command.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class UndoMacroAction : MacroAction, IEquatable<UndoMacroAction>
    {
        /// <summary>
        /// Gets the identifier of this type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("97FEB9A3-FDAD-4A1F-8670-467B2F87482F");

        /// <summary>
        /// Declares the Level field.
        /// </summary>
        private int level;

        /// <summary>
        /// Gets or sets the Level.
        /// </summary>
        [DataMember]
        public int Level
        {
            // Level -1 means one undo step, any other value is the target passed to UndoTo. No
            // range is enforced, so the stored value is replayed as is.
            get { return level; }
            set { level = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UndoMacroAction"/> class.
        /// </summary>
        public UndoMacroAction()
        {
            // The factory's parameterless form defaults to a single step.
            level = -1;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UndoMacroAction"/> class.
        /// </summary>
        /// <param name="inLevel">The <see cref="Int32"/> defining the level of the undo to perform.</param>
        public UndoMacroAction(int inLevel)
        {
            level = inLevel;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UndoMacroAction"/> class.
        /// </summary>
        /// <param name="inReader">The <see cref="IReader"/> instance used to read the data.</param>
        private UndoMacroAction(IReader inReader)
            : base(inReader)
        {
            // Uses the "Level" key written by WriteRaw; the two must stay identical for saved
            // macros to load.
            level = inReader.ReadInt("Level");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UndoMacroAction"/> class.
        /// </summary>
        /// <param name="inUndoMacroAction">The <see cref="UndoMacroAction"/> to copy.</param>
        public UndoMacroAction(UndoMacroAction inUndoMacroAction)
            : this(inUndoMacroAction, null)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="UndoMacroAction"/> class.
        /// </summary>
        /// <param name="inUndoMacroAction">The <see cref="UndoMacroAction"/> to copy.</param>
        /// <param name="inInfos">The copy informations.</param>
        public UndoMacroAction(UndoMacroAction inUndoMacroAction,
                               CopyingInfos inInfos)
            : base(inUndoMacroAction, inInfos)
        {
            // The level is copied directly; the base constructor handles the inherited state
            // described by inInfos.
            level = inUndoMacroAction.level;
        }

        /// <summary>
        /// Gets the string representation of the Action.
        /// </summary>
        /// <returns>A string representing the Action.</returns>
        public override string ToString()
        {
            return "UndoMacroAction";
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns><see langword="true" /> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <see langword="false" />.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as UndoMacroAction);
        }

        /// <summary>
        /// Equals the specified other.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns><see langword="true" /> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <see langword="false" />.</returns>
        public bool Equals(UndoMacroAction other)
        {
            // Equal only when both the level and the base state match.
            if (other == null)
            {
                return false;
            }
            if (level != other.level)
            {
                return false;
            }
            return base.Equals(other);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            // The hash is by identity, unlike the value-based Equals, so equal actions can land in
            // different hash buckets.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Gets the known type.
        /// </summary>
        /// <returns>An <see cref="IEnumerable{Type}"/>.</returns>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // The serializer's known types are everything registered with the factory, not just
            // this class.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Gets the type identifier.
        /// </summary>
        /// <returns>A <see cref="Guid"/> defining the underlying type identifier.</returns>
        public override Guid GetTypeIdentifier()
        {
            // Saved macros identify this type by this value, so it must not change.
            return TypeIdentifier;
        }

        /// <summary>
        /// Gets the instanciate delegate.
        /// </summary>
        /// <returns>The delegate used to instanciate a known object.</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => { return new UndoMacroAction(); };
        }

        /// <summary>
        /// Gets the instanciate delegate.
        /// </summary>
        /// <returns>The delegate used to instanciate a known object with a reader.</returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => { return new UndoMacroAction(reader); };
        }

        /// <summary>
        /// Gets the known object types.
        /// </summary>
        /// <returns>An array of known object types.</returns>
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(UndoMacroAction) };
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public override object Clone()
        {
            return new UndoMacroAction(this);
        }

        /// <summary>
        /// Copies the specified options.
        /// </summary>
        /// <param name="inInfos">The infos.</param>
        /// <returns>A copy of the object.</returns>
        public override object Copy(CopyingInfos inInfos)
        {
            return new UndoMacroAction(this, inInfos);
        }

        /// <summary>
        /// Writes the raw data to the specified <see cref="IWriter"/>.
        /// </summary>
        /// <param name="inWriter">The <see cref="IWriter"/> instance used to write the data.</param>
        /// <returns>The number of bytes written.</returns>
        protected override long WriteRaw(IWriter inWriter)
        {
            // The base data comes first, in the same order ReadRaw consumes it. The size sums both
            // parts.
            long size = base.WriteRaw(inWriter);

            size += inWriter.WriteInt("Level", level);

            return size;
        }

        /// <summary>
        /// Reads the raw data from the specified <see cref="IReader" />.
        /// </summary>
        /// <param name="inReader">The <see cref="IReader" /> instance used to read the data.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            // Read after base.ReadRaw so the stream order matches the order WriteRaw wrote in.
            level = inReader.ReadInt("Level");
        }
    }
}
