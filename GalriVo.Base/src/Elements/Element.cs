using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;
using GalriVo.Base.Editables;
using GalriVo.Base.Parameters;
using GalriVo.Base.UI.ViewModels;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;

namespace GalriVo.Base.Elements
{
    /// <summary>
    /// Represents an abstract element in an <see cref="Documents.IDocument"/>. It has an unique <see cref="Guid"/> and child objects's can refer to it, or other gobs.
    /// </summary>
    [KnownType("GetKnownType")]
    [DataContract]
    public abstract class Element : Referenceable, IElement, IEquatable<Element>
    {
        #region Fields

        private Guid identifier;

        #endregion

        #region IEditable

        /// <inheritdoc />
        [DataMember(Name = "Id")]
        public Guid Identifier
        {
            get
            {
                return this.identifier;
            }
            set
            {
                // The change is announced as a Data modification.
                SetValue
                (
                    this.identifier,
                    value,
                    new SetPropertyValueDelegate<Guid>(v => { this.identifier = v; OnPropertyChanged(nameof(Identifier), PropertyModifications.Data); }),
                    nameof(Identifier),
                    true
                );
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of <see cref="Element"/>.
        /// </summary>
        protected Element()
        {
            // Every new element gets a fresh Guid; the two constructors differ only in their
            // signature here.
            this.identifier = Guid.NewGuid();
        }
        /// <summary>
        /// Creates a new instance of <see cref="Element"/>.
        /// </summary>
        /// <param name="inDocument">The <see cref="Documents.IDocument"/> in which the element will be created.</param>
        protected Element(Documents.IDocument inDocument)
        {
            this.identifier = Guid.NewGuid();
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inElement">Original instance.</param>
        /// <param name="inInfos"><see cref="CopyingInfos"/> instance. Contains informations about the current copy.</param>
        protected Element(Element inElement, CopyingInfos inInfos) : base(inElement, inInfos)
        {
            // The copy keeps the original's identifier, so the copy and the original have the same
            // hash code.
            this.identifier = inElement.identifier;
        }

        #endregion

        #region Overriden methods

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as Element);
        }
        /// <inheritdoc />
        public override int GetHashCode()
        {
            // The hash depends only on the identifier, so changing Identifier while the element
            // sits in a hashed collection makes it unfindable there.
            return this.identifier.GetHashCode();
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Method used for serialization of child <see cref="IElement"/>s.
        /// </summary>
        /// <remarks>
        /// Do not use, this method is used by serializing assembly.
        /// </remarks>
        /// <returns>Returns all the know types.</returns>
        [Attributes.Preserve]
        static System.Collections.Generic.IEnumerable<Type> GetKnownType()
        {
            // Found by name through KnownType on the class; this needs ApplicationContext.Current
            // to be set during serialization.
            return Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion

        #region Cloneable

        #region IEquatable

        /// <inheritdoc />
        public bool Equals(Element other)
        {
            if (other == null)
            {
                return false;
            }

            // Elements with different identifiers are never equal, whatever base.Equals says.
            if (this.identifier != other.identifier) { return false; }

            return base.Equals(other);
        }

        #endregion

        #region Equalisable

        /// <inheritdoc />
        public override bool Equalise(object inOther)
        {
            Element other = inOther as Element;
            if (other == null)
            {
                return false;
            }

            bool changed = false;
            // Only the identifier is copied, through the setter so that the change goes through
            // SetValue.
            if (this.identifier != other.identifier)
            {
                this.Identifier = other.identifier;
                changed = true;
            }

            return changed;
        }

        #endregion

        /// <inheritdoc />
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(Element) };
        }

        #endregion
    }
}
