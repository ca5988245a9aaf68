using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Kinematics.Joints
{
    /// <summary>
    /// This class defines a joint that links two other joints together.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public abstract class LinkJointDefinition : JointDefinition, IEquatable<LinkJointDefinition>
    {
        #region Private Enumerations

        /// <summary>
        /// The modification mask for update of <see cref="JointDefinition"/>.
        /// </summary>
        private const PropertyModifications FirstJointPM = PropertyModifications.Inheritance;

        /// <summary>
        /// The modification mask for update of <see cref="JointDefinition"/>.
        /// </summary>
        private const PropertyModifications SecondJointPM = PropertyModifications.Inheritance;

        /// <summary>
        /// The modification mask for modification of IsReversed
        /// </summary>
        private const PropertyModifications IsReversedPM = PropertyModifications.InheritanceSize;

        #endregion

        #region Private Members (public access only by property)

        /// <summary>
        /// Private Member to backup <see cref="FirstJoint"/>.
        /// </summary>
        private JointDefinition firstJoint;

        /// <summary>
        /// Private Member to backup <see cref="SecondJoint"/>.
        /// </summary>
        private JointDefinition secondJoint;

        /// <summary>
        /// Private Member to backup <see cref="IsReversed"/>.
        /// </summary>
        private bool isReversed;

        #endregion
        
        #region Properties

        /// <summary>
        /// The FirstJoint used to join two other joints together
        /// </summary>
        [IgnoreEntityFrameworkAttribute]
        [IgnoreDataMember]
        public JointDefinition FirstJoint
        {
            get
            {
                // The joint is held by reference. The same instance may be shared with other
                // objects.
                return firstJoint;
            }
            set
            {
                // Setting through the property always records an undo step and registers the new
                // reference.
                SetFirstJointRef(value, true);
            }
        }

        /// <summary>
        /// Method used to set directly FirstJoint without putting it in a document
        /// </summary>
        /// <param name="inValue">The new value to set</param>
        public void SetFirstJointRaw(JointDefinition inValue)
        {
            // Sets the field only. It registers no reference, records no history and raises no
            // notification, so the document is not told about the link.
            firstJoint = inValue;
        }

        /// <summary>
        /// Method used to change the FirstJoint of the joints command
        /// </summary>
        /// <param name="inValue">The new FirstJoint to use</param>
        /// <param name="inManageUndoRedo">True if the modification should be put into the undo redo manager.</param>
        public void SetFirstJointRef(JointDefinition inValue, bool inManageUndoRedo)
        {
            // SetByReference is given the old joint, the new joint, the apply callback, the name
            // and the modification kind. These let it update the back-references and the undo
            // history together.
            this.SetByReference(
                firstJoint,
                inValue,
                v =>
                {
                    // The field is written before the notification so that listeners see the new
                    // link.
                    firstJoint = v;
                    // The joint's modification kind (Inheritance) is passed on, not Content.
                    OnPropertyChanged(nameof(FirstJoint), FirstJointPM);
                }, nameof(FirstJoint),
                FirstJointPM,
                inManageUndoRedo);
        }

        /// <summary>
        /// The SecondJoint used to join two other joints together
        /// </summary>
        [IgnoreEntityFrameworkAttribute]
        [IgnoreDataMember]
        public JointDefinition SecondJoint
        {
            get
            {
                // The joint is held by reference, like FirstJoint.
                return secondJoint;
            }
            set
            {
                // Setting through the property always records an undo step and registers the new
                // reference.
                SetSecondJointRef(value, true);
            }
        }

        /// <summary>
        /// Method used to set directly SecondJoint without putting it in a document
        /// </summary>
        /// <param name="inValue">The new value to set</param>
        public void SetSecondJointRaw(JointDefinition inValue)
        {
            // Sets the field only. It registers no reference, records no history and raises no
            // notification.
            secondJoint = inValue;
        }

        /// <summary>
        /// Method used to change the SecondJoint of the joints command
        /// </summary>
        /// <param name="inValue">The new SecondJoint to use</param>
        /// <param name="inManageUndoRedo">True if the modification should be put into the undo redo manager.</param>
        public void SetSecondJointRef(JointDefinition inValue, bool inManageUndoRedo)
        {
            // Same pattern as SetFirstJointRef, using SecondJointPM.
            this.SetByReference(
                secondJoint,
                inValue,
                v =>
                {
                    // The field is written before the notification so that listeners see the new
                    // link.
                    secondJoint = v;
                    OnPropertyChanged(nameof(SecondJoint), SecondJointPM);
                }, nameof(SecondJoint),
                SecondJointPM,
                inManageUndoRedo);
        }

        /// <summary>
        /// The IsReversed used to reverse the connectons
        /// </summary>
        [BooleanParameterType(Name = "LinkJointDefinition_IsReversed", ResourceType = typeof(Resources))]
        [DataMember(Name = "R", EmitDefaultValue = false)]
        public bool IsReversed
        {
            get
            {
                // Serialized under the short data member name "R". Since default values are not
                // emitted, a missing "R" means false.
                return isReversed;
            }
            set
            {
                // Setting through the property always records an undo step.
                SetIsReversed(value, true);
            }
        }

        /// <summary>
        /// Method used to set the <see cref="isReversed"/>.
        /// </summary>
        /// <param name="inValue">The new value to set.</param>
        /// <param name="inManageUndoRedo">True if this modification should be appended to 
        /// the Undo Redo manager, false if not. Usefull to disable Undo Redo management on 
        /// cascaded modification.</param>
        public void SetIsReversed(bool inValue, bool inManageUndoRedo)
        {
            // Uses SetValue, not SetByReference, because a bool links to no other object.
            this.SetValue(
                isReversed,
                inValue,
                v =>
                {
                    isReversed = v;
                    // Reversal is reported as InheritanceSize, not as Inheritance like the joint
                    // links.
                    OnPropertyChanged(nameof(IsReversed), IsReversedPM);
                },
                nameof(IsReversed),
                inManageUndoRedo);
        }

        /// <summary>
        /// Method used to set <see cref="isReversed"/> without putting it into its belonging document.
        /// </summary>
        /// <param name="inValue">The new value to set.</param>
        public void SetIsReversedRaw(bool inValue)
        {
            // Sets the field only. It records no undo step and raises no notification.
            isReversed = inValue;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor by default.
        /// </summary>
        protected LinkJointDefinition()
            : base()
        {
            // A new link joint starts with no linked joints and is not reversed.
            firstJoint = null;
            secondJoint = null;
            isReversed = false;
        }

        /// <summary>
        /// Constructor by deserialization.
        /// </summary>
        /// <param name="inReader">The reader stream to use.</param>
        protected LinkJointDefinition(IReader inReader)
            : base(inReader)
        {
            // The reference is resolved through a callback, so the field may be set later, once
            // the target has been read. It may still be null right after this line.
            inReader.ReadByReference<JointDefinition>(nameof(FirstJoint), this, r => { firstJoint = r; }, FirstJointPM);
            inReader.ReadByReference<JointDefinition>(nameof(SecondJoint), this, r => { secondJoint = r; }, SecondJointPM);
            // The order must match WriteRaw: FirstJoint, then SecondJoint, then IsReversed.
            isReversed = inReader.ReadBool(nameof(IsReversed));
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inConstraint">The object used for initialization.</param>
        protected LinkJointDefinition(LinkJointDefinition inConstraint)
            : this(inConstraint, null)
        {

        }

        /// <summary>
        /// Copy constructor used for special copies.
        /// </summary>
        /// <param name="inConstraint">The object used for initialization.</param>
        /// <param name="inInfos">The copying infos to use.</param>
        protected LinkJointDefinition(LinkJointDefinition inConstraint, CopyingInfos inInfos)
            : base(inConstraint, inInfos)
        {
            // With copying infos, the linked joints are copied through them. Without infos, the
            // same joint instances are shared with the source.
            if (inInfos != null)
            {
                // A null joint stays null, and Copy is never called with null.
                firstJoint = inConstraint.firstJoint != null ? inInfos.Copy(inConstraint.firstJoint) : null;
                secondJoint = inConstraint.secondJoint != null ? inInfos.Copy(inConstraint.secondJoint) : null;
            }
            else
            {
                firstJoint = inConstraint.firstJoint != null ? inConstraint.firstJoint : null;
                secondJoint = inConstraint.secondJoint != null ? inConstraint.secondJoint : null;
            }
            // The flag is copied in both branches.
            isReversed = inConstraint.isReversed;
        }

        /// <summary>
        /// Builds the joint from a recorded macro action by looking up the linked joints by their
        /// identifiers in the document.
        /// </summary>
        protected LinkJointDefinition(GalriVo.Base.Documents.IDocument inDocument, ILinkJointDefinitionMacroAction inMacroAction)
            : base(inDocument, inMacroAction)
        {
            JointDefinition joint;
            // If an identifier is not found, including Guid.Empty for a joint that had none, the
            // link is left null and no error is raised.
            if (inDocument.TryGetByIdentifier(inMacroAction.FirstJointIdentifier, out joint))
            {
                // false keeps the replay out of undo history, but the reference is still
                // registered.
                SetFirstJointRef(joint, false);
            }
            if (inDocument.TryGetByIdentifier(inMacroAction.SecondJointIdentifier, out joint))
            {
                SetSecondJointRef(joint, false);
            }
            // The flag is taken as recorded.
            isReversed = inMacroAction.IsReversed;
        }

        /// <summary>
        /// This method must be overriden to return all related/owned referenceable objects.
        /// </summary>
        /// <returns>All the referenced objects.</returns>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            // Lists the base items first, then the items of each linked joint. Note that this
            // yields each joint's own ReferencedItems, not the joint itself.
            foreach (IEditable item in base.GetReferencedItems())
            {
                yield return item;
            }
            // A null link adds nothing.
            if (firstJoint != null)
            {
                foreach (IEditable item in firstJoint.ReferencedItems)
                {
                    yield return item;
                }
            }
            if (secondJoint != null)
            {
                foreach (IEditable item in secondJoint.ReferencedItems)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// This method must be overriden to return all references (by reference) to another referenceable objects.
        /// </summary>
        /// <returns>All the references to other referenceable objects.</returns>
        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            // The base references are listed first. Each one below is tagged with the property
            // name and the modification kind, so a change can be traced back to FirstJoint or
            // SecondJoint.
            foreach (ByReference item in base.GetByReferenceItems())
            {
                yield return item;
            }
            if (firstJoint != null)
            {
                foreach (IEditable item in firstJoint.ReferencedItems)
                {
                    // There is one ByReference for each item that the first joint references, and
                    // all of them use FirstJointPM.
                    yield return new ByReference(item, nameof(FirstJoint), FirstJointPM);
                }
            }
            if (secondJoint != null)
            {
                foreach (IEditable item in secondJoint.ReferencedItems)
                {
                    // There is one ByReference for each item that the second joint references, and
                    // all of them use SecondJointPM.
                    yield return new ByReference(item, nameof(SecondJoint), SecondJointPM);
                }
            }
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
            // The cast gives null for other types, which compare as unequal.
            return Equals(obj as LinkJointDefinition);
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

        #region IReferenceable Methods

        /// <summary>
        /// Method used to remove links with other <see cref="IReferenceable"/> objects.
        /// </summary>
        /// <param name="inManageUndoRedo">True if this modification should be appended to 
        /// the Undo Redo manager, false if not. Usefull to disable Undo Redo management on 
        /// cascaded modification.</param>
        public override void Unreference(bool inManageUndoRedo)
        {
            // Clears both links before the base runs, each with the same undo setting the caller
            // passed in.
            SetFirstJointRef(null, inManageUndoRedo);
            SetSecondJointRef(null, inManageUndoRedo);

            base.Unreference(inManageUndoRedo);
        }

        /// <summary>
        /// Method used by an IReferenceable object to notify that another object on which this
        /// item depends has changed its <see cref="PropertyModifications"/>.
        /// </summary>
        /// <param name="inDeepPropertyChange">The deep property modifications.</param>
        /// <param name="inModifications">The modifications.</param>
        /// <param name="inBackReference">How inDependency is linked to this object.</param>
        /// <returns>The mask of property modifications on this object depending on 
        /// the modifications of the referenceable item it depends on.</returns>
        public override PropertyModifications NotifyReferenceableChanged(DeepPropertyChange inDeepPropertyChange, PropertyModifications inModifications, BackReference inBackReference)
        {
            // Adds nothing. Subclasses such as RackAndPinionJointDefinition add their own mapping
            // first.
            return base.NotifyReferenceableChanged(inDeepPropertyChange, inModifications, inBackReference);
        }

        #endregion

        #region IEquatable Methods

        /// <summary>
        /// Method used to test if two objects are similar. In this case, similarity
        /// is given by IsEqual, since we don't have symmetry/transitivity without these conditions.
        /// </summary>
        /// <param name="inOther">The other item.</param>
        /// <returns>True if considered similar, false otherwise.</returns>
        public override bool IsSimilar(object inOther)
        {
            // A wrong type or null is never similar.
            LinkJointDefinition other = inOther as LinkJointDefinition;
            if (other == null)
            {
                return false;
            }

            // The linked joints are compared with AreSimilar, which is looser than the
            // Object.Equals used in Equals.
            if (!AreSimilar(firstJoint, other.firstJoint))
            {
                return false;
            }
            if(!AreSimilar(secondJoint, other.secondJoint))
            {
                return false;
            }
            if (isReversed != other.isReversed)
            {
                return false;
            }

            // Each check exits early; the base is reached only if every local check matched.
            return base.IsSimilar(other);
        }

        /// <summary>
        /// Method used to know if another geometry (must not be null) is 
        /// equal to this geometry i.e. describe an object with the same position and orientation.
        /// </summary>
        /// <param name="inOther">The other (maybe) equal geometry.</param>
        /// <returns>True if the other geometry is equal to this, false otherwise.</returns>
        public bool Equals(LinkJointDefinition other)
        {
            // A null argument returns false instead of throwing.
            if (other == null)
            {
                return false;
            }

           // Object.Equals treats two null links as equal and compares non-null links with the
           // joints' own Equals.
           if (!Object.Equals(firstJoint, other.firstJoint))
            {
                return false;
            }
            if (!Object.Equals(secondJoint, other.secondJoint))
            {
                return false;
            }
            // The reversal flag must match exactly.
            if (isReversed != other.isReversed)
            {
                return false;
            }

            return base.Equals(other);
        }

        /// <summary>
        /// Method used to make two similar objects "same" themselves. In this case this method will try to
        /// copy all the features of the given object to this, without violating the type integrity of this object. 
        /// For example, if the subclass LineSegment2D describes a 2D line and call MakeSame with and given object
        /// that is not a line but another kind of segment (for example an arc), the result of such an operation
        /// must leave LineSegment2D in a valid state i.e. describe a 2D line.
        /// </summary>E
        /// <param name="inOther">The other object. This must be not null.</param>
        /// <returns>True if this object was changed, false if it is still the same.</returns>
        public override bool Equalise(object inOther)
        {
            // A wrong type leaves this object unchanged and returns false.
            LinkJointDefinition other = inOther as LinkJointDefinition;
            if (other == null)
            {
                return false;
            }

            bool isChanged = false;
            if (!Object.Equals(firstJoint, other.firstJoint))
            {
                // Assigns through the property, which records an undo step and registers the
                // shared reference. The joint is not copied.
                FirstJoint = other.firstJoint;
                isChanged = true;
            }
            if (!Object.Equals(secondJoint, other.secondJoint))
            {
                SecondJoint = other.secondJoint;
                isChanged = true;
            }
            if (isReversed != other.isReversed)
            {
                // This records its own undo step, with IsReversedPM.
                IsReversed = other.isReversed;
                isChanged = true;
            }
            // Uses the non-short-circuit | so that base.Equalise always runs.
            return isChanged | base.Equalise(inOther);
        }

        #endregion

        #region IKnownObject Methods

        /// <summary>
        /// Defines attributes to make the class serializable by DataContractSerializer
        /// </summary>
        [PreserveAttribute]
        static private IEnumerable<Type> GetKnownType()
        {
            // Needs ApplicationContext.Current to be set when serialization runs.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// This method must be implemented in each IKnownObject and retrieve the list of all versions
        /// that can be read by the implementation.
        /// </summary>
        /// <returns>The list of all versions that can be read.</returns>
        public override Type[] GetKnownTypes()
        {
            // Only this type is listed as readable by this implementation.
            return new Type[] { typeof(LinkJointDefinition) };
        }

        #endregion

        #region IReplaceable Methods

        /// <summary>
        /// Method used to replace all references to an object by another in the given object.
        /// </summary>
        /// <param name="inOther">The other object.</param>
        /// <param name="inInfos">The replacing copy infos.</param>
        /// <returns>True if something changed, false if not.</returns>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            // A wrong type makes no replacement and returns false.
            LinkJointDefinition other = inOther as LinkJointDefinition;
            if (other == null)
            {
                return false;
            }

            bool isChanged = false;
            // Each non-null link is given the chance to replace its content with the matching link
            // of the other object, which may be null.
            if (firstJoint != null)
            {
                isChanged |= firstJoint.Replace(other.firstJoint, inInfos);
            }
            if (secondJoint != null)
            {
                isChanged |= secondJoint.Replace(other.secondJoint, inInfos);
            }
            // The base runs whatever the local result was, and the results are combined.
            return isChanged | base.Replace(other, inInfos);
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
            // The base fields are written first, then the two links by reference, then IsReversed.
            // ReadRaw and the reader constructor depend on this order.
            long size = base.WriteRaw(inWriter);
            // The link is written by reference, not inline, so a shared joint is not duplicated in
            // the stream.
            size += inWriter.WriteByReference(nameof(FirstJoint), firstJoint);
            size += inWriter.WriteByReference(nameof(SecondJoint), secondJoint);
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
            // The assignment runs through a callback once the reference is resolved, so the field
            // may still be null right after this call.
            inReader.ReadByReference<JointDefinition>(nameof(FirstJoint), this, r => { firstJoint = r; }, FirstJointPM);
            inReader.ReadByReference<JointDefinition>(nameof(SecondJoint), this, r => { secondJoint = r; }, SecondJointPM);
            isReversed = inReader.ReadBool(nameof(IsReversed));
        }

        #endregion
    }
}
