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
    /// <summary>
    /// Class which define a macro action with an referenceable object
    /// <see cref="EditableMacroAction{TEditable}.EditableUserName"/> and
    /// <see cref="EditableMacroAction{TEditable}.EditableUserName"/> refer to the reference infos from the
    /// inherit <see cref="EditableMacroAction{TEditable}"/>
    /// </summary>
    /// <typeparam name="TReferenceable">Any object representing a referenceable object of type <see cref="IReferenceable"/> </typeparam>
    /// <implements>
    ///		<see cref="IEquatable"/>
    ///		<see cref="IReferenceableMacroAction"/>
    /// </implements>
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public abstract class ReferenceableMacroAction<TReferenceable> : EditableMacroAction<TReferenceable>, IReferenceableMacroAction, IEquatable<ReferenceableMacroAction<TReferenceable>>
        where TReferenceable : class, IReferenceable
    {
        #region Constructors

        /// <summary>
        /// Initialize a new instance of <see cref="ReferenceableMacroAction{TReferenceable}"/> or pseudo default constructor for every child class
        /// to be instanciate by the <see cref="MacroActionConverter"/> and independant form serialisation
        /// </summary>
        protected ReferenceableMacroAction() : base() { }

        /// <summary>
        /// Initialize a new instance of <see cref="ReferenceableMacroAction{TReferenceable}"/> with an referenceable object.
        /// </summary>
        /// <param name="inReferenceable">Any object representing a referenceable object of type <see cref="IReferenceable"/></param>
        protected ReferenceableMacroAction(TReferenceable inReferenceable) : base(inReferenceable) { }

        /// <summary>
        /// Initialize a new instance of <see cref="ReferenceableMacroAction{TReferenceable}"/> with a reader for deserialization purpose.
        /// </summary>
        /// <param name="inReader">Any object writer that are able to serialize/deserialize an object</param>
        protected ReferenceableMacroAction(IReader inReader) : base(inReader) { }

        /// <summary>
        /// Initialize a new instance of <see cref="ReferenceableMacroAction{TReferenceable}"/> form another instance of the same type. It will not raise PropertyChanged
        /// </summary>
        /// <param name="inReferenceableMacroAction">
        /// Any referenceable macro action 
        /// </param>
        /// <remarks>Copy constructor is needed for deserialization</remarks>
        protected ReferenceableMacroAction(ReferenceableMacroAction<TReferenceable> inReferenceableMacroAction) 
            : this(inReferenceableMacroAction, null) { }

        /// <summary>
        /// Initialize a new instance of <see cref="ReferenceableMacroAction{TReferenceable}"/> form another instance of the same type, using the copying infos for mapping reference. It will not raise PropertyChanged
        /// </summary>
        /// <param name="inReferenceableMacroAction">
        /// Any referenceable macro action 
        /// </param>
        /// <param name="inInfos">
        /// Any copying infos that contains a correspondence table for reference
        /// </param>
        protected ReferenceableMacroAction(ReferenceableMacroAction<TReferenceable> inReferenceableMacroAction, CopyingInfos inInfos) : base(inReferenceableMacroAction, inInfos) { }
        #endregion

        #region Equality

        /// <summary>
        /// Override the <see cref="object.Equals(object)"/> with an instance of <see cref="EditableMacroAction"/>
        /// </summary>
        /// <param name="obj">Any other instance that need to be compared with this one</param>
        /// <returns>true if this instance is equal to the given <paramref name="obj"></paramref></returns>
        public override bool Equals(object obj)
        {
            // A cast to a different closed generic type yields null, so such objects are never
            // equal.
            return Equals(obj as ReferenceableMacroAction<TReferenceable>);
        }

        /// <summary>
        /// Serves as a Hash function for a particular type. <see cref="GetHashCode"/> is suitable for use in hashing.
        /// <remarks>The value of <see cref="GetHashCode"/> must not changed ever.</remarks>
        /// </summary>
        /// <returns>The hash of this object</returns>
        public override int GetHashCode()
        {
            // Identity-based hash, unchanged over the object's lifetime, so it does not follow
            // Equals.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Determines whether the specified ReferenceableMacroAction is equal to the current ReferenceableMacroAction
        /// </summary>
        /// <param name="other">
        /// The ReferenceableMacroAction to compare with the current ReferenceableMacroAction
        /// </param>
        /// <returns>
        /// <see cref="true"/> if the specified object is equal to the current object; otherwise <see cref="false"/>.
        /// </returns>
        public bool Equals(ReferenceableMacroAction<TReferenceable> other)
        {
            if (other == null)
                return false;

            // This level adds no members of its own to compare, so equality of the referenced
            // object and base state is decided by the base class.
            return base.Equals(other);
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
            // Known types come from the application context at serialization time, so the context
            // must be set up before serialization runs.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion
    }
}
