using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Geometry.Animations.KeyFrames;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Configurations.States
{
    /// <summary>
    /// Abstract root of configuration states: each one can produce a key frame and apply itself to
    /// a scene.
    /// </summary>
    [KnownType("GetKnownType")]
    [DataContract]
    public abstract class State : Referenceable, IEquatable<State>, IState
    {
        #region Methods

        /// <summary>
        /// Create a key frame of the state at the specified time.
        /// </summary>
        /// <param name="inTime">The time of the key frame.</param>
        /// <returns>The key frame.</returns>
        public abstract KeyFrame ToKeyFrame(float inTime);

        /// <summary>
        /// Set the state to the document.
        /// </summary>
        /// <param name="inSceneDocument">The Scene Document.</param>
        /// <param name="inScene">The Scene.</param>
        /// <param name="inConfiguration">The Configuration.</param>
        /// <param name="inManageUndoRedo"><code>true</code> to manage undo/redo, <code>false</code> otherwise.</param>
        /// <returns><code>true</code> if the state has been set successfully, <code>false</code> otherwise.</returns>
        public abstract bool SetTo(ISceneDocument inSceneDocument, IScene inScene, Configuration inConfiguration,
                                   bool inManageUndoRedo);

        #region Constructors

        public State()
        {
        }

        public State(IReader inReader)
            : base(inReader) 
        {
        }

        /// <summary>
        /// Copy Constructor of <see cref="State"/>
        /// </summary>
        /// <param name="inState">The state to copy.</param>
        public State(State inState)
            : this(inState, null)
        {
        }

        /// <summary>
        /// Copy Constructor of <see cref="State"/>
        /// </summary>
        /// <param name="inState">The state to copy.</param>
        /// <param name="inInfos">The Copying Infos.</param>
        public State(State inState, CopyingInfos inInfos)
            : base(inState, inInfos)
        {
        }

        #endregion

        #region Object overrides

        public override bool Equals(object obj)
        {
            return Equals(obj as State);
        }

        public override int GetHashCode()
        {
            // Identity hash, which matches the identity-based hashing in the derived classes.
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion

        #region ISimilar Members

        /// <summary>
        /// Determines whether the specified editable is similar to this instance.
        /// </summary>
        /// <param name="inOther">The other editable.</param>
        /// <returns><code>true</code> if the specified editable similar to this instance, <code>false</code> otherwise.</returns>
        public override bool IsSimilar(object inOther)
        {
            var other = inOther as State;
            if (other == null)
                return false;
            return base.IsSimilar(other);
        }

        #endregion

        #region IEquatable<T> Members

        /// <summary>
        /// Determines whether the specified <see cref="GalriVo.Geometry.Configurations.States.State"/> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="GalriVo.Geometry.Configurations.States.State"/> to compare with this instance.</param>
        /// <returns><code>true</code> if the specified <see cref="GalriVo.Geometry.Configurations.States.State"/> is equal to this instance; otherwise, <code>false</code>.</returns>
        public bool Equals(State other)
        {
            if (other == null)
                return false;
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
            var other = inOther as State;
            if (other == null)
                return false;
            return base.Equalise(inOther);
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
        /// Replaces the specified object with this object.
        /// </summary>
        /// <param name="inOther">The object to replace.</param>
        /// <param name="inInfos">The Replacing Infos.</param>
        /// <returns><code>true</code> if the replacement has been successful, <code>false</code> otherwise.</returns>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            var other = inOther as State;
            if (other == null)
                return false;

            bool modif = false;
            // Only the referenceable base does the replacement; this level adds no fields of its
            // own.
            modif |= base.Replace(other, inInfos);
            return modif;
        }

        #endregion
    }
}
