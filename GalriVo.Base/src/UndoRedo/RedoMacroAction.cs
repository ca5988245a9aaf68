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
    /// This type defines the macro action for the Redo command.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class RedoMacroAction : MacroAction, IEquatable<RedoMacroAction>
    {
        /// <summary>
        /// Gets the identifier of this type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("E8069FC0-DD47-41E3-9CA8-610B2777E7BF");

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
            // Level -1 means one redo step, any other value is a target passed to RedoTo. No range
            // is enforced, so a saved or set value is replayed as is.
            get { return level; }
            set { level = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RedoMacroAction"/> class.
        /// </summary>
        public RedoMacroAction()
        {
            // The parameterless form, used by the known-object factory, defaults to a single step.
            level = -1;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RedoMacroAction"/> class.
        /// </summary>
        /// <param name="inLevel">The <see cref="Int32"/> defining the level of the redo to perform.</param>
        public RedoMacroAction(int inLevel)
        {
            level = inLevel;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RedoMacroAction"/> class.
        /// </summary>
        /// <param name="inReader">The <see cref="IReader"/> instance used to read the data.</param>
        private RedoMacroAction(IReader inReader)
            : base(inReader)
        {
            // Reads the same "Level" key that WriteRaw writes; the two must stay in step for saved
            // macros to load.
            level = inReader.ReadInt("Level");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RedoMacroAction"/> class.
        /// </summary>
        /// <param name="inRedoMacroAction">The <see cref="RedoMacroAction"/> to copy.</param>
        public RedoMacroAction(RedoMacroAction inRedoMacroAction)
            : this(inRedoMacroAction, null)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="RedoMacroAction"/> class.
        /// </summary>
        /// <param name="inRedoMacroAction">The <see cref="RedoMacroAction"/> to copy.</param>
        /// <param name="inInfos">The copy informations.</param>
        public RedoMacroAction(RedoMacroAction inRedoMacroAction,
                               CopyingInfos inInfos)
            : base(inRedoMacroAction, inInfos)
        {
            // Level is copied directly; the base constructor handles the inherited state described
            // by inInfos.
            level = inRedoMacroAction.level;
        }

        /// <summary>
        /// Gets the string representation of the Action.
        /// </summary>
        /// <returns>A string representing the Action.</returns>
        public override string ToString()
        {
            return "RedoMacroAction";
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns><see langword="true" /> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <see langword="false" />.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as RedoMacroAction);
        }

        /// <summary>
        /// Equals the specified other.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns><see langword="true" /> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <see langword="false" />.</returns>
        public bool Equals(RedoMacroAction other)
        {
            // Equality needs the same level and the base's own equality, so two single-step redos
            // with different base state are not equal.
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
            // The hash is by identity while Equals compares values, so equal instances can hash
            // differently; hashed collections therefore treat them as distinct keys.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Gets the known type.
        /// </summary>
        /// <returns>An <see cref="IEnumerable{Type}"/>.</returns>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // The data contract serializer gets every type the factory knows, so actions of other
            // registered types can appear in the same graph.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Gets the type identifier.
        /// </summary>
        /// <returns>A <see cref="Guid"/> defining the underlying type identifier.</returns>
        public override Guid GetTypeIdentifier()
        {
            // This fixed identifier is what saved data uses to find this type, so changing it
            // breaks loading of existing macros.
            return TypeIdentifier;
        }

        /// <summary>
        /// Gets the instanciate delegate.
        /// </summary>
        /// <returns>The delegate used to instanciate a known object.</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => { return new RedoMacroAction(); };
        }

        /// <summary>
        /// Gets the instanciate delegate.
        /// </summary>
        /// <returns>The delegate used to instanciate a known object with a reader.</returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => { return new RedoMacroAction(reader); };
        }

        /// <summary>
        /// Gets the known object types.
        /// </summary>
        /// <returns>An array of known object types.</returns>
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(RedoMacroAction) };
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public override object Clone()
        {
            return new RedoMacroAction(this);
        }

        /// <summary>
        /// Copies the specified options.
        /// </summary>
        /// <param name="inInfos">The infos.</param>
        /// <returns>A copy of the object.</returns>
        public override object Copy(CopyingInfos inInfos)
        {
            return new RedoMacroAction(this, inInfos);
        }

        /// <summary>
        /// Writes the raw data to the specified <see cref="IWriter"/>.
        /// </summary>
        /// <param name="inWriter">The <see cref="IWriter"/> instance used to write the data.</param>
        /// <returns>The number of bytes written.</returns>
        protected override long WriteRaw(IWriter inWriter)
        {
            // The base writes first, and ReadRaw reads in the same order. The returned size adds
            // both parts.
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

            // Must follow base.ReadRaw so that the reader's position matches the order used by
            // WriteRaw.
            level = inReader.ReadInt("Level");
        }
    }
}
