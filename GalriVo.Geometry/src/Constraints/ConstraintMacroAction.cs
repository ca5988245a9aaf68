/*
 * Base of the constraint macro actions. On top of the scene object data, it keeps the identifier
 * of the positionable scene object and the constraint's invalid flag. Each level shown follows one
 * pattern: construct from a live constraint, from a reader, or by copy. WriteRaw and ReadRaw chain
 * so the base fields come first and then this level's own. Equals checks this level's own fields
 * before handing on to the base. Derived classes must supply CreateConstraint to rebuild their
 * constraint type in a document.
 */
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.Attributes;
using GalriVo.Geometry.Macros;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Documents;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Constraints
{
    /// <summary>
    /// GetKnownType is found by name through this attribute when the data contract serializer needs
    /// the list of known types.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public abstract class ConstraintMacroAction<TSceneObject> :
        SceneObjectMacroAction<TSceneObject>,
        IConstraintMacroAction,
        IEquatable<ConstraintMacroAction<TSceneObject>>
        where TSceneObject : class, IConstraint
    {
        private bool isInvalid;
        [DataMember]
        public bool IsInvalid
        {
            get { return isInvalid; }
            set { isInvalid = value; }
        }

        /// <summary>
        /// Holds Guid.Empty when no positionable scene object was given at capture time.
        /// </summary>
        private Guid positionableSceneObjectIdentifier;
        [DataMember]
        public Guid PositionableSceneObjectIdentifier
        {
            get { return positionableSceneObjectIdentifier; }
            set
            {
                if (positionableSceneObjectIdentifier == value)
                    return;

                positionableSceneObjectIdentifier = value;
            }
        }

        protected ConstraintMacroAction() : base()
        {
        }

        /// <summary>
        /// A null positionable object becomes Guid.Empty. The invalid flag is taken from the
        /// constraint as it stands at capture.
        /// </summary>
        protected ConstraintMacroAction(TSceneObject inSceneObject, IPositionableSceneObject inPositionableSceneObject) : base(inSceneObject)
        {
            this.positionableSceneObjectIdentifier = inPositionableSceneObject == null ? Guid.Empty : inPositionableSceneObject.Identifier;
            this.isInvalid = inSceneObject.IsInvalid;
        }

        /// <summary>
        /// Reads the Guid and then the bool, after the base fields, matching the order WriteRaw
        /// writes them.
        /// </summary>
        protected ConstraintMacroAction(IReader inReader) : base(inReader)
        {
            this.positionableSceneObjectIdentifier = inReader.ReadGuid("PositionableSceneObjectIdentifier");
            this.isInvalid = inReader.ReadBool("IsInvalid");
        }

        protected ConstraintMacroAction(ConstraintMacroAction<TSceneObject> inConstraintMacroAction) : this(inConstraintMacroAction, null)
        {

        }

        /// <summary>
        /// Copies both fields as values after the base level has copied its own.
        /// </summary>
        protected ConstraintMacroAction(ConstraintMacroAction<TSceneObject> inConstraintMacroAction, CopyingInfos inInfos) : base(inConstraintMacroAction, inInfos)
        {
            positionableSceneObjectIdentifier = inConstraintMacroAction.positionableSceneObjectIdentifier;
            isInvalid = inConstraintMacroAction.isInvalid;
        }

        public override bool Equals(object obj)
        {
            // Any object that is not a ConstraintMacroAction of the same TSceneObject becomes
            // null, so the comparison returns false.
            return this.Equals(obj as ConstraintMacroAction<TSceneObject>);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Compares the fields of this level, then the scene object fields through the base class.
        /// Each subclass Equals checks its own fields and then those of its base class.
        /// </summary>
        public bool Equals(ConstraintMacroAction<TSceneObject> other)
        {
            if (other == null)
                return false;

            // object.Equals compares the two Guids by value, so two Guid.Empty identifiers count
            // as equal.
            if (!object.Equals(this.positionableSceneObjectIdentifier, other.positionableSceneObjectIdentifier))
                return false;

            if (isInvalid != other.isInvalid)
                return false;

            return base.Equals(other);
        }

        /// <summary>
        /// Each concrete action builds its own constraint type from the document and its stored
        /// data.
        /// </summary>
        public abstract IConstraint CreateConstraint(IDocument inDocument);

        [PreserveAttribute]
        private static IEnumerable<Type> GetKnownType()
        {
            // Returns every type the application's known object factory lists, so any registered
            // action type can be serialized through this contract.
            return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        protected override long WriteRaw(IWriter inWriter)
        {
            // Base fields are written first, so each derived level can append its own fields after
            // this level's two.
            long len = base.WriteRaw(inWriter);

            len += inWriter.WriteGuid("PositionableSceneObjectIdentifier", ref positionableSceneObjectIdentifier);
            len += inWriter.WriteBool("IsInvalid", isInvalid);

            return len;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            // The order must match WriteRaw: base fields, then the Guid, then the bool. Changing
            // one without the other misreads every later field.
            positionableSceneObjectIdentifier = inReader.ReadGuid("PositionableSceneObjectIdentifier");
            isInvalid = inReader.ReadBool("IsInvalid");
        }
    }
}
