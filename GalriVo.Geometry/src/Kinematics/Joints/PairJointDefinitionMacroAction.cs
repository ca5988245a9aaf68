using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Kinematics.Joints
{
    /// <summary>
    /// A macro action of a <code>PairJointDefinition</code>.
    /// </summary>
    [KnownType(nameof(GetKnownType))]
    [DataContract]
    public abstract class PairJointDefinitionMacroAction<TSceneObject> : JointDefinitionMacroAction<TSceneObject>, IPairJointDefinitionMacroAction, IEquatable<PairJointDefinitionMacroAction<TSceneObject>> where TSceneObject : PairJointDefinition
    {
        #region Properties

        private Guid firstRigidGroupIdentifier;

        /// <summary>
        /// Gets or sets the first rigid group identifier of the <code>PairJointDefinition</code>.
        /// </summary>
        /// <value>The first rigid group identifier.</value>
        public Guid FirstRigidGroupIdentifier
        {
            get
            {
                return firstRigidGroupIdentifier;
            }
            set
            {
                // Assigning the same identifier is a no-op; there is no change notification either
                // way.
                if (firstRigidGroupIdentifier == value)
                {
                    return;
                }
                firstRigidGroupIdentifier = value;
            }
        }

        /// <summary>
        /// Gets or sets the second rigid group identifier of the <code>PairJointDefinition</code>.
        /// </summary>
        /// <value>The second rigid group identifier.</value>
        private Guid secondRigidGroupIdentifier;

        public Guid SecondRigidGroupIdentifier
        {
            get
            {
                return secondRigidGroupIdentifier;
            }
            set
            {
                if (secondRigidGroupIdentifier == value)
                {
                    return;
                }
                secondRigidGroupIdentifier = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PairJointDefinitionMacroAction{TSceneObject}"/> class.
        /// </summary>
        protected PairJointDefinitionMacroAction()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PairJointDefinitionMacroAction{TSceneObject}"/>
        /// class with a specified scene object.
        /// </summary>
        /// <param name="inSceneObject">scene object to copy in the macro action.</param>
        protected PairJointDefinitionMacroAction(TSceneObject inSceneObject)
            : base(inSceneObject)
        {
            // A missing rigid group is stored as Guid.Empty, so the action can still be recorded
            // for a joint whose parts are not yet assigned.
            firstRigidGroupIdentifier = inSceneObject.FirstRigidGroup == null ? Guid.Empty : inSceneObject.FirstRigidGroup.Identifier;
            secondRigidGroupIdentifier = inSceneObject.SecondRigidGroup == null ? Guid.Empty : inSceneObject.SecondRigidGroup.Identifier;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PairJointDefinitionMacroAction{TSceneObject}"/> class
        /// thanks to a reader.
        /// </summary>
        /// <param name="inReader">reader used to construct the object</param>
        protected PairJointDefinitionMacroAction(IReader inReader)
            : base(inReader)
        {
            // Field names must match those passed to WriteGuid in WriteRaw, and the two reads must
            // stay in the same order as the writes.
            firstRigidGroupIdentifier = inReader.ReadGuid("FirstRigidGroupIdentifier");
            secondRigidGroupIdentifier = inReader.ReadGuid("SecondRigidGroupIdentifier");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PairJointDefinitionMacroAction{TSceneObject}"/> class.
        /// </summary>
        /// <param name="inPairJointDefinitionMacroAction">a <code>PairJointDefinitionMacroAction</code> to copy the parameters from.</param>
        protected PairJointDefinitionMacroAction(PairJointDefinitionMacroAction<TSceneObject> inPairJointDefinitionMacroAction)
            : this(inPairJointDefinitionMacroAction, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PairJointDefinitionMacroAction{TSceneObject}"/> class.
        /// </summary>
        /// <param name="inPairJointDefinitionMacroAction">a <code>PairJointDefinitionMacroAction</code> to copy the parameters from.</param>
        /// <param name="inInfos">copying informations.</param>
        protected PairJointDefinitionMacroAction(PairJointDefinitionMacroAction<TSceneObject> inPairJointDefinitionMacroAction, CopyingInfos inInfos)
            : base(inPairJointDefinitionMacroAction, inInfos)
        {
            // Identifiers are plain Guid values, so the copy does not depend on the source
            // action's later changes.
            firstRigidGroupIdentifier = inPairJointDefinitionMacroAction.firstRigidGroupIdentifier;
            secondRigidGroupIdentifier = inPairJointDefinitionMacroAction.secondRigidGroupIdentifier;
        }

        #endregion

        #region Methods

        public override bool Equals(object obj) => Equals(obj as PairJointDefinitionMacroAction<TSceneObject>);
        /// <summary>
        /// The hash is built from the same identifiers that Equals compares, so equal actions
        /// hash alike.
        /// </summary>
        public override int GetHashCode() => unchecked((firstRigidGroupIdentifier.GetHashCode() * 397) ^ secondRigidGroupIdentifier.GetHashCode());

        /// <summary>
        /// Determines whether the specified <see cref="PairJointDefinitionMacroAction{TSceneObject}"/> is equal to the current <see cref="PairJointDefinitionMacroAction{TSceneObject}"/>.
        /// </summary>
        /// <returns><c>true</c> if the specified <see cref="PairJointDefinitionMacroAction{TSceneObject}"/> is equal to the
        /// current <see cref="PairJointDefinitionMacroAction{TSceneObject}"/>; otherwise, <c>false</c>.</returns>
        /// <param name="other">The <see cref="PairJointDefinitionMacroAction{TSceneObject}"/> to compare with the current
        /// <see cref="PairJointDefinitionMacroAction{TSceneObject}"/>.</param>
        public bool Equals(PairJointDefinitionMacroAction<TSceneObject> other)
        {
            if (other == null)
                return false;

            // Only the two rigid group identifiers are compared here; base fields take no part in
            // this equality.
            if (!(firstRigidGroupIdentifier.Equals(other.firstRigidGroupIdentifier))) return false;
            if (!(secondRigidGroupIdentifier.Equals(other.secondRigidGroupIdentifier))) return false;

            return true;
        }

        /// <summary>
        /// Gets the known types.
        /// </summary>
        /// <returns>The known type.</returns>
        [Preserve]
        static IEnumerable<Type> GetKnownType() => ApplicationContext.Current.KnownObjectFactory.GetAll();

        /// <summary>
        /// Writes this instance with the specified writer.
        /// </summary>
        /// <param name="inWriter">Writer.</param>
        protected override long WriteRaw(IWriter inWriter)
        {
            long sWrittenBytes = base.WriteRaw(inWriter);

            // Written after the base fields; ReadRaw and the reader constructor read them back in
            // this same order and under these same names.
            sWrittenBytes += inWriter.WriteGuid("FirstRigidGroupIdentifier", ref firstRigidGroupIdentifier);
            sWrittenBytes += inWriter.WriteGuid("SecondRigidGroupIdentifier", ref secondRigidGroupIdentifier);

            return sWrittenBytes;
        }

        /// <summary>
        /// Reads this instance thanks to the specified reader.
        /// </summary>
        /// <param name="inReader">Reader.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            // Same field order and names as WriteRaw, after the base part has been read.
            firstRigidGroupIdentifier = inReader.ReadGuid("FirstRigidGroupIdentifier");
            secondRigidGroupIdentifier = inReader.ReadGuid("SecondRigidGroupIdentifier");
        }

        #endregion
    }
}
