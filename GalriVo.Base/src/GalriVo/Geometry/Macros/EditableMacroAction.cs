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
    /// Class which define a macro action with an editable object which implemented the <see cref="IEditable"/> interface
    /// and names that define a user garanteed unique name: <see cref="EditableUserName"/> and a user description.
    /// An instance of this macro is linked to an editable object
    /// </summary>
    /// <typeparam name="TEditable">Any object representing an editable object of type <see cref="IEditable"/> </typeparam>
    /// <implements>
    ///		<see cref="IEquatable"/>
    ///		<see cref="IEditableMacroAction"/>
    ///	</implements>
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public abstract class EditableMacroAction<TEditable> : MacroAction, IEditableMacroAction, IEquatable<EditableMacroAction<TEditable>>
        where TEditable : class, IEditable
    {
        #region Fields and Properties

        private string editableUserName;
        /// <summary>
        /// The user garanteed unique name of the editable item associated to this macro
        /// </summary>
        [DataMember]
        public string EditableUserName
        {
            get => editableUserName;
            set
            {
                // Comparison uses the current culture, so two strings that differ in raw
                // characters may still count as equal under some cultures and leave the old value
                // in place.
                if (string.Equals(editableUserName, value, StringComparison.CurrentCulture))
                    return;
                editableUserName = value;
            }
        }

        private string editableUserDescr;

        /// <summary>
        /// The user description of the item associated to this macro
        /// </summary>
        [DataMember]
        public string EditableUserDescr
        {
            get => editableUserDescr;
            set
            {
                if (string.Equals(editableUserDescr, value, StringComparison.CurrentCulture))
                    return;
                editableUserDescr = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize a new instance of <see cref="EditableMacroAction{TEditable}"/> or pseudo default constructor for every child class
        /// to be instanciate by the <see cref="MacroActionConverter"/> and independant form serialisation
        /// </summary>
        protected EditableMacroAction() : base() { }

        /// <summary>
        /// Initialize a new instance of <see cref="EditableMacroAction{TEditable}"/> with an editable object.
        /// </summary>
        /// <param name="inEditable">Any object representing an editable object of type <see cref="IEditable"/></param>
        protected EditableMacroAction(TEditable inEditable)
        {
            // This constructor does not chain to a base constructor with arguments; only the name
            // and description are captured from the editable, and a null editable throws.
            editableUserName = inEditable.UserName;
            editableUserDescr = inEditable.UserDescr;
        }
        /// <summary>
        /// Initialize a new instance of <see cref="EditableMacroAction{TEditable}"/> with a reader for deserialization purpose.
        /// </summary>
        /// <param name="inReader">Any object writer that are able to serialize/deserialize an object</param>
        protected EditableMacroAction(IReader inReader) : base(inReader)
        {
            // Name first, then description; this order must stay the same as in WriteRaw and
            // ReadRaw.
            editableUserName = inReader.ReadString(nameof(EditableUserName));
            editableUserDescr = inReader.ReadString(nameof(EditableUserDescr));
        }

        /// <summary>
        /// Initialize a new instance of <see cref="EditableMacroAction{TEditable}"/> form another instance of the same type. It will not raise PropertyChanged
        /// </summary>
        /// <param name="inEditableMacroAction">
        /// Any editable macro action 
        /// </param>
        /// <remarks>Copy constructor is needed for deserialization</remarks>
        protected EditableMacroAction(EditableMacroAction<TEditable> inEditableMacroAction) 
            : this(inEditableMacroAction, null) { }

        /// <summary>
        /// Initialize a new instance of <see cref="EditableMacroAction{TEditable}"/> form another instance of the same type, using the copying infos for mapping reference. It will not raise PropertyChanged
        /// </summary>
        /// <param name="inEditableMacroAction">
        /// Any editable macro action 
        /// </param>
        /// <param name="inInfos">
        /// Any copying infos that contains a correspondence table for reference
        /// </param>
        protected EditableMacroAction(EditableMacroAction<TEditable> inEditableMacroAction, CopyingInfos inInfos) : base(inEditableMacroAction, inInfos)
        {
            // Strings are immutable, so sharing the references with the source is enough for a
            // copy.
            editableUserName = inEditableMacroAction.editableUserName;
            editableUserDescr = inEditableMacroAction.editableUserDescr;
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
            return Equals(obj as EditableMacroAction<TEditable>);
        }

        /// <summary>
        /// Serves as a Hash function for a particular type. <see cref="GetHashCode"/> is suitable for use in hashing.
        /// <remarks>The value of <see cref="GetHashCode"/> must not changed ever.</remarks>
        /// </summary>
        /// <returns>The hash of this object</returns>
        public override int GetHashCode()
        {
            // Identity hash: two actions equal by name and description normally hash differently.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Determines whether the specified EditableMacroAction is equal to the current EditableMacroAction
        /// </summary>
        /// <param name="other">
        /// The EditableMacroAction to compare with the current EditableMacroAction
        /// </param>
        /// <returns>
        /// <see cref="true"/> if the specified object is equal to the current object; otherwise <see cref="false"/>.
        /// </returns>
        public bool Equals(EditableMacroAction<TEditable> other)
        {
            if (other == null)
                return false;

            // Uses the same current-culture comparison as the setters; null equals null, and null
            // never equals a non-null string.
            if (!StringComparer.CurrentCulture.Equals(editableUserName, other.editableUserName))
                return false;

            if (!StringComparer.CurrentCulture.Equals(editableUserDescr, other.editableUserDescr))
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
            // Invoked through KnownType by name; Preserve keeps the method from being stripped.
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
            // The writer takes the field by ref, so it may change the field during writing.
            size += inWriter.WriteString(nameof(EditableUserName), ref editableUserName);
            size += inWriter.WriteString(nameof(EditableUserDescr), ref editableUserDescr);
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
            // Order must match WriteRaw: base members, then name, then description.
            editableUserName = inReader.ReadString(nameof(EditableUserName));
            editableUserDescr = inReader.ReadString(nameof(EditableUserDescr));
        }

        #endregion
    }
}
