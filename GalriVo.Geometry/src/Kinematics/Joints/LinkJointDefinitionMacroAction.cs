using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Macros;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Geometry.Kinematics.Joints
{
    /// <summary>
    /// This class handles the object creation for <see cref="LinkJointDefinition"/> objects in a macro action.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class LinkJointDefinitionMacroAction<TJoint> : JointDefinitionMacroAction<TJoint>, ILinkJointDefinitionMacroAction, IEquatable<LinkJointDefinitionMacroAction<TJoint>>
        where TJoint : LinkJointDefinition
    {
        #region Variables

        /// <summary>
        /// The type unique identifier.
        /// </summary>
        static readonly private Guid TypeIdentifier = new Guid("54B06BDF-25E9-4715-8513-9B843D2458A9");

        /// <summary>
        /// The <see cref="Guid"/> to describe the first joint
        /// </summary>
        private Guid firstJointIdentifier;

        /// <summary>
        /// The <see cref="Guid"/> to describe the second joint
        /// </summary>
        private Guid secondJointIdentifier;

        /// <summary>
        /// Used as a property to know if the constraint is reversed or not
        /// </summary>
        private bool isReversed;
        
        #endregion

        #region Properties

        /// <summary>
        /// Access to the first joint value.
        /// </summary>
        public Guid FirstJointIdentifier
        {
            get
            {
                // The identifier is stored instead of the joint, so the action can be replayed in
                // another document.
                return firstJointIdentifier;
            }
            set
            {
                // The value is stored as given. An identifier that is unknown in the document
                // leaves the link empty when the joint is built.
                firstJointIdentifier = value;
            }
        }

        /// <summary>
        /// Access to the second joint value.
        /// </summary>
        public Guid SecondJointIdentifier
        {
            get
            {
                // The identifier is stored instead of the joint, like FirstJointIdentifier.
                return secondJointIdentifier;
            }
            set
            {
                // The value is stored as given, without checks.
                secondJointIdentifier = value;
            }
        }

        /// <summary>
        /// Access to the isReversed value.
        /// </summary>
        public bool IsReversed
        {
            get
            {
                return isReversed;
            }
            set
            {
                // The value is stored as given, without checks.
                isReversed = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor by default.
        /// </summary>
        public LinkJointDefinitionMacroAction()
        {

        }

        /// <summary>
        /// Constructor with the object to create.
        /// </summary>
        /// <param name="inSceneObject">The created link joint.</param>
        public LinkJointDefinitionMacroAction(TJoint inSceneObject)
            : base(inSceneObject)
        {
            // A missing joint is recorded as Guid.Empty. When the action is replayed, the lookup
            // then finds nothing and the link stays null.
            firstJointIdentifier = inSceneObject.FirstJoint != null ? inSceneObject.FirstJoint.Identifier : Guid.Empty;
            // A missing joint is recorded as Guid.Empty, the same as for the first joint.
            secondJointIdentifier = inSceneObject.SecondJoint != null ? inSceneObject.SecondJoint.Identifier : Guid.Empty;
            // The flag is recorded as the joint has it at this moment; later changes to the joint
            // do not update it.
            isReversed = inSceneObject.IsReversed;
        }

        /// <summary>
        /// Constructor by deserialization.
        /// </summary>
        /// <param name="inReader">The reader stream to use.</param>
        protected LinkJointDefinitionMacroAction(IReader inReader)
            : base(inReader)
        {
            // The order must match WriteRaw: FirstJointIdentifier, then SecondJointIdentifier,
            // then IsReversed.
            firstJointIdentifier = inReader.ReadGuid(nameof(FirstJointIdentifier));
            secondJointIdentifier = inReader.ReadGuid(nameof(SecondJointIdentifier));
            isReversed = inReader.ReadBool(nameof(IsReversed));
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inLinkJointDefinitionMacroAction">The object used for initialization.</param>
        public LinkJointDefinitionMacroAction(LinkJointDefinitionMacroAction<TJoint> inLinkJointDefinitionMacroAction)
            : this(inLinkJointDefinitionMacroAction, null)
        {

        }

        /// <summary>
        /// Copy constructor used for special copies.
        /// </summary>
        /// <param name="inLinkJointDefinitionMacroAction">The object used for initialization.</param>
        /// <param name="inInfos">The copying infos to use.</param>
        public LinkJointDefinitionMacroAction(LinkJointDefinitionMacroAction<TJoint> inLinkJointDefinitionMacroAction, CopyingInfos inInfos)
            : base(inLinkJointDefinitionMacroAction, inInfos)
        {
            // A Guid is a value type, so the copy is independent. The copying infos do not remap
            // these identifiers.
            firstJointIdentifier = inLinkJointDefinitionMacroAction.firstJointIdentifier;
            secondJointIdentifier = inLinkJointDefinitionMacroAction.secondJointIdentifier;
            isReversed = inLinkJointDefinitionMacroAction.isReversed;
        }

        #endregion

        #region IEqualsicable Methods

        /// <summary>
        /// Method used to know if an object is "equal" to this instance.
        /// </summary>
        /// <param name="obj">The other (maybe) equal object.</param>
        /// <returns>True if the other object is equal to this, false otherwise.</returns>
        public override bool Equals(object obj)
        {
            // Other types, including the same class built with another TJoint, become null after
            // the cast and compare as unequal.
            return Equals(obj as LinkJointDefinitionMacroAction<TJoint>);
        }

        /// <summary>
        /// Method used to get the hash code for this instance.
        /// </summary>
        /// <returns>The hashcode for this instance.</returns>
        public override int GetHashCode()
        {
            // The hash is based on object identity, so it does not follow Equals.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        #endregion
        
        #region IEquatable Methods

        /// <summary>
        /// Method used to know if another geometry (must not be null) is 
        /// equal to this geometry i.e. describe an object with the same position and orientation.
        /// </summary>
        /// <param name="inOther">The other (maybe) equal geometry.</param>
        /// <returns>True if the other geometry is equal to this, false otherwise.</returns>
        public bool Equals(LinkJointDefinitionMacroAction<TJoint> other)
        {
            // A null argument returns false instead of throwing.
            if (other == null)
            {
                return false;
            }

            // The identifiers are compared by value; two Guid.Empty values compare as equal.
            if(!Object.Equals(firstJointIdentifier, other.firstJointIdentifier))
            {
                return false;
            }
            if (!Object.Equals(secondJointIdentifier, other.secondJointIdentifier))
            {
                return false;
            }
            if (isReversed != other.isReversed)
            {
                return false;
            }

            // Returns true without calling the base comparison, so fields recorded by the base
            // action are not compared.
            return true;
        }

        #endregion

        #region IKnownObject Methods

        /// <summary>
        /// Defines attributes to make the class serializable by DataContractSerializer
        /// </summary>
        [PreserveAttribute]
        static private IEnumerable<Type> GetKnownType()
        {
            // Needs ApplicationContext.Current to be set at the time serialization runs.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// This method must be implemented in each IKnownObject class and retrieve the static identifier 
        /// defined in the class. We CANNOT use an "override readonly Guid" directly so if will be done 
        /// via this method only.
        /// </summary>
        /// <returns>The unique identifier of the object.</returns>
        public override Guid GetTypeIdentifier()
        {
            // This identifier tags the type in serialized macro data.
            return TypeIdentifier;
        }

        /// <summary>
        /// This method must be implemented to return an instance of the object. All object
        /// constructors will not be used anymore.
        /// </summary>
        /// <returns>The method to create empty objects.</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // The factory builds the same closed generic type as this instance.
            return new InstanciateKnownObjectDelegate(() => { return new LinkJointDefinitionMacroAction<TJoint>(); });
        }

        /// <summary>
        /// This method must be implemented to return an instance of the object. All object
        /// constructors will not be used anymore.
        /// </summary>
        /// <returns>The method to create objects from a reader.</returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // The factory routes reading through the protected reader constructor.
            return new InstanciateWithReaderKnownObjectDelegate((reader) => { return new LinkJointDefinitionMacroAction<TJoint>(reader); });
        }

        /// <summary>
        /// This method must be implemented in each IKnownObject and retrieve the list of all versions
        /// that can be read by the implementation.
        /// </summary>
        /// <returns>The list of all versions that can be read.</returns>
        public override Type[] GetKnownTypes()
        {
            // Lists only the closed generic type of this instance.
            return new Type[] { typeof(LinkJointDefinitionMacroAction<TJoint>) };
        }

        #endregion

        #region ICloneable Methods

        /// <summary>
        /// This method must be used to get a clone of this object.
        /// </summary>
        /// <returns>The clone of this object.</returns>
        public override object Clone()
        {
            // A clone is made with null copying infos.
            return new LinkJointDefinitionMacroAction<TJoint>(this);
        }

        #endregion

        #region ICopyable Methods

        /// <summary>
        /// This method must be used to get a copy of this object.
        /// </summary>
        /// <returns>The copy of this object.</returns>
        public override object Copy(CopyingInfos inInfos)
        {
            // The copying infos are passed to the base only; the identifiers are copied as they
            // are.
            return new LinkJointDefinitionMacroAction<TJoint>(this, inInfos);
        }

        #endregion

        #region IWritable Methods

        /// <summary>
        /// Method used to store this object into a write stream without management of
        /// various versions.
        /// </summary>
        /// <param name="inWriter">The writer stream to use.</param>
        /// <returns>The number of bytes written.</returns>
        protected override long WriteRaw(IWriter inWriter)
        {
            // The base fields are written first, then the two identifiers, then IsReversed.
            long size = base.WriteRaw(inWriter);
            size += inWriter.WriteGuid(nameof(FirstJointIdentifier), ref firstJointIdentifier);
            size += inWriter.WriteGuid(nameof(SecondJointIdentifier), ref secondJointIdentifier);
            size += inWriter.WriteBool(nameof(IsReversed), isReversed);
            return size;
        }

        /// <summary>
        /// Method used to restore the object from a stream without management
        /// of various version.
        /// </summary>
        /// <param name="inReader">The stream to read.</param>
        protected override void ReadRaw(IReader inReader)
        {
            // The base must be read first, to mirror the order used in WriteRaw.
            base.ReadRaw(inReader);
            firstJointIdentifier = inReader.ReadGuid(nameof(FirstJointIdentifier));
            secondJointIdentifier = inReader.ReadGuid(nameof(SecondJointIdentifier));
            isReversed = inReader.ReadBool(nameof(IsReversed));
        }

        #endregion
    }
}
