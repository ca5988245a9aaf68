/*
 * Stores one joint angle, in radians, as a configuration state for a revolute joint. The Angle
 * property setter goes through SetAngle, which records an undoable change and raises a
 * kinematic-modified notification; SetAngleRaw and the constructors write the field with neither.
 * SetTo converts the stored angle to degrees and sends it to the joint handle generated from the
 * scene object. Equals, IsSimilar and Equalise treat angles within Tolerances.AngleRadian as equal
 * and then defer to the base class. Persistence writes the base fields first and the angle after
 * them, under the key "Angle", and both read paths read them back in that order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Maths;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Kinematics.Joints;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Configurations.States
{
    /// <summary>
    /// AngleRevoluteJointState class
    /// </summary>
    [DebuggerDisplay("AngleRevoluteJointState SceneObject={SceneObject.UserName} Angle={Angle}")]
    [DataContract]
    [KnownType("GetKnownType")]
    public class AngleRevoluteJointState : RevoluteJointState, IEquatable<AngleRevoluteJointState>
    {
        #region Private fields

        /// <summary>
        /// Fixed identifier that GetTypeIdentifier returns for every instance of this type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("F5F04921-1996-40DD-8004-ACE42C38CA42");

        /// <summary>
        /// Kept in radians: SetTo converts it with RadiansToDegrees, and all comparisons use the
        /// radian tolerance.
        /// </summary>
        private double angle;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets and sets the Angle
        /// </summary>
        [DataMember]
        public double Angle
        {
            get { return angle; }
            // Assigning the property always takes the undo/redo path; call SetAngleRaw to change
            // the value without an undo entry or a notification.
            set { SetAngle(value, true); }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Sets the angle.
        /// </summary>
        /// <param name="inValue">The angle.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c> manage undo redo.</param>
        public void SetAngle(double inValue, bool inManageUndoRedo)
        {
            // SetValue gets the old and new angle, the property name, the undo flag and a
            // callback; the callback writes the field and then raises PropertyChanged tagged
            // KinematicModified.
            this.SetValue(angle, inValue, v => { angle = v; this.OnPropertyChanged(nameof(Angle), PropertyModifications.KinematicModified); }, nameof(Angle), inManageUndoRedo);
        }

        /// <summary>
        /// Sets the angle raw.
        /// </summary>
        /// <param name="inValue">The value.</param>
        public void SetAngleRaw(double inValue)
        {
            // Writes the field only, so no undo record is made and no property-changed event
            // reaches observers.
            angle = inValue;
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="AngleRevoluteJointState"/> class.
        /// </summary>
        public AngleRevoluteJointState()
        {
            // Used by the instantiate delegate, so a freshly created state starts at angle 0.
            this.angle = 0;
        }

        /// <summary>
        /// AngleRevoluteJointState
        /// </summary>
        public AngleRevoluteJointState(RevoluteJointDefinition inRevoluteJointDefinition, double inAngle)
            : base(inRevoluteJointDefinition)
        {
            // The angle is stored directly, with no notification or undo entry.
            this.angle = inAngle;
        }

        /// <summary>
        /// The base reads its own fields first and the angle is read after them, matching the order
        /// WriteRaw writes them.
        /// </summary>
        protected AngleRevoluteJointState(IReader inReader)
            : base(inReader)
        {
            this.angle = inReader.ReadDouble(nameof(Angle));
        }

        /// <summary>
        /// Builds an instance of <see cref="AngleRevoluteJointState"/> by copy.
        /// </summary>
        /// <param name="inAngleRevoluteJointState">inAngleRevoluteJointState</param>
        public AngleRevoluteJointState(AngleRevoluteJointState inAngleRevoluteJointState)
            : this(inAngleRevoluteJointState, null)
        { }

        /// <summary>
        /// Builds an instance of <see cref="AngleRevoluteJointState"/> by copy with copying infos.
        /// </summary>
        /// <param name="inAngleRevoluteJointState">inAngleRevoluteJointState</param>
        /// <param name="inInfos">The infos.</param>
        public AngleRevoluteJointState(AngleRevoluteJointState inAngleRevoluteJointState, CopyingInfos inInfos)
            : base(inAngleRevoluteJointState, inInfos)
        {
            // Reads the source's field directly, so the copy gets the exact stored value, not a
            // tolerance-adjusted one.
            this.angle = inAngleRevoluteJointState.angle;
        }

        #region IEquatable<AngleRevoluteJointState> Membres

        public override bool Equals(object obj)
        {
            // A non-AngleRevoluteJointState argument becomes null here, and the typed Equals
            // returns false for null.
            return Equals(obj as AngleRevoluteJointState);
        }

        public override int GetHashCode()
        {
            // Identity-based hash that ignores the angle, so it does not change when the angle is
            // edited.
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Converts to keyframe
        /// </summary>
        /// <param name="inTime"></param>
        /// <returns></returns>
        public override GalriVo.Geometry.Animations.KeyFrames.KeyFrame ToKeyFrame(float inTime)
        {
            // The keyframe carries the raw radian value at the given time.
            return new GalriVo.Geometry.Animations.KeyFrames.DoubleKeyFrame(inTime, angle);
        }

        /// <summary>
        /// Sets the specified scene.
        /// </summary>
        /// <param name="inSceneDocument">The scene document.</param>
        /// <param name="inScene">The scene.</param>
        /// <param name="inConfiguration">The configuration containing this state.</param>
        /// <param name="inManageUndoRedo">If set to <c>true</c> manage undo / redo</param>
        public override bool SetTo(ISceneDocument inSceneDocument, IScene inScene, Configuration inConfiguration, bool inManageUndoRedo)
        {
            // The ?. yields null when the scene object has no Handle, and that case is handled the
            // same way as having no generated joint handle.
            IRevoluteJointHandle revoluteJointHandle = SceneObject.Handle?.GetGeneratedObject<IRevoluteJointHandle>();
            // Without a joint handle nothing is applied and false is returned; the document,
            // scene, configuration and undo arguments are not used by this method.
            if (revoluteJointHandle == null)
                return false;

            revoluteJointHandle.PrepareClipToPlay();
            // The handle takes degrees as a float: a stored angle of about 1.5708 rad becomes 90f.
            revoluteJointHandle.SetTargetAngle((float)GalriVo.Base.Maths.Angle.RadiansToDegrees(angle));
            return true;
        }

        /// <summary>
        /// Determines whether the specified <see cref="AngleRevoluteJointState" /> is equal to this instance.
        /// </summary>
        public override bool IsSimilar(object inOther)
        {
            AngleRevoluteJointState other = inOther as AngleRevoluteJointState;
            if (other == null)
                return false;

            // Two angles within Tolerances.AngleRadian of each other count as equal, so tiny
            // floating-point drift does not make states dissimilar.
            if (!angle.EqualsWithTol(other.angle, Tolerances.AngleRadian))
                return false;

            return base.IsSimilar(other);
        }

        /// <summary>
        /// Determines whether the specified <see cref="AngleRevoluteJointState" /> is equal to this instance.
        /// </summary>
        public bool Equals(AngleRevoluteJointState other)
        {
            if (other == null)
                return false;

            // Uses the same tolerance as IsSimilar, so Equals here is tolerance-based, not exact.
            if (!angle.EqualsWithTol(other.angle, Tolerances.AngleRadian))
                return false;

            return base.Equals(other);
        }

        /// <summary>
        /// Equalises the specified other.
        /// </summary>
        /// <param name="inOther">The other.</param>
        public override bool Equalise(object inOther)
        {
            // Default management
            AngleRevoluteJointState other = inOther as AngleRevoluteJointState;
            if (other == null)
                return false;

            bool equalised = false;
            if (!angle.EqualsWithTol(other.angle, Tolerances.AngleRadian))
            {
                // Goes through the property so that the change is undoable and raises a
                // notification.
                Angle = other.angle;
                equalised = true;
            }

            // A non-short-circuit | makes base.Equalise run even when the angle already changed;
            // the result is true if either step changed something.
            return equalised | base.Equalise(inOther);
        }
        #endregion

        #region KnownObject Union method

        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            // Referenced by name from the KnownType attribute; it returns every type registered
            // with the current known-object factory so serialization accepts all of them.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion

        #region IKnownObject Membres

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Creates a default state with angle 0.
            return () => { return new AngleRevoluteJointState(); };
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Builds an instance through the protected reader constructor.
            return (reader) => { return new AngleRevoluteJointState(reader); };
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(AngleRevoluteJointState) };
        }

        public override object Clone()
        {
            // Same as Copy with null copying infos.
            return new AngleRevoluteJointState(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            // Passes the copying infos to the base copy constructor; the angle is copied as is.
            return new AngleRevoluteJointState(this, inInfos);
        }

        #endregion

        #region IO methods

        protected override long WriteRaw(IWriter inWriter)
        {
            long sizeToReturn = base.WriteRaw(inWriter);
            // The returned size is the base size plus whatever the writer reports for the angle.
            sizeToReturn += inWriter.WriteDouble(nameof(Angle), angle);
            return sizeToReturn;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // Must stay in the same order as WriteRaw: base fields first, then the angle.
            angle = inReader.ReadDouble(nameof(Angle));
        }
        #endregion
    }


}
