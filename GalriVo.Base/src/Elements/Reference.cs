using GalriVo.Base.Actions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Base.Elements
{
    /// <summary>
    /// Represents a data holder, referencing a <see cref="IElement"/> by its <see cref="Guid"/>.
    /// </summary>
    [KnownType("GetKnownType")]
    [DataContract]
    public class Reference : Editables.ObjectInEditable, IEquatable<Reference>
    {
        #region Fields

        private ReferenceOptions options;
        private bool isResolved;
        private Guid identifier;
        private IElement target;

        /// <summary>
        /// GetTypeIdentifier returns this fixed value for every Reference, so changing it changes
        /// the identifier reported for the type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("4492E815-B019-48E0-A42C-E1370C1FC360");

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the options.
        /// </summary>
        [DataMember]
        public ReferenceOptions Options
        {
            get
            {
                return this.options;
            }
            set
            {
                // The field is written and the change announced only inside the delegate handed to
                // SetValue, never directly here.
                this.SetValue
                (
                    this.options,
                    value,
                    new SetPropertyValueDelegate<ReferenceOptions>(v =>
                    {
                        this.options = v;
                        this.OnPropertyChanged(nameof(Options));
                    }),
                    nameof(Options)
                );
            }
        }

        /// <summary>
        /// Gets if the reference is resolved.
        /// </summary>
        [Attributes.IgnoreEntityFramework]
        [System.Xml.Serialization.XmlIgnore]
        [IgnoreDataMember]
        public bool IsResolved
        {
            get
            {
                return this.isResolved;
            }
            private set
            {
                this.SetValue
                (
                    this.isResolved,
                    value,
                    new SetPropertyValueDelegate<bool>(v =>
                    {
                        this.isResolved = v;
                        this.OnPropertyChanged(nameof(IsResolved));
                    }),
                    nameof(IsResolved)
                );
            }
        }
        /// <summary>
        /// Gets or sets the referenced element's <see cref="Guid"/>.
        /// </summary>
        [DataMember]
        public Guid Identifier
        {

            get
            {
                return this.identifier;
            }
            set
            {
                this.SetIdentifier(value);
            }
        }
        /// <summary>
        /// Gets the referenced element.
        /// </summary>
        [Attributes.IgnoreEntityFramework]
        [System.Xml.Serialization.XmlIgnore]
        [IgnoreDataMember]
        public IElement Target
        {
            get
            {
                // Resolution is lazy: while unresolved, every read of Target runs UpdateTarget
                // before returning the cached field.
                if(!this.isResolved)
                {
                    UpdateTarget();
                }
                return this.target;
            }
            set
            {
                // Only the identifier is stored here; a null value maps to Guid.Empty, and the
                // target field is left to the resolution that SetIdentifier runs.
                this.Identifier = value?.Identifier ?? Guid.Empty;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates new instance of <see cref="Reference"/> class.
        /// </summary>
        public Reference()
        {
            // Base states
            this.isResolved = false;
            // A default reference has no target and an empty identifier, and stays unresolved
            // until Target is first read.
            this.options = ReferenceOptions.None;
            this.identifier = Guid.Empty;
            this.target = null;
        }
        /// <summary>
        /// Creates new instance of <see cref="Reference"/> class.
        /// </summary>
        /// <param name="inTarget">The targeted <see cref="IElement"/>.</param>
        public Reference(IElement inTarget) : base(inTarget)
        {
            // inTarget must not be null because its Identifier is read. The target is cached but
            // not marked resolved, so the first read of Target still runs UpdateTarget.
            this.isResolved = false;
            this.options = ReferenceOptions.None;
            this.identifier = inTarget.Identifier;
            this.target = inTarget;
        }
        /// <summary>
        /// Creates new instance of <see cref="Reference"/> class.
        /// </summary>
        /// <param name="inTarget">The targeted <see cref="IElement"/>.</param>
        /// <param name="inOptions">Options of the reference.</param>
        public Reference(IElement inTarget, ReferenceOptions inOptions) : base(inTarget)
        {
            // Unlike the one-argument constructor, this one marks the reference resolved at once,
            // so Target returns inTarget without a search.
            this.isResolved = true;
            this.options = inOptions;
            this.identifier = inTarget.Identifier;
            this.target = inTarget;
        }
        /// <summary>
        /// Deserialization constructor. Rebuilds the element from its serialized data.
        /// </summary>
        /// <param name="inReader">The data reader.</param>
        protected Reference(IReader inReader) : base(inReader)
        {
            // The stored flag is read but not kept: the target is not restored, so it is resolved
            // again on the first read of Target.
            inReader.ReadBool("IsResolved");
            this.isResolved = false;
            // Options is read as a single byte, so every ReferenceOptions value must fit in a
            // byte. Only the identifier is restored, never the target element.
            this.options = (ReferenceOptions)inReader.ReadEnumAsByte("Options");
            this.identifier = inReader.ReadGuid("Identifier");
        }
        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inReference"></param>
        public Reference(Reference inReference) : base(inReference)
        {
            this.isResolved = inReference.isResolved;
            this.options = inReference.options;
            this.identifier = inReference.identifier;
            // The copy holds the same target instance as the original; the element itself is not
            // cloned.
            this.target = inReference.target;
        }

        #endregion

        #region Overriden methods

        /// <inheritdoc />
        public override string ToString()
        {
            return this.identifier.ToString();
        }
        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Any object that is not a Reference, null included, compares unequal.
            return Equals(obj as Reference);
        }
        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Options and Identifier are not mixed into the hash; they only narrow Equals, which
            // also requires base.Equals.
            return base.GetHashCode();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the <see cref="IElement"/> referenced by this instance, of the given type.
        /// </summary>
        /// <typeparam name="TElement">The type if <see cref="IElement"/> to retrieve.</typeparam>
        /// <returns>The element referenced by this instance.</returns>
        public TElement GetElement<TElement>() where TElement : class, IElement
        {
            // Returns null when the target is missing or is not a TElement. Reading Target here
            // can trigger resolution.
            return Target as TElement;
        }

        #region Protected methods

        /// <summary>
        /// Gets if the reference can be empty (<see cref="IElement.Identifier"/> is <see cref="Guid.Empty"/>)
        /// </summary>
        public bool CanBeEmpty => (Options & ReferenceOptions.CanBeEmpty) == ReferenceOptions.CanBeEmpty;

        /// <summary>
        /// Sets the <see cref="Identifier"/> property.
        /// </summary>
        /// <param name="inIdentifier">The new identifier of the referenced <see cref="IElement"/>.</param>
        protected virtual void SetIdentifier(Guid inIdentifier)
        {
            // Assigning the current identifier returns early, so no list action is opened and no
            // resolution runs.
            if (this.identifier.Equals(inIdentifier))
            {
                return;
            }

            // The list is closed below only when this call's OpenListAction returned true.
            bool asActions = UndoRedoManager.OpenListAction();

            // Manage actions
            this.SetValue
            (
                this.identifier,
                inIdentifier,
                new SetPropertyValueDelegate<Guid>(v =>
                {
                    this.identifier = v;
                    this.OnPropertyChanged(nameof(Identifier));

                    // Resolution runs inside the apply delegate, so every time SetValue applies a
                    // value the target is looked up again.
                    UpdateTarget();
                }),
                nameof(Identifier)
            );

            IElement target;
            this.IsResolved = SearchTarget(out target);
            this.target = target;

            if (asActions)
            {
                UndoRedoManager.CloseListAction();
            }
        }

        /// <summary>
        /// Tries to get and set the <see cref="IElement"/> referenced.
        /// </summary>
        protected virtual void UpdateTarget()
        {
            // Same rule as SetIdentifier: the list is closed only when this call's OpenListAction
            // returned true.
            bool asActions = UndoRedoManager.OpenListAction();
                        

            IElement target;
            this.IsResolved = SearchTarget(out target);
            this.target = target;

            if (asActions)
            {
                UndoRedoManager.CloseListAction();
            }
        }
        /// <summary>
        /// Tries to get referenced <see cref="IElement"/> and return it's reference.
        /// </summary>
        /// <param name="outTarget">The resolved element. <see langword="null"/> if the reference is invalid.</param>
        /// <returns><see langword="true"/> if the reference could be resolved, otherwise <see langword="false"/>.</returns>
        protected virtual bool SearchTarget(out IElement outTarget)
        {
            outTarget = null;
            // An empty identifier counts as resolved only when Options contains CanBeEmpty;
            // otherwise it goes through the checks below.
            if (CanBeEmpty && this.identifier.Equals(Guid.Empty))
            {
                return true;
            }

            // Resolution fails when the owning editable is not an IElement or has no Document.
            IElement elem = this.Editable as IElement;
            if (elem == null)
            {
                return false;
            }

            var doc = elem.Document;
            if (doc == null)
            {
                return false;
            }
            return true;
        }

        #endregion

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
        static IEnumerable<Type> GetKnownType()
        {
            // DataContractSerializer finds this method by the name given in KnownType, so renaming
            // it breaks serialization. It also needs ApplicationContext.Current to be set.
            return Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion

        #region Cloneable

        /// <inheritdoc />
        public override object Clone()
        {
            // Goes through the copy constructor, so the clone shares the cached target and
            // resolved state.
            return new Reference(this);
        }

        /// <inheritdoc />
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        #region IEquatable

        /// <inheritdoc />
        public bool Equals(Reference other)
        {
            if (other == null)
            {
                return false;
            }

            // Equality looks at options and identifier only; the resolved state and the cached
            // target are ignored.
            if (options != other.options) { return false; }
            if (identifier != other.identifier) { return false; }

            return base.Equals(other);
        }

        #endregion

        #region Equalisable

        /// <inheritdoc />
        public override bool Equalise(object inOther)
        {
            // Values are copied through the public setters, so each change goes through SetValue,
            // and a new identifier is resolved again. The method returns true only if something
            // changed.
            Reference other = inOther as Reference;
            if (other == null)
            {
                return false;
            }
            bool changed = false;
            if (this.options != other.options)
            {
                this.Options = other.options;
                changed = true;
            }
            if (this.identifier != other.identifier)
            {
                this.Identifier = other.identifier;
                changed = true;
            }
            return changed;
        }

        #endregion

        /// <inheritdoc />
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => { return new Reference(); };
        }

        /// <inheritdoc />
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Reader-based creation maps to the protected deserialization constructor.
            return (reader) => { return new Reference(reader); };
        }

        /// <inheritdoc />
        public override Type[] GetKnownTypes()
        {
            // ReferenceOptions is listed because it is the type of the Options data member.
            return new Type[] { typeof(Reference), typeof(ReferenceOptions) };
        }

        #endregion
    }

    /// <summary>
    /// Extension class for <see cref="ReferenceOptions"/> enumeration.
    /// </summary>
    public static class ReferenceOptionsExtensions
    {
        /// <summary>
        /// Checks if an instance of <see cref="ReferenceOptions"/> contains another.
        /// </summary>
        /// <param name="inReferenceOptions">The instance of <see cref="ReferenceOptions"/> to check in.</param>
        /// <param name="inToCheck">The instance of <see cref="ReferenceOptions"/> searched in <paramref name="inReferenceOptions"/>.</param>
        /// <returns><see langword="true"/> if <paramref name="inReferenceOptions"/> contains value of <paramref name="inToCheck"/></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool Contains(this ReferenceOptions inReferenceOptions, ReferenceOptions inToCheck)
        {
            // True only when every bit of inToCheck is set. For example, with A|B set, Contains(A)
            // is true and Contains(A|C) is false.
            return (inReferenceOptions & inToCheck) == inToCheck;
        }
    }
}
