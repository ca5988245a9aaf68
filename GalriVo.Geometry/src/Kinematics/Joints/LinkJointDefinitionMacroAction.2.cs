using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Kinematics.Joints
{
    /// <summary>
    /// A link joint definition macro action.
    /// </summary>
    /// <typeparam name="TSceneObject">The type of the scene object.</typeparam>
    [DataContract, KnownType("GetKnownType")]
    public abstract class LinkJointDefinitionMacroAction<TSceneObject>
        : JointDefinitionMacroAction<TSceneObject>,
          ILinkJointDefinitionMacroAction,
          IEquatable<LinkJointDefinitionMacroAction<TSceneObject>>
        where TSceneObject : LinkJointDefinition
    {
        #region Fields

        /// <summary>
        /// The joints are held by identifier rather than by object, so the action can be stored and
        /// replayed without live joint instances. Guid.Empty stands for "no joint".
        /// </summary>
        private Guid firstJointIdentifier;
        private Guid secondJointIdentifier;

        /// <summary>
        /// Copied from the scene object's IsReversed when the action is built from it.
        /// </summary>
        private bool isReversed;

        #endregion

        #region Properties

        /// <summary>
        /// The first referenced joint.
        /// </summary>
        public Guid FirstJointIdentifier
        {
            get 
            { 
                return this.firstJointIdentifier; 
            }
            set
            {
                if (this.firstJointIdentifier == value) return;

                this.firstJointIdentifier = value;
            }
        }

        /// <summary>
        /// The second referenced joint.
        /// </summary>
        public Guid SecondJointIdentifier
        {
            get 
            { 
                return this.secondJointIdentifier; 
            }
            set
            {
                if (this.secondJointIdentifier == value) return;

                this.secondJointIdentifier = value;
            }
        }

        /// <summary>
        /// Gets the value of whether this is reversed.
        /// </summary>
        public bool IsReversed
        {
            get 
            { 
                return this.isReversed; 
            }
            set
            {
                if (this.isReversed == value) return;

                this.isReversed = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Protected empty constructor.
        /// </summary>
        protected LinkJointDefinitionMacroAction()
        {

        }

        /// <summary>
        /// Protected constructor.
        /// </summary>
        /// <param name="inSceneObject">The scene object.</param>
        protected LinkJointDefinitionMacroAction(TSceneObject inSceneObject)
            : base(inSceneObject)
        {
            // A missing first or second joint on the scene object is recorded as Guid.Empty
            // instead of throwing.
            this.firstJointIdentifier = inSceneObject.FirstJoint == null ? Guid.Empty : inSceneObject.FirstJoint.Identifier;
            this.secondJointIdentifier = inSceneObject.SecondJoint == null ? Guid.Empty : inSceneObject.SecondJoint.Identifier;

            this.isReversed = inSceneObject.IsReversed;
        }

        /// <summary>
        /// Protected constructor.
        /// </summary>
        /// <param name="inReader">The reader.</param>
        protected LinkJointDefinitionMacroAction(IReader inReader)
            : base(inReader)
        {
            // The names and order must match WriteRaw: FirstJointIdentifier,
            // SecondJointIdentifier, then IsReversed, all after the base fields.
            this.firstJointIdentifier = inReader.ReadGuid("FirstJointIdentifier");
            this.secondJointIdentifier = inReader.ReadGuid("SecondJointIdentifier");

            this.isReversed = inReader.ReadBool("IsReversed");
        }
        
        /// <summary>
        /// Protected copy-constructor.
        /// </summary>
        /// <param name="inLinkJointDefinitionMacroAction">The source.</param>
        protected LinkJointDefinitionMacroAction(LinkJointDefinitionMacroAction<TSceneObject> inLinkJointDefinitionMacroAction)
            : this(inLinkJointDefinitionMacroAction, null)
        {

        }

        /// <summary>
        /// Protected copy-constructor.
        /// </summary>
        /// <param name="inLinkJointDefinitionMacroAction">The source.</param>
        /// <param name="inInfos">The copying informations.</param>
        protected LinkJointDefinitionMacroAction(LinkJointDefinitionMacroAction<TSceneObject> inLinkJointDefinitionMacroAction, CopyingInfos inInfos)
            : base(inLinkJointDefinitionMacroAction, inInfos)
        {
            // Guids and bools are value types, so the copy shares no state with the source.
            // inInfos has no effect on these fields.
            this.firstJointIdentifier = inLinkJointDefinitionMacroAction.firstJointIdentifier;
            this.secondJointIdentifier = inLinkJointDefinitionMacroAction.secondJointIdentifier;

            this.isReversed = inLinkJointDefinitionMacroAction.isReversed;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param><filterpriority>2</filterpriority>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as LinkJointDefinitionMacroAction<TSceneObject>);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            // The hash is the identity hash of this instance and does not depend on the field
            // values.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Determines if this instance is equal to another object of the same type.
        /// </summary>
        /// <param name="other">The other object.</param>
        /// <returns>A value indicating whether this instance is equal to another object of the same type.</returns>
        public bool Equals(LinkJointDefinitionMacroAction<TSceneObject> other)
        {
            if (other == null) return false;

            // Only the fields declared at this level are compared here. The base class fields are
            // not consulted.
            if (!Object.Equals(this.firstJointIdentifier, other.firstJointIdentifier)) return false;
            if (!Object.Equals(this.secondJointIdentifier, other.secondJointIdentifier)) return false;
            if (this.isReversed != other.isReversed) return false;

            return true;
        }


        /// <summary>
        /// KnownType("GetKnownType") finds this static method by name. Preserve keeps it from being
        /// stripped, and renaming it breaks the data-contract known-type lookup.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion

        #region Write methods

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="inWriter">The writer.</param>
        protected override long WriteRaw(IWriter inWriter)
        {
            // The base fields are written first. Both ReadRaw and the reader constructor read in
            // this same order. nb adds up the counts returned by each write.
            long nb = base.WriteRaw(inWriter);

            nb += inWriter.WriteGuid("FirstJointIdentifier", ref this.firstJointIdentifier);
            nb += inWriter.WriteGuid("SecondJointIdentifier", ref this.secondJointIdentifier);
            nb += inWriter.WriteBool("IsReversed", this.isReversed);

            return nb;
        }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="inReader">The reader.</param>
        protected override void ReadRaw(IReader inReader)
        {
            // The base fields must be read before this class's fields to match the order in
            // WriteRaw.
            base.ReadRaw(inReader);

            this.firstJointIdentifier = inReader.ReadGuid("FirstJointIdentifier");
            this.secondJointIdentifier = inReader.ReadGuid("SecondJointIdentifier");

            this.isReversed = inReader.ReadBool("IsReversed");
        }

        #endregion
    }
}
