/*
 * Defines the abstract base for a constraint between two scene elements: subclasses supply the
 * source and destination references, add themselves to a mechanism between two bodies, and capture
 * themselves as macro actions. The only state kept here is the invalid flag. That flag is carried
 * through every constructor, serialization, equality, similarity and equalisation, always after
 * the base class has handled its own part. Static helpers resolve any referenceable or scene
 * object to the nearest constrainable element, checking the object itself and then walking up its
 * parents.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Macros;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Constraints
{
    [DataContract]
    [KnownType("GetKnownType")]
    public abstract class Constraint : SceneObject, IConstraint, IEquatable<Constraint>
    {
        #region Private members

        /// <summary>
        /// Backing field for IsInvalid; it is written directly by the constructors and ReadRaw,
        /// bypassing SetValue.
        /// </summary>
        private bool isInvalid;

        #endregion

        #region Public properties

        public abstract IReference SourceReference { get; }

        public abstract IReference DestinationReference { get; }

        public abstract IReferenceable SourceConstraint { get; }

        public abstract IReferenceable DestinationConstraint { get; }

        #endregion

        #region Public methods

        /// <summary>
        /// Subclasses return whether the constraint was added to the mechanism between the two
        /// bodies.
        /// </summary>
        public abstract bool AddToMechanism(Body inFirstBody, Body inSecondBody, Mechanism ioMechanism);

        /// <summary>
        /// Produces the macro action from which constructor 11 can rebuild an equivalent
        /// constraint, including the invalid flag.
        /// </summary>
        public abstract IConstraintMacroAction CreateMacroAction(IPositionableSceneObject inPositionableSceneObject);

        #endregion

        #region ISwitchableConstraint

        /// <summary>
        /// The defaults describe a constraint that cannot be reversed: IsReversed always reads
        /// false and its setter discards the value.
        /// </summary>
        public virtual bool IsReversible => false;

        public virtual bool IsReversed { get => false; set { } }

        #endregion

        #region IDistanceConstraint

        /// <summary>
        /// By default no distance applies, so Distance reads 0 and ignores assignments.
        /// </summary>
        public virtual bool HasDistance => false;

        /// <summary>
        /// Gets or sets the distance
        /// </summary>
        public virtual double Distance { get => 0; set { } }

        #endregion

        #region Constraint properties

        /// <summary>
        /// The flag is serialized under the data member name "Inv".
        /// </summary>
        [DataMember(Name = "Inv")]
        [BooleanParameterType(Name = "Constraint_IsInvalid", ResourceType = typeof(GalriVo.Geometry.Properties.Resources))]
        public bool IsInvalid
        {
            get => isInvalid;
            // Assigning the property always asks for undo/redo handling; call SetIsInvalid with
            // false to change the flag without it.
            set => SetIsInvalid(value, true);
        }
        public void SetIsInvalid(bool inValue, bool inManageUndoRedo)
        {
            // The old and new values go to SetValue together with a callback that stores the field
            // and raises the change notification.
            SetValue(isInvalid, inValue,
                v =>
                {
                    isInvalid = v;
                    OnPropertyChanged(nameof(IsInvalid), PropertyModifications.Value);
                },
                nameof(IsInvalid), inManageUndoRedo);
        }

        #endregion

        #region Constructor(s)

        /// <summary>
        /// Constructor 1
        /// </summary>
        protected Constraint()
            : base()
        {
            isInvalid = false;
        }
        /// <summary>
        /// Constructor 2 : Copy Constructor
        /// </summary>
        protected Constraint(Constraint inConstraint)
            : this(inConstraint, null) { }
        /// <summary>
        /// Constructor 3 : Constructor from a Serializer
        /// </summary>
        protected Constraint(IReader inReader)
            : base(inReader)
        {
            // The flag is read after base(inReader) has consumed its own values, matching the
            // order in WriteRaw.
            isInvalid = inReader.ReadBool(nameof(IsInvalid));
        }
        /// <summary>
        /// Constructor 6 : Internal use only.
        /// Constructor for Clone and Copy Methods
        /// </summary>
        protected Constraint(Constraint inConstraint, CopyingInfos inInfos)
            : base(inConstraint, inInfos)
        {
            // Constructors 2 and 6 copy the flag from the source, and constructor 2 passes null
            // copying infos.
            isInvalid = inConstraint.isInvalid;
        }

        /// <summary>
        /// Constructor 11: From a macro action
        /// </summary>
        protected Constraint(IDocument inDocument, IConstraintMacroAction inMacroAction)
            : base(inDocument, inMacroAction)
        {
            // The flag is taken from the macro action, so a constraint rebuilt from
            // CreateMacroAction output keeps its validity.
            isInvalid = inMacroAction.IsInvalid;
        }
        #endregion

        #region IEquatable<T> members

        /// <summary>
        /// Non-Constraint arguments become null through the as cast, and Equals(Constraint) then
        /// returns false.
        /// </summary>
        public override bool Equals(object obj) => Equals(obj as Constraint);

        /// <summary>
        /// The hash uses only isInvalid, a value Equals compares: the base hash comes from the
        /// identifier, which Equals ignores, so value-equal constraints hash alike.
        /// </summary>
        public override int GetHashCode() => isInvalid.GetHashCode();

        #endregion

        public void Reverse()
        {
            // For a constraint that is not reversible, such as one using the defaults above, this
            // call does nothing.
            if (IsReversible)
                IsReversed = !IsReversed; 
        }

        public virtual void GetSourceElements(List<IConstrainable> outConstrainables)
        {
            // The caller's list is cleared first, so it holds either zero or one element
            // afterwards.
            outConstrainables.Clear();
            var constrainable = GetConstrainableReferenceable(SourceConstraint);
            if (constrainable != null)
                outConstrainables.Add(constrainable);
        }

        public virtual void GetDestinationElements(List<IConstrainable> outConstrainables)
        {
            outConstrainables.Clear();
            var constrainable = GetConstrainableReferenceable(DestinationConstraint);
            if (constrainable != null)
                outConstrainables.Add(constrainable);
        }

        /// <summary>
        /// Returns the argument itself when it is constrainable. For a scene object it returns the
        /// nearest constrainable ancestor, and for anything else it returns null.
        /// </summary>
        public static IConstrainable GetConstrainableReferenceable(IReferenceable inReferenceable)
        {
            if (inReferenceable == null)
                return null;
            if (inReferenceable is IConstrainable)
                return (IConstrainable)inReferenceable;

            IConstrainable constrainable = default;
            // For example, with a scene object A whose parent B is not constrainable but whose
            // grandparent C is, the result is C.
            if (inReferenceable is ISceneObject sceneObject)
            {
                constrainable = GetConstrainableSceneObject(sceneObject);
            }
            return constrainable;
        }
        /// <summary>
        /// Recursive walk up the Parent chain that starts at the parent, never the object itself.
        /// It returns null once a null parent is reached.
        /// </summary>
        public static IConstrainable GetConstrainableSceneObject(ISceneObject inSceneObject)
        {
            if (inSceneObject == null)
                return null;
            if (inSceneObject.Parent is IConstrainable)
                return (IConstrainable)inSceneObject.Parent;

            return GetConstrainableSceneObject(inSceneObject.Parent);
        }

        public override bool IsSimilar(object inOther)
        {
            // Similarity fails for a non-Constraint argument or a different flag, and the base
            // comparison decides the rest.
            if (!(inOther is Constraint other))
                return false;

            if (isInvalid != other.isInvalid)
                return false;
            return base.IsSimilar(other);
        }

        public bool Equals(Constraint other)
        {
            if (other == null)
                return false;

            // The flag is compared here, and the remaining members are left to the base Equals.
            if (isInvalid != other.isInvalid)
                return false;
            return base.Equals(other);
        }

        public override bool Equalise(object inOther)
        {
            if (!(inOther is Constraint other))
                return false;
            bool isChanged = false;
            if (isInvalid != other.isInvalid)
            {
                // The property setter is used so the change goes through SetValue with undo/redo
                // handling and raises the notification.
                IsInvalid = other.isInvalid;
                isChanged = true;
            }
            // The base call comes first so it always runs; if isChanged stood on the left, a
            // changed flag would skip the base equalisation.
            return base.Equalise(inOther) || isChanged;
        }

        /// <summary>
        /// The KnownType attribute on the class names this method, and the data contract serializer
        /// calls it to get every type from the known-object factory.
        /// </summary>
        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(Constraint) };
        }

        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            // A non-Constraint argument returns false without reaching the base replacement.
            var other = inOther as Constraint;
            if (other == null)
                return false;
            return base.Replace(other, inInfos);
        }

        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            return base.ReplaceReference(inOld, inNew, inInfos);
        }

        #region IObjectWithLocalizedName

        /// <summary>
        /// Subclasses that do not override GetLocalizedName report this generic resource name.
        /// </summary>
        public static string LocalizedClassName
        {
            get
            {
                return Properties.Resources.Constraint_Constraint;
            }
        }
        protected override string GetLocalizedName()
        {
            return LocalizedClassName;
        }

        #endregion
        #region Serializer methods

        /// <summary>
        /// Write raw values to the serializer : For inheritance purpose only
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            // Returns the total size written, adding the flag's size to the base size; ReadRaw and
            // the reader constructor must read in this same order.
            long s = base.WriteRaw(inWriter);
            s += inWriter.WriteBool(nameof(IsInvalid), isInvalid);
            return s;
        }

        /// <summary>
        /// Read raw values from the serializer : For inheritance purpose only
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            isInvalid = inReader.ReadBool(nameof(IsInvalid));
        }

        #endregion
    }
}
