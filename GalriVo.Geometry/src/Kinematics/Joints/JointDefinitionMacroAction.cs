using System;
using System.Collections.Generic;
using GalriVo.Base.Macros;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.RW.Readers;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Geometry.Macros;
using System.Runtime.Serialization;
using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Kinematics.Joints
{
    /// <summary>
    /// Common base for joint steps: adds the active flag and the display position and handles their
    /// saving, copying and comparison.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownType))]

    public abstract class JointDefinitionMacroAction<TSceneObject> : SceneObjectMacroAction<TSceneObject>, IJointDefinitionMacroAction
    where TSceneObject : JointDefinition
    {
        #region Private Members

        private bool isActive;

        /// <summary>
        /// Point is read and written as a struct, so copies of the step hold independent values.
        /// </summary>
        private Point displayPosition;
        #endregion

        #region Public Properties
        public bool IsActive
        {
            get => isActive;
            set => isActive = value;
        }
        public Point DisplayPosition
        {
            get => displayPosition;
            set => displayPosition = value;
        }
        #endregion

        #region Constructor
        protected JointDefinitionMacroAction()
            : base()
        { }

        protected JointDefinitionMacroAction(TSceneObject inSceneObject)
            : base(inSceneObject)
        {
            isActive = inSceneObject.IsActive;
            displayPosition = inSceneObject.DisplayPosition;
        }
        /// <summary>
        /// Reads after the base class and before any derived-class fields, matching the layer order
        /// in WriteRaw.
        /// </summary>
        protected JointDefinitionMacroAction(IReader inReader)
            : base(inReader)
        {
            isActive = inReader.ReadBool("IsActive");
            displayPosition = inReader.ReadReadableStruct<Point>("DisplayPosition");
        }

        #endregion

        #region Copy Constructor
        protected JointDefinitionMacroAction(JointDefinitionMacroAction<TSceneObject> inJointDefinitionMacroAction)
            : this(inJointDefinitionMacroAction, null)
        { }

        protected JointDefinitionMacroAction(JointDefinitionMacroAction<TSceneObject> inJointDefinitionMacroAction, CopyingInfos inInfos)
            : base(inJointDefinitionMacroAction, inInfos)
        {
            isActive = inJointDefinitionMacroAction.isActive;
            displayPosition = inJointDefinitionMacroAction.displayPosition;

        }
        #endregion

        #region Equals Methods
        /// <summary>
        /// This implementation of the equal method is part of the equatable design pattern.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>True if the specified object is equal to the current object; otherwise, false.  </returns>
        /// <remarks>Two instances are equal if all of their comparable properties are equal. Comparable properties are all declared properties exepct those explicitly flagged as not-comparable, and those of type Delegate of any combination thereof.  </remarks>
        public override bool Equals(object obj)
        {
            //Checks if not null and same type if not then performs casting
            return Equals(obj as JointDefinitionMacroAction<TSceneObject>);
        }
        /// <summary>
        /// Serves as the default hash function.
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // Identity hash, not derived from the compared fields.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Positions are compared with CoincidesWith, so they only need to coincide, not match bit
        /// for bit.
        /// </summary>
        public bool Equals(JointDefinitionMacroAction<TSceneObject> other)
        {
            if (other is null) return false;

            if (isActive != other.isActive) return false;
            if (!displayPosition.CoincidesWith(other.displayPosition)) return false;

            return true;
        }
        #endregion

        #region KnownType
        [Preserve]
        private static IEnumerable<Type> GetKnownType() => ApplicationContext.Current.KnownObjectFactory.GetAll();
        #endregion IKnownObject Methods

        #region Writing Methods
        protected override long WriteRaw(IWriter inWriter)
        {
            long numBytes = base.WriteRaw(inWriter);

            numBytes += inWriter.WriteBool("IsActive", isActive);
            // Passed by ref as the writer API requires; the field itself is the one written.
            numBytes += inWriter.WriteWritableStruct<Point>("DisplayPosition", ref displayPosition);

            return numBytes;
        }
        #endregion Writing Methods

        #region Reading Methods
        /// <summary>
        /// Must stay in step with WriteRaw: active flag, then display position.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            isActive = inReader.ReadBool("IsActive");
            displayPosition = inReader.ReadReadableStruct<Point>("DisplayPosition");
        }
        #endregion Reading Methods
    }
}
