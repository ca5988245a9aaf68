using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Macros;
using GalriVo.Base.RW.Serializers;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Macros
{
    /// <summary>Class which define a macro action with an identifier</summary>
    /// <typeparam name="TIdentifiable">Any object representing an identifiable object of type <see cref="IIdentifiable"/> </typeparam>
    /// <implements>
    ///		<see cref="IEquatable"/>
    ///		<see cref="IIdentifiableMacroAction"/>
    ///	</implements>
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public abstract class IdentifiableMacroAction<TIdentifiable> : ReferenceableMacroAction<TIdentifiable>, IIdentifiableMacroAction, IEquatable<IdentifiableMacroAction<TIdentifiable>>
        where TIdentifiable : class, IIdentifiable
    {
        #region Fields and Properties

        private Guid identifier;
        /// <summary>
        /// Any unique identifying object of type <see cref="Guid"/>
        /// </summary>
        [DataMember]
        public Guid Identifier
        {
            get => identifier;
            set
            {
                if (identifier == value)
                    return;
                identifier = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize a new instance of <see cref="IdentifiableMacroAction{TIdentifiable}"/> or pseudo default constructor for every child class
        /// to be instanciate by the <see cref="MacroActionConverter"/> and independant form serialisation
        /// </summary>
        protected IdentifiableMacroAction() : base() { }

        /// <summary>
        /// Initialize a new instance of <see cref="IdentifiableMacroAction{TIdentifiable}"/> with an identifiable object.
        /// </summary>
        /// <param name="inReferenceable">Any object representing an identifiable object of type <see cref="IIdentifiable"/></param>
        protected IdentifiableMacroAction(TIdentifiable inReferenceable) : base(inReferenceable)
        {
            // The constructor assumes a non-null object; a null argument throws here or earlier in
            // the base constructor.
            identifier = inReferenceable.Identifier;
        }

        /// <summary>
        /// Initialize a new instance of <see cref="IdentifiableMacroAction{TIdentifiable}"/> with a reader for deserialization purpose.
        /// </summary>
        /// <param name="inReader">Any object writer that are able to serialize/deserialize an object</param>
        protected IdentifiableMacroAction(IReader inReader) : base(inReader)
        {
            // Reads the identifier right after the base constructor consumed its own members, so
            // the field order must match WriteRaw: base members first, then Identifier.
            identifier = inReader.ReadGuid(nameof(Identifier));
        }

        /// <summary>
        /// Initialize a new instance of <see cref="IdentifiableMacroAction{TIdentifiable}"/> form another instance of the same type. It will not raise PropertyChanged
        /// </summary>
        /// <param name="inIdentifiableMacroAction">
        /// Any identifiable macro action 
        /// </param>
        /// <remarks>Copy constructor is needed for deserialization</remarks>
        protected IdentifiableMacroAction(IdentifiableMacroAction<TIdentifiable> inIdentifiableMacroAction) 
            : this(inIdentifiableMacroAction, null) { }

        /// <summary>
        /// Initialize a new instance of <see cref="IdentifiableMacroAction{TIdentifiable}"/> form another instance of the same type, using the copying infos for mapping reference. It will not raise PropertyChanged
        /// </summary>
        /// <param name="inIdentifiableMacroAction">
        /// Any identifiable macro action 
        /// </param>
        /// <param name="inInfos">
        /// Any copying infos that contains a correspondence table for reference
        /// </param>
        protected IdentifiableMacroAction(IdentifiableMacroAction<TIdentifiable> inIdentifiableMacroAction, CopyingInfos inInfos) : base(inIdentifiableMacroAction, inInfos)
        {
            // Guid is a value type, so the copy gets its own identifier and shares nothing with
            // the source; the copying infos are used only by the base constructors.
            identifier = inIdentifiableMacroAction.identifier;
        }
        #endregion

        #region Equality

        /// <summary>
        /// Override the <see cref="object.Equals(object)"/> with an instance of <see cref="EditableMacroAction"/>
        /// </summary>
        /// <param name="obj">Any other instance that need to be compared with this one</param>
        /// <returns>true if this instance is equal to the given <paramref name="obj"></paramref></returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as IdentifiableMacroAction<TIdentifiable>);
        }

        /// <summary>
        /// Serves as a Hash function for a particular type. <see cref="GetHashCode"/> is suitable for use in hashing.
        /// <remarks>The value of <see cref="GetHashCode"/> must not changed ever.</remarks>
        /// </summary>
        /// <returns>The hash of this object</returns>
        public override int GetHashCode()
        {
            // The hash depends only on object identity, while Equals compares identifiers, so two
            // equal actions usually hash differently and hashed lookups by value will not find
            // them.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Determines whether the specified IdentifiableMacroAction is equal to the current IdentifiableMacroAction
        /// </summary>
        /// <param name="other">
        /// The IdentifiableMacroAction to compare with the current IdentifiableMacroAction
        /// </param>
        /// <returns>
        /// <see cref="true"/> if the specified object is equal to the current object; otherwise <see cref="false"/>.
        /// </returns>
        public bool Equals(IdentifiableMacroAction<TIdentifiable> other)
        {
            // The identifier alone decides equality here; the base Equals that compares user name
            // and description is not called.
            if (other == null)
                return false;

            if (identifier != other.identifier)
                return false;

            return true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Get all known type in known type factory of the application context.
        /// This method is needed for serialisation
        /// </summary>
        /// <returns>A collection of known type</returns>
        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            // Called through the KnownType attribute by name; Preserve keeps it from being
            // stripped, since nothing calls it directly.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Write the class members of this instance with a writer
        /// </summary>
        /// <param name="inWriter">Any object writer that are able to serialize/deserialize an object</param>
        /// <returns>True if the write succeed otherwise false</returns>
        protected override long WriteRaw(IWriter inWriter)
        {
            long size = base.WriteRaw(inWriter);
            // Field order matters: the base members are written first, then Identifier, matching
            // the order of ReadRaw and of the reader constructor.
            size += inWriter.WriteGuid(nameof(Identifier), ref identifier);
            return size;
        }

        /// <summary>
        /// Read the class members of this instance with a reader
        /// </summary>
        /// <param name="inReader">Any object writer that are able to serialize/deserialize an object</param>
        /// <returns>True if the read succeed otherwise false</returns>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // Must read in the same order WriteRaw wrote: base members, then Identifier.
            identifier = inReader.ReadGuid(nameof(Identifier));
        }
        #endregion
    }
}
