using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Actions;
using GalriVo.Geometry.Comparers;
using GalriVo.Geometry.Handles;
using GalriVo.Geometry.Kinematics.Joints;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Scenes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using IAssembly = GalriVo.Geometry.Assemblies.IAssembly;

namespace GalriVo.Geometry.Kinematics
{
    /// <summary>
    /// Class Kinematic is used as a root for the kinematic definition.
    /// This root enables to store the different group of pieces and how they are related.
    /// </summary>
    /// <seealso cref="SceneObject" />
    /// <seealso cref="System.IEquatable{GalriVo.Geometry.Kinematics.Kinematic}" />
    [DataContract, KnownType(nameof(GetKnownType))]
    public class Kinematic : SceneObject, IEquatable<Kinematic>
    {
        #region Constants

        private const PropertyModifications RigidGroupListPM = PropertyModifications.Registration;
        private const PropertyModifications JointListPM = PropertyModifications.Registration;

        #endregion Constants

        #region Fields

        private static readonly Guid TypeIdentifier = new Guid("9878884A-F3A3-4E45-AD3C-9D2BEFA896A6");

        private HashSet<RigidGroupDefinition> rigidGroupList;
        private HashSet<JointDefinition> jointList;
        private Vector2D displaySize;
        private bool allowManualManipulation;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Enables to set or retrieve the set of RigidGroup.
        /// </summary>
        /// <value>The rigid group list.</value>
        [IgnoreEntityFramework, IgnoreDataMember]
        public HashSet<RigidGroupDefinition> RigidGroupList
        {
            get { return rigidGroupList; }
            set { SetRigidGroupList(value, true); }
        }

        /// <summary>
        /// Sets the rigid group list.
        /// </summary>
        /// <param name="inValue">The new rigid group list.</param>
        /// <param name="inManageUndoRedo">Is it required to create an undo/redo object?</param>
        public void SetRigidGroupList(HashSet<RigidGroupDefinition> inValue, bool inManageUndoRedo)
        {
            SetByReferences(rigidGroupList, inValue, v => { rigidGroupList = v; OnPropertyChanged(nameof(RigidGroupList), RigidGroupListPM); }, nameof(RigidGroupList), RigidGroupListPM, inManageUndoRedo);
        }

        /// <summary>
        /// Sets the rigid group list raw. This shortcut does not take care of the save and update mechanism.
        /// </summary>
        /// <param name="inValue">The new rigid group list.</param>
        public void SetRigidGroupListRaw(HashSet<RigidGroupDefinition> inValue)
        {
            rigidGroupList = inValue;
        }

        /// <summary>
        /// Enables to set or retrieve the set of joints.
        /// </summary>
        /// <value>The set of joints.</value>
        [IgnoreEntityFramework, IgnoreDataMember]
        public HashSet<JointDefinition> JointList
        {
            get { return jointList; }
            set { SetJointList(value, true); }
        }

        /// <summary>
        /// Sets the joint list.
        /// </summary>
        /// <param name="inValue">The new joint list.</param>
        /// <param name="inManageUndoRedo">Is it required to create an undo/redo object?</param>
        public void SetJointList(HashSet<JointDefinition> inValue, bool inManageUndoRedo)
        {
            SetByReferences(jointList, inValue, v => { jointList = v; OnPropertyChanged(nameof(JointList), JointListPM); }, nameof(JointList), JointListPM, inManageUndoRedo);
        }

        /// <summary>
        /// Sets the joint list raw. This shortcut does not take care of the save and update mechanism.
        /// </summary>
        /// <param name="inValue">The new joint list.</param>
        public void SetJointListRaw(HashSet<JointDefinition> inValue)
        {
            jointList = inValue;
        }

        /// <summary>
        /// Enables to set or retrieve the size of the object.
        /// </summary>
        /// <value>The size.</value>
        [IgnoreEntityFramework, IgnoreDataMember]
        public Vector2D DisplaySize
        {
            get { return displaySize; }
            set { SetDisplaySize(value, true); }
        }

        /// <summary>
        /// Sets the display size.
        /// </summary>
        /// <param name="inValue">The new size.</param>
        /// <param name="inManageUndoRedo">If set to <c>true</c> [in manage undo redo].</param>
        public void SetDisplaySize(Vector2D inValue, bool inManageUndoRedo)
        {
            SetVector2D(displaySize, inValue, v => { displaySize = v; OnPropertyChanged(nameof(DisplaySize), PropertyModifications.Registration); }, nameof(DisplaySize), inManageUndoRedo);
        }

