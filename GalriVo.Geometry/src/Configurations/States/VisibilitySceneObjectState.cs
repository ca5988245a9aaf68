using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Animations.KeyFrames;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Configurations.States
{
    /// <summary>
    /// Serialization resolves known types through the application's known-object factory, so every
    /// registered known object can stand in for this state in a data contract.
    /// </summary>
    [KnownType("GetKnownType")]
    [DataContract]
    [DebuggerDisplay("VisibilitySceneObjectState SceneObject={SceneObject.UserName} IsVisible={IsVisible} Recursively={Recursively}")]
    public class VisibilitySceneObjectState : SceneObjectState<ISceneObject>, IEquatable<VisibilitySceneObjectState>
    {
        /// <summary>
        /// Fixed identifier for this type in the known-object registry; changing it would stop
        /// earlier saved data from mapping back to this class.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("8B411404-7D7A-484B-B6DF-10A0D3F1C020");

        #region Public Properties

        private bool isVisible;

        [DataMember]
        public bool IsVisible
        {
            get { return isVisible; }
            set { SetIsVisible(value, true); }
        }

        /// <summary>
        /// Goes through SetValue so the change can be recorded for undo/redo and raises the
        /// property change only through that path.
        /// </summary>
        public void SetIsVisible(bool inValue, bool inManageUndoRedo)
        {
            SetValue(isVisible,
                     inValue,
                     v =>
                     {
                         isVisible = v;
                         OnPropertyChanged("IsVisible", PropertyModifications.Values);
                     },
                     "IsVisible",
                     inManageUndoRedo);
        }

        /// <summary>
        /// Assigns the field directly, with no undo/redo record and no change notification.
        /// </summary>
        public void SetIsVisibleRaw(bool inValue)
        {
            isVisible = inValue;
        }

        private bool recursively;

        [DataMember]
        public bool Recursively
        {
            get { return recursively; }
            set { SetRecursively(value, true); }
        }

        public void SetRecursively(bool inValue, bool inManageUndoRedo)
        {
            SetValue(recursively,
                     inValue,
                     v =>
                     {
                         recursively = v;
                         OnPropertyChanged("Recursively", PropertyModifications.Values);
                     },
                     "Recursively",
                     inManageUndoRedo);
        }

        public void SetRecursivelyRaw(bool inValue)
        {
            recursively = inValue;
        }

        #endregion

        #region Constructors

        public VisibilitySceneObjectState()
            : base()
        {
            isVisible = false;
            recursively = false;
        }

        /// <summary>
        /// Captures the object's current visibility, so the state records what the scene shows at
        /// creation time.
        /// </summary>
        public VisibilitySceneObjectState(ISceneObject inSceneObject)
            : base(inSceneObject)
        {
            isVisible = inSceneObject.IsVisible;
            recursively = false;
        }

        public VisibilitySceneObjectState(ISceneObject inSceneObject, bool inIsVisible)
            : base(inSceneObject)
        {
            isVisible = inIsVisible;
            recursively = false;
        }

        public VisibilitySceneObjectState(ISceneObject inSceneObject, bool inIsVisible, bool inRecursively)
            : base(inSceneObject)
        {
            isVisible = inIsVisible;
            recursively = inRecursively;
        }

        /// <summary>
        /// Serialization Constructor with an <see cref="GalriVo.Base.RW.Serializers.IReader"/>.
        /// </summary>
        /// <param name="inReader">The reader.</param>
        protected VisibilitySceneObjectState(IReader inReader)
            : base(inReader)
        {
            // Fields are read in the same order WriteRaw writes them: base data first, then
            // IsVisible, then Recursively.
            isVisible = inReader.ReadBool("IsVisible");
            recursively = inReader.ReadBool("Recursively");
        }

        /// <summary>
        /// Copy Constructor of a <see cref="VisibilitySceneObjectState"/>.
        /// </summary>
        /// <param name="inVisibilitySceneObjectState">The Visibility Scene Object State to copy.</param>
        public VisibilitySceneObjectState(VisibilitySceneObjectState inVisibilitySceneObjectState)
            : this(inVisibilitySceneObjectState, null)
        {
        }

        /// <summary>
        /// Copy Constructor of a <see cref="VisibilitySceneObjectState"/>.
        /// </summary>
        /// <param name="inVisibilitySceneObjectState">The Visibility Scene Object State to copy.</param>
        /// <param name="inInfos">The Copying Infos.</param>
        public VisibilitySceneObjectState(VisibilitySceneObjectState inVisibilitySceneObjectState, CopyingInfos inInfos)
            : base(inVisibilitySceneObjectState, inInfos)
        {
            // The scene object itself is copied or shared by the base constructor according to the
            // copying infos.
            isVisible = inVisibilitySceneObjectState.isVisible;
            recursively = inVisibilitySceneObjectState.recursively;
        }

        #endregion

        #region Methods

        #region Object overrides

        public override bool Equals(object obj)
        {
            return Equals(obj as VisibilitySceneObjectState);
        }

        /// <summary>
        /// Hash is per instance while Equals compares values, so two equal states can hash
        /// differently; hashed collections will treat them as distinct keys.
        /// </summary>
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion

        #region State overrides

        /// <summary>
        /// Create a key frame of the state at the specified time.
        /// </summary>
        /// <param name="inTime">The time of the key frame.</param>
        /// <returns>The key frame.</returns>
        public override KeyFrame ToKeyFrame(float inTime)
        {
            // Only visibility becomes a key frame; the Recursively flag is not carried into the
            // animation.
            return new BoolKeyFrame(inTime, isVisible);
        }

        /// <summary>
        /// Set the state to the document.
        /// </summary>
        /// <param name="inSceneDocument">The Scene Document.</param>
        /// <param name="inScene">The Scene.</param>
        /// <param name="inConfiguration">The Configuration.</param>
        /// <param name="inManageUndoRedo"><code>true</code> to manage undo/redo, <code>false</code> otherwise.</param>
        /// <returns><code>true</code> if the state has been set successfully, <code>false</code> otherwise.</returns>
        public override bool SetTo(ISceneDocument inSceneDocument, IScene inScene, Configuration inConfiguration,
                                   bool inManageUndoRedo)
        {
            // When recursive, the whole subtree takes the same visibility; otherwise only this
            // object changes. This always reports success and expects SceneObject to be set.
            if (recursively)
                SetRecursively(SceneObject, isVisible, inManageUndoRedo);
            else
                SceneObject.SetIsVisible(isVisible, inManageUndoRedo);
            return true;
        }

        #endregion

        /// <summary>
        /// Depth-first walk: the parent is set before its children, each through the undo-aware
        /// setter, so one undo step can exist per visited object.
        /// </summary>
        private static void SetRecursively(ISceneObject inSceneObject, bool inState, bool inManageUndoRedo)
        {
            inSceneObject.SetIsVisible(inState, inManageUndoRedo);

            // Reads the count once; children added or removed during the walk are not reflected in
            // the loop bound.
            int childrenCount = inSceneObject.ChildrenCount;
            if (childrenCount == 0)
                return;
            for (int i = 0; i < childrenCount; i++)
                SetRecursively(inSceneObject.GetChild(i), inState, inManageUndoRedo);
        }

        #region Editable overrides

        /// <summary>
        /// Determines whether the specified editable is similar to this instance.
        /// </summary>
        /// <param name="inOther">The other editable.</param>
        /// <returns><code>true</code> if the specified editable similar to this instance, <code>false</code> otherwise.</returns>
        public override bool IsSimilar(object inOther)
        {
            var other = inOther as VisibilitySceneObjectState;
            if (other == null)
                return false;
            if (isVisible != other.isVisible)
                return false;
            if (recursively != other.recursively)
                return false;
            return base.IsSimilar(other);
        }

        #endregion

        #region IEquatable<T> Members

        /// <summary>
        /// Determines whether the specified <see cref="GalriVo.Geometry.Configurations.States.VisibilitySceneObjectState"/> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="GalriVo.Geometry.Configurations.States.VisibilitySceneObjectState"/> to compare with this instance.</param>
        /// <returns><code>true</code> if the specified <see cref="GalriVo.Geometry.Configurations.States.VisibilitySceneObjectState"/> is equal to this instance; otherwise, <code>false</code>.</returns>
        public bool Equals(VisibilitySceneObjectState other)
        {
            if (other == null)
                return false;
            if (isVisible != other.isVisible)
                return false;
            if (recursively != other.recursively)
                return false;
            // Equality needs both flags to match and then the base checks, where the scene object
            // is compared by reference.
            return base.Equals(other);
        }

        #endregion

        /// <summary>
        /// Copy the specified values from another instance.
        /// </summary>
        /// <param name="inOther">The other instance.</param>
        /// <returns><code>true</code> if a modification has been made, <code>false</code> otherwise.</returns>
        public override bool Equalise(object inOther)
        {
            var other = inOther as VisibilitySceneObjectState;
            if (other == null)
                return false;

            bool modif = false;
            if (isVisible != other.isVisible)
            {
                // Uses the public setters so each changed value is recorded for undo/redo and
                // raises its notification.
                IsVisible = other.isVisible;
                modif = true;
            }
            if (recursively != other.recursively)
            {
                Recursively = other.recursively;
                modif = true;
            }

            // Non-short-circuit OR ensures base.Equalise always runs, even when a local field
            // already changed.
            return modif | base.Equalise(inOther);
        }

        /// <summary>
        /// Get the known types of this KnownObject.
        /// </summary>
        /// <returns>The known types.</returns>
        [PreserveAttribute]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Gets the Type identifier.
        /// </summary>
        /// <returns>The Type Identifier.</returns>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Gets the instanciate known Object delegate.
        /// </summary>
        /// <returns>The instanciate known Object delegate.</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new VisibilitySceneObjectState();
        }

        /// <summary>
        /// Gets the instanciate with Reader known Object delegate.
        /// </summary>
        /// <returns>The instanciate with Reader known Object delegate.</returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => new VisibilitySceneObjectState(reader);
        }

        /// <summary>
        /// Gets the known Types of this instance.
        /// </summary>
        /// <returns>The known Types.</returns>
        public override Type[] GetKnownTypes()
        {
            return (new Type[] { typeof(VisibilitySceneObjectState) });
        }

        #region ICloneable Members

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        public override object Clone()
        {
            return new VisibilitySceneObjectState(this);
        }

        #endregion

        #region ICopyable Members

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        public override object Copy(CopyingInfos inInfos)
        {
            return new VisibilitySceneObjectState(this, inInfos);
        }

        #endregion

        #region IWritable Members

        /// <summary>
        /// Returns the total size reported by the writer: the base part plus both booleans. ReadRaw
        /// and the reader constructor depend on this order.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long returns = base.WriteRaw(inWriter);
            returns = returns + inWriter.WriteBool("IsVisible", isVisible);
            returns = returns + inWriter.WriteBool("Recursively", recursively);
            return returns;
        }

        #endregion

        #region IReadable Members

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            isVisible = inReader.ReadBool("IsVisible");
            recursively = inReader.ReadBool("Recursively");
        }

        #endregion

        #endregion
    }
}