        /// <summary>
        /// Flag enabling the joint to allowmanual lock and unlock
        /// </summary>
        /// <value>If true, allow the manual lock and unlock</value>
        [BooleanParameterType(Name = nameof(Resources.Kinematic_AllowManualManipulation), ResourceType = typeof(Resources)), DataMember(EmitDefaultValue = false)]
        public bool AllowManualManipulation
        {
            get
            { return allowManualManipulation; }
            set
            { SetValue(allowManualManipulation, value, v => { allowManualManipulation = v; OnPropertyChanged(nameof(AllowManualManipulation), PropertyModifications.Behaviours); }, nameof(AllowManualManipulation), true); }
        }

        /// <summary>
        /// Flag enabling the joint to allow manual lock and unlock
        /// </summary>
        /// <param name="inValue">The new Lock value</param>
        /// <param name="inManageUndoRedo">If true, create an undo-redo action</param>
        public void SetAllowManualManipulation(bool inValue, bool inManageUndoRedo)
        {
            SetValue(allowManualManipulation, inValue, v => { allowManualManipulation = v; OnPropertyChanged(nameof(AllowManualManipulation), PropertyModifications.Behaviours); }, nameof(AllowManualManipulation), inManageUndoRedo);
        }

        /// <summary>
        /// Sets the value of AllowManualManipulation raw, no undo/redo operation is performed
        /// </summary>
        /// <param name="inValue">The new Lock value.</param>
        public void SetAllowManualManipulationRaw(bool inValue)
        {
            allowManualManipulation = inValue;
        }

        #endregion Properties

        /// <summary>
        /// Initializes a new instance of the <see cref="Kinematic"/> class.
        /// </summary>
        public Kinematic() : base()
        {
            displaySize = Vector2D.V0;
            // Both sets compare members by reference through SceneObjectReferenceEqualityComparer,
            // so two distinct definitions that compare equal by value can still sit side by side
            // in one set.
            rigidGroupList = new HashSet<RigidGroupDefinition>(new SceneObjectReferenceEqualityComparer<RigidGroupDefinition>());
            jointList = new HashSet<JointDefinition>(new SceneObjectReferenceEqualityComparer<JointDefinition>());
            // A new kinematic lets users move parts by hand; the readers also fall back to true
            // for files that predate the flag.
            allowManualManipulation = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Kinematic"/> class.
        /// </summary>
        /// <param name="inKinematic">Kinematic to copy from.</param>
        protected Kinematic(Kinematic inKinematic) : this(inKinematic, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Kinematic"/> class.
        /// </summary>
        /// <param name="inReader">The reader.</param>
        protected Kinematic(IReader inReader) : base(inReader)
        {
            // The read order must match WriteRaw exactly: display size, rigid groups, joints, then
            // the manual manipulation flag.
            displaySize.Read(inReader);
            inReader.ReadByReferences(nameof(RigidGroupList), this, l => { rigidGroupList = new HashSet<RigidGroupDefinition>(l, new SceneObjectReferenceEqualityComparer<RigidGroupDefinition>()); }, (i, r) => rigidGroupList.Add(r), RigidGroupListPM, new SceneObjectReferenceEqualityComparer<RigidGroupDefinition>());
            inReader.ReadByReferences(nameof(JointList), this, l => { jointList = new HashSet<JointDefinition>(l, new SceneObjectReferenceEqualityComparer<JointDefinition>()); }, (i, r) => jointList.Add(r), JointListPM, new SceneObjectReferenceEqualityComparer<JointDefinition>());

            // Kinematic Manual Handling did not exist before this version
            if (inReader.FileVersion.IsBefore(1, 0, 60))
            {
                allowManualManipulation = true;
            }
            else
            {
                allowManualManipulation = inReader.ReadBool(nameof(AllowManualManipulation));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Kinematic" /> class.
        /// </summary>
        /// <param name="inKinematic">The in kinematic.</param>
        /// <param name="inInfos">The in infos.</param>
        protected Kinematic(Kinematic inKinematic, CopyingInfos inInfos) : base(inKinematic, inInfos)
        {
            displaySize = inKinematic.displaySize;

            // With CopyingInfos the referenced groups and joints go through inInfos.Copy. Without
            // it, the copy shares the same definition instances in new reference-compared sets. A
            // null list stays null in either case.
            if (inInfos != null)
            {
                rigidGroupList = (inKinematic.rigidGroupList != null) ? inInfos.Copy(inKinematic.rigidGroupList) : null;
                jointList = (inKinematic.jointList != null) ? inInfos.Copy(inKinematic.jointList) : null;
            }
            else
            {
                rigidGroupList = (inKinematic.rigidGroupList != null) ? new HashSet<RigidGroupDefinition>(inKinematic.rigidGroupList, new SceneObjectReferenceEqualityComparer<RigidGroupDefinition>()) : null;
                jointList = (inKinematic.jointList != null) ? new HashSet<JointDefinition>(inKinematic.jointList, new SceneObjectReferenceEqualityComparer<JointDefinition>()) : null;
            }

            allowManualManipulation = inKinematic.allowManualManipulation;
        }

        /// <summary>
        /// Determines whether the specified System.Object is equal to the current System.Object.
        /// </summary>
        /// <param name="obj">The Object to compare with the current Object.</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as Kinematic);
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public bool Reset()
        {
            // Returns false when this kinematic has no handle or its handle has no generated
            // kinematic, so callers can tell that nothing was reset.
            if (Handle == null)
                return false;

            var lKinematicGenerated = Handle.GetGeneratedObject<IKinematicHandle>();
            if (lKinematicGenerated == null)
                return false;

            lKinematicGenerated.Reset();
            return true;
        }

        /// <summary>
        /// Adds the rigid group.
        /// </summary>
        /// <param name="inRigidGroupDefinition">Rigid group to add.</param>
        /// <param name="inRegister">If [set to <c>true</c>], register the assembly inside the scene.</param>
        /// <param name="inContext">The context.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c>, manage undo redo.</param>
        public void AddRigidGroup(RigidGroupDefinition inRigidGroupDefinition, bool inRegister, HandleContext inContext, bool inManageUndoRedo)
        {
            IUndoRedoManager lManager = UndoRedoManager;
            bool lOpenList = false;
            // Undo is recorded only for a registering add. An add without registration never
            // pushes a RegistrationAction, even when inManageUndoRedo is true.
            bool lManageUndoRedo = inManageUndoRedo && inRegister && UndoRedoRecording && lManager != null && lManager.CanPushAction();
            // OpenListAction groups the set change and the registration into one undo step; only
            // the call that opened the list closes it.
            if (lManageUndoRedo) { lOpenList = lManager.OpenListAction(); }

            // The list can be null after Unreference or a null assignment, so it is rebuilt with
            // the reference comparer before adding.
            if (rigidGroupList == null)
                rigidGroupList = new HashSet<RigidGroupDefinition>(new SceneObjectReferenceEqualityComparer<RigidGroupDefinition>());

            // Undo for the set change is always requested here; the outer list action, when open,
            // keeps it together with the registration.
            AddByReference(rigidGroupList, inRigidGroupDefinition, (a, b) => OnPropertyChanged(nameof(RigidGroupList), PropertyModifications.Registration), nameof(RigidGroupList), RigidGroupListPM, true);

            if (lManageUndoRedo)
            {
                lManager.PushAction(new RegistrationAction(inRigidGroupDefinition, GetSceneFromParent(), true));
                if (lOpenList) { lManager.CloseListAction(); }
            }

            // Register the part
            if (inRegister && Handle != null)
                inRigidGroupDefinition.Register(GetSceneFromParent(), inContext);
        }

        /// <summary>
        /// Removes the rigid group.
        /// </summary>
        /// <param name="inRigidGroupDefinition">Rigid group to remove.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c>, manage undo redo.</param>
        /// <returns><c>true</c> if removed, <c>false</c> otherwise.</returns>
        public bool RemoveRigidGroup(RigidGroupDefinition inRigidGroupDefinition, bool inManageUndoRedo)
        {
            if (rigidGroupList == null)
                return false;

            if (!rigidGroupList.Contains(inRigidGroupDefinition))
                return false;

            IUndoRedoManager lManager = UndoRedoManager;
            bool lOpenList = false;
            // Undo depends on whether the group is registered, not on inManageUndoRedo. The
            // RegistrationAction is pushed before Unregister, so undo can restore the
            // registration.
            bool lManageUndoRedo = inRigidGroupDefinition.Handle != null && UndoRedoRecording && lManager != null && lManager.CanPushAction();
            if (lManageUndoRedo)
            {
                lOpenList = lManager.OpenListAction();
                lManager.PushAction(new RegistrationAction(inRigidGroupDefinition, GetSceneFromParent(), false));
            }

            if (inRigidGroupDefinition.Handle != null)
            {
                inRigidGroupDefinition.Unregister(GetSceneFromParent());
            }

            // inManageUndoRedo controls only the record of the set change, which still lands
            // inside the list action opened above when there is one.
            RemoveByReference(rigidGroupList, inRigidGroupDefinition, (a, b) => OnPropertyChanged(nameof(RigidGroupList), PropertyModifications.Registration), nameof(RigidGroupList), RigidGroupListPM, inManageUndoRedo);

            if (lOpenList) { lManager.CloseListAction(); }
            return true;
        }

        /// <summary>
        /// Search the rigid group containing a specified assembly.
        /// </summary>
        /// <param name="inAssembly">The assembly contained by the searched rigid group.</param>
        /// <returns>
        /// Rigid group containing the assembly, null otherwise.
        /// </returns>
        public RigidGroupDefinition SearchRigidGroup(IAssembly inAssembly)
        {
            if (inAssembly == null)
                return null;

            // Returns the first group in set order that contains the assembly. The set has no
            // defined order, so if several groups hold it, which one wins is not fixed.
            if (rigidGroupList != null)
            foreach (var lRigidGroup in rigidGroupList)
            {
                if (lRigidGroup.Contains(inAssembly))
                    return lRigidGroup;
            }
            return null;
        }

        /// <summary>
        /// Adds the joint.
        /// </summary>
        /// <param name="inJointDefinition">The joint to add.</param>
        /// <param name="inRegister">if set to <c>true</c>, register the assembly inside the scene.</param>
        /// <param name="inContext">The context.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c>, manage undo redo.</param>
        public void AddJoint(JointDefinition inJointDefinition, bool inRegister, HandleContext inContext, bool inManageUndoRedo)
        {
            IUndoRedoManager lManager = UndoRedoManager;
            bool lOpenList = false;
            // Same rule as AddRigidGroup: undo is recorded only when the joint is also registered.
            bool lManageUndoRedo = inManageUndoRedo && inRegister && UndoRedoRecording && lManager != null && lManager.CanPushAction();
            if (lManageUndoRedo) { lOpenList = lManager.OpenListAction(); }

            if (jointList == null)
                jointList = new HashSet<JointDefinition>(new SceneObjectReferenceEqualityComparer<JointDefinition>());

            AddByReference(jointList, inJointDefinition, (a, b) => OnPropertyChanged(nameof(JointList), PropertyModifications.Registration), nameof(JointList), JointListPM, true);

            if (lManageUndoRedo)
            {
                lManager.PushAction(new RegistrationAction(inJointDefinition, GetSceneFromParent(), true));
                if (lOpenList) { lManager.CloseListAction(); }
            }

            // Register the part
            if (inRegister && Handle != null)
                inJointDefinition.Register(GetSceneFromParent(), inContext);
        }

        /// <summary>
        /// Removes the joint.
        /// </summary>
        /// <param name="inJointDefinition">The joint to remove.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c>, manage undo redo.</param>
        /// <returns><c>true</c> if removed, <c>false</c> otherwise.</returns>
        public bool RemoveJoint(JointDefinition inJointDefinition, bool inManageUndoRedo)
        {
            if (jointList == null)
                return false;

            if (!jointList.Contains(inJointDefinition))
                return false;

            IUndoRedoManager lManager = UndoRedoManager;
            bool lOpenList = false;
            // Same order as RemoveRigidGroup: the unregister action is pushed before the joint is
            // unregistered, and the whole step is undone together.
            bool lManageUndoRedo = inJointDefinition.Handle != null && UndoRedoRecording && lManager != null && lManager.CanPushAction();
            if (lManageUndoRedo)
            {
                lOpenList = lManager.OpenListAction();
                lManager.PushAction(new RegistrationAction(inJointDefinition, GetSceneFromParent(), false));
            }

            if (inJointDefinition.Handle != null)
            {
                inJointDefinition.Unregister(GetSceneFromParent());
            }

            RemoveByReference(jointList, inJointDefinition, (a, b) => OnPropertyChanged(nameof(JointList), PropertyModifications.Registration), nameof(JointList), JointListPM, inManageUndoRedo);

            if (lOpenList) { lManager.CloseListAction(); }
            return true;
        }

        /// <summary>
        /// Registers the specified object in the scene.
        /// </summary>
        /// <param name="inScene">The scene.</param>
        /// <param name="inContext">The context.</param>
        /// <returns><c>true</c> if the object is correctly registered, <c>false</c> otherwise.</returns>
        public override bool Register(IScene inScene, HandleContext inContext)
        {
            // The base registers first so this kinematic has a handle before its members register.
            // Only members without a handle are registered, which makes a second call harmless for
            // them. The result is false if any single registration fails.
            bool lReturn = base.Register(inScene, inContext);

            if (rigidGroupList != null)
            foreach (ISceneObject lRigidGroup in rigidGroupList)
            {
                if (lRigidGroup.Handle == null)
                    lReturn &= lRigidGroup.Register(inScene, inContext);
            }

            if (jointList != null)
            foreach (ISceneObject lJoint in jointList)
            {
                if (lJoint.Handle == null)
                    lReturn &= lJoint.Register(inScene, inContext);
            }

            return lReturn;
        }

        /// <summary>
        /// Unregisters the specified object from the scene.
        /// </summary>
        /// <param name="inScene">The scene.</param>
        /// <returns><c>true</c> if the object is correctly unregistered, <c>false</c> otherwise.</returns>
        public override bool Unregister(IScene inScene)
        {
            // The order is the reverse of Register: members are unregistered before the base, and
            // only those that still have a handle.
            bool lReturn = true;

            if (rigidGroupList != null)
            foreach (ISceneObject lRigidGroup in rigidGroupList)
            {
                if (lRigidGroup.Handle != null)
                    lReturn &= lRigidGroup.Unregister(inScene);
            }

            if (jointList != null)
            foreach (ISceneObject lJoint in jointList)
            {
                if (lJoint.Handle != null)
                    lReturn &= lJoint.Unregister(inScene);
            }

            lReturn &= base.Unregister(inScene);
            return lReturn;
        }
        #region Referenceable and Editable items

        /// <summary>
        /// Removes all the references held by this instance.
        /// </summary>
        /// <param name="inManageUndoRedo">if set to <c>true</c>, an undo/redo object shall be created.</param>
        public override void Unreference(bool inManageUndoRedo)
        {
            // Both lists are cleared through the undo-aware setters so that dropping the
            // references can be undone.
            SetRigidGroupList(null, inManageUndoRedo);
            SetJointList(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }

        /// <summary>
        /// Gets the references.
        /// </summary>
        /// <returns>The references list.</returns>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (IEditable item in base.GetReferencedItems())
            {
                yield return item;
            }

            if (rigidGroupList != null)
            foreach (RigidGroupDefinition lItem in rigidGroupList)
            {
                yield return lItem;
            }

            if (jointList != null)
            foreach (JointDefinition lItem in jointList)
            {
                yield return lItem;
            }
        }

        /// <summary>
        /// Gets the references items.
        /// </summary>
        /// <returns>The references items.</returns>
        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (ByReference item in base.GetByReferenceItems())
            {
                yield return item;
            }

            if (rigidGroupList != null)
                foreach (var lItem in rigidGroupList)
                {
                    yield return new ByReference(lItem, nameof(RigidGroupList), RigidGroupListPM);
                }

            if (jointList != null)
                foreach (var lJoint in jointList)
                {
                    yield return new ByReference(lJoint, nameof(JointList), JointListPM);
                }
        }

        /// <summary>
        /// Gets the sub items.
        /// </summary>
        /// <returns>The sub items.</returns>
        protected override IEnumerable<IEditable> GetSubItems()
        {
            // The reference comparer stops an object reached through two paths, such as a child
            // shared by a group and a joint, from appearing twice.
            HashSet<ISceneObject> lReturn = new HashSet<ISceneObject>(new SceneObjectReferenceEqualityComparer<ISceneObject>());
            GetChildren(lReturn);
            return lReturn;
        }

        private void GetChildren(HashSet<ISceneObject> inSet)
        {
            if (rigidGroupList != null)
            foreach (var lRigidGroup in rigidGroupList)
            {
                GetChildrenRecursively(lRigidGroup, inSet);
            }
            if (jointList != null)
            foreach (var lJoint in jointList)
            {
                GetChildrenRecursively(lJoint, inSet);
            }

        }

        private static void GetChildrenRecursively(ISceneObject inSceneObject, HashSet<ISceneObject> inSet)
        {
            if (inSceneObject == null)
                return;

            // Recursion follows ChildrenCount and GetChild only; each visit adds the object and
            // then walks all its children.
            inSet.Add(inSceneObject);
            for (int i = 0; i < inSceneObject.ChildrenCount; i++)
            {
                GetChildrenRecursively(inSceneObject.GetChild(i), inSet);
            }
        }

        /// <summary>
        /// Determines if the current instance is similar to the specified instance.
        /// </summary>
        /// <param name="inOther">The other instance.</param>
        /// <returns><c>true</c> if the current instance is similar to the specified instance, <c>false</c> otherwise.</returns>
        public override bool IsSimilar(object inOther)
        {
            var lOther = inOther as Kinematic;
            if (lOther == null)
                return false;

            if (!AreSimilar(rigidGroupList, lOther.rigidGroupList))
                return false;

            if (!AreSimilar(jointList, lOther.jointList))
                return false;

            // The display size is not part of the similarity test.
            if (allowManualManipulation != lOther.allowManualManipulation)
                return false;

            return base.IsSimilar(lOther);
        }

        #endregion

        #region IEquatable Methods

        /// <summary>
        /// Determines whether the specified <see cref="Kinematic"/> is equal to this definition.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns></returns>
        public bool Equals(Kinematic other)
        {
            if (other == null)
                return false;

            // SetEquals uses this set's reference comparer, so the sets match only when they hold
            // the same instances.
            if ((rigidGroupList == null || other.rigidGroupList == null) ? rigidGroupList != other.rigidGroupList : !rigidGroupList.SetEquals(other.rigidGroupList))
                return false;

            if ((jointList == null || other.jointList == null) ? jointList != other.jointList : !jointList.SetEquals(other.jointList))
                return false;

            if (allowManualManipulation != other.allowManualManipulation)
                return false;

            return base.Equals(other);
        }

        #endregion

        /// <summary>
        /// Sets the value of the current object from the value of the other object.
        /// </summary>
        /// <param name="inOther">The other object.</param>
        /// <returns><c>true</c> if the other object has the same type as the current object.</returns>
        public override bool Equalise(object inOther)
        {
            var lOther = inOther as Kinematic;
            if (lOther == null)
                return false;

            bool lReturn = false;

            // Only the manual manipulation flag is copied, through the undo-aware property;
            // groups, joints and display size are left as they are.
            if (allowManualManipulation != lOther.allowManualManipulation)
            {
                AllowManualManipulation = lOther.allowManualManipulation;
                lReturn = true;
            }

            // The non-short-circuit | makes base.Equalise run even when the flag already changed.
            return lReturn | base.Equalise(inOther);
        }

        #region IKnownObject Methods

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        { return ApplicationContext.Current.KnownObjectFactory.GetAll(); }

        /// <summary>
        /// Gets the type identifier.
        /// </summary>
        /// <returns>The type identifier.</returns>
        public override Guid GetTypeIdentifier()
        { return TypeIdentifier; }

        /// <summary>
        /// Gets the instantiate known object delegate.
        /// </summary>
        /// <returns>The delegate.</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        { return () => new Kinematic(); }

        /// <summary>
        /// Gets the instantiate with reader known object delegate.
        /// </summary>
        /// <returns>The delegate.</returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        { return reader => new Kinematic(reader); }

        /// <summary>
        /// Gets all known types.
        /// </summary>
        /// <returns>All types.</returns>
        public override Type[] GetKnownTypes()
        { return new Type[] { typeof(Kinematic) }; }

        #endregion

        #region ICopiable Methods

        /// <summary>
        /// Replaces the content of the current object by the content of the specified one.
        /// </summary>
        /// <param name="inOther">The specified object.</param>
        /// <param name="inInfos">The informations about the replace process.</param>
        /// <returns>[True] if the object is replaced, [false] if the copy failed.</returns>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            Kinematic lOther = inOther as Kinematic;
            if (lOther == null)
            {
                return false;
            }

            // Replace base object
            return base.Replace(lOther, inInfos);
        }

        /// <summary>
        /// Replaces the reference held by the current object.
        /// </summary>
        /// <param name="inOld">The old value.</param>
        /// <param name="inNew">The new value.</param>
        /// <param name="inInfos">The informations about the replace process.</param>
        /// <returns>[True] if the object is replaced, [false] if the copy failed.</returns>
        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // The non-short-circuit | makes both lists and the base get replaced; the result is
            // true if any of them changed.
            bool lReturn = inInfos.Replace(this, rigidGroupList, inOld, inNew, (v, b) => SetRigidGroupList(v, b));
            lReturn |= inInfos.Replace(this, jointList, inOld, inNew, (v, b) => SetJointList(v, b));

            return lReturn | base.ReplaceReference(inOld, inNew, inInfos);
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public override object Clone()
        {
            return new Kinematic(this);
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <param name="inInfos">The copying informations container.</param>
        /// <returns>A new object that is a copy of this instance.</returns>
        public override object Copy(CopyingInfos inInfos)
        {
            return new Kinematic(this, inInfos);
        }

        #endregion

        #region IPersistable Methods

        /// <summary>
        /// Override this method to add values, leave the call to the base method first.
        /// </summary>
        /// <param name="inWriter">The writer.</param>
        protected override long WriteRaw(IWriter inWriter)
        {
            // Whatever goes into WriteRaw must be read back in the same order by ReadRaw and by
            // the reader constructor.
            long lReturn = base.WriteRaw(inWriter);
            lReturn += displaySize.Write(inWriter);
            lReturn += inWriter.WriteByReferences(nameof(RigidGroupList), rigidGroupList);
            lReturn += inWriter.WriteByReferences(nameof(JointList), jointList);
            lReturn += inWriter.WriteBool(nameof(AllowManualManipulation), allowManualManipulation);
            return lReturn;
        }

        /// <summary>
        /// Override this method to read, leave the call to the base method first.
        /// </summary>
        /// <param name="inReader">The data to read value from.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            displaySize.Read(inReader);
            inReader.ReadByReferences(nameof(RigidGroupList), this, l => { rigidGroupList = new HashSet<RigidGroupDefinition>(l, new SceneObjectReferenceEqualityComparer<RigidGroupDefinition>()); }, (i, r) => rigidGroupList.Add(r), RigidGroupListPM, new SceneObjectReferenceEqualityComparer<RigidGroupDefinition>());
            inReader.ReadByReferences(nameof(JointList), this, l => { jointList = new HashSet<JointDefinition>(l, new SceneObjectReferenceEqualityComparer<JointDefinition>()); }, (i, r) => jointList.Add(r), JointListPM, new SceneObjectReferenceEqualityComparer<JointDefinition>());

            // Kinematic Manual Handling did not exist before this version
            if (inReader.FileVersion.IsBefore(1, 0, 60))
            {
                allowManualManipulation = true;
            }
            else
            {
                allowManualManipulation = inReader.ReadBool(nameof(AllowManualManipulation));
            }
        }

        #endregion

        #region IEditable Child Methods

        /// <summary>
        /// A return value containing value which describe the object readable by the user.
        /// </summary>
        public static new string LocalizedClassName
        {
            get { return Resources.Kinematic_Kinematic; }
        }

        /// <summary>
        /// Gets the localized name.
        /// </summary>
        /// <returns>The localized name.</returns>
        protected override string GetLocalizedName()
        {
            return LocalizedClassName;
        }

        /// <summary>
        /// Gets the name of the image resource.
        /// </summary>
        /// <returns>The resource name.</returns>
        protected override string GetImageResourceName()
        {
            return @"GalriVo.Geometry.Images.kinematics";
        }

        /// <summary>
        /// Gets the resource assembly.
        /// </summary>
        /// <returns>The resource assembly.</returns>
        protected override Assembly GetResourceAssembly()
        {
            return typeof(Kinematic).GetTypeInfo().Assembly;
        }

        #endregion
    }
}
