/*
 * Abstract base for kinematic joint definitions stored as scene objects, adding an active flag and
 * a display position. Each property has a plain setter that records undo and a Set method that
 * lets the caller choose; both store the field and raise a property change through base helpers.
 * Equals and IsSimilar compare both fields, and the copy constructor copies them. WriteRaw writes
 * them after the base data, and ReadRaw and the reader constructor read them back in that order.
 * Subclasses report joint state through TryGetJointState.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Geometry.Configurations.States;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Kinematics.Joints
{
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public abstract class JointDefinition : SceneObject, IEquatable<JointDefinition>
    {
        private bool isActive;
        private Point displayPosition;

        /// <summary>
        /// Stored under the data contract name Inv. DisplayPosition is left out of the data
        /// contract and kept only in the raw write and read.
        /// </summary>
        [BooleanParameterType(Name = nameof(Properties.Resources.JointDefinition_IsActive), ResourceType = typeof(Properties.Resources))]
        [DataMember(Name = "Inv")]
        public bool IsActive
        {
            get { return this.isActive; }
            set
            {
                this.SetIsActive(value, true);
            }
        }
        public void SetIsActive(bool inValue, bool inManageUndoRedo)
        {
            // SetValue gets the old value, the new value and the undo flag, along with the
            // callback that assigns the field and raises the notification.
            this.SetValue(this.isActive, inValue, v => { this.isActive = v; this.OnPropertyChanged(nameof(this.IsActive)); }, nameof(this.IsActive), inManageUndoRedo);
        }

        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public Point DisplayPosition
        {
            get { return this.displayPosition; }
            set
            {
                this.SetDisplayPosition(value, true);
            }
        }
        public void SetDisplayPosition(Point inValue, bool inManageUndoRedo)
        {
            this.SetPoint(this.displayPosition, inValue, v => { this.displayPosition = v; this.OnPropertyChanged(nameof(this.DisplayPosition)); }, nameof(this.DisplayPosition), inManageUndoRedo);
        }

        protected JointDefinition()
        {
            this.isActive = false;
            this.displayPosition = Point.P0;
        }
        protected JointDefinition(JointDefinition inJointDefinition)
            : this(inJointDefinition, null)
        {
        }
        protected JointDefinition(IReader inReader)
            : base(inReader)
        {
            // Reads in the order WriteRaw writes after the base data, the flag and then the point.
            // Changing one order without the other misreads these values.
            this.isActive = inReader.ReadBool(nameof(this.IsActive));
            this.displayPosition.Read(inReader);
        }
        protected JointDefinition(JointDefinition inJointDefinition, CopyingInfos inInfos)
            : base(inJointDefinition, inInfos)
        {
            this.isActive = inJointDefinition.isActive;
            this.displayPosition = inJointDefinition.displayPosition;
        }
        protected JointDefinition(IDocument inDocument, IJointDefinitionMacroAction inMacroAction)
            : base(inDocument, inMacroAction)
        {
            // Assigned straight to the field, so no property change is raised for IsActive.
            this.isActive = inMacroAction.IsActive;
            // Sets the position without undo management, so building from a macro action records
            // no undo step for the position or for IsActive.
            this.SetDisplayPosition(inMacroAction.DisplayPosition, false);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as JointDefinition);
        }
        public override int GetHashCode()
        {
            // Identity hash, so it stays the same while IsActive or DisplayPosition are edited.
            return RuntimeHelpers.GetHashCode(this);
        }

        public virtual bool TryGetJointState(IScene inScene, out IJointState outState)
        {
            // Default for joints without state: a null state and false. Subclasses override it to
            // supply one.
            outState = null;
            return false;
        }

        public override bool IsSimilar(object inOther)
        {
            JointDefinition other = inOther as JointDefinition;
            if (other is null) { return false; }
            if (this.isActive != other.isActive) { return false; }
            if (!this.displayPosition.CoincidesWith(other.displayPosition)) { return false; }
            return base.IsSimilar(other);
        }
        public bool Equals(JointDefinition other)
        {
            if (other is null) { return false; }
            if (this.isActive != other.isActive) { return false; }
            if (!this.displayPosition.CoincidesWith(other.displayPosition)) { return false; }
            return base.Equals(other);
        }

        public override bool Equalise(object inOther)
        {
            JointDefinition other = inOther as JointDefinition;
            if (other is null) { return false; }

            bool ret = false;
            // Only the active flag is copied, through the property, so the change is recorded for
            // undo and notified. The display position is left as it is. The result is true if this
            // level or the base changed anything.
            if (this.isActive != other.isActive) { this.IsActive = other.isActive; ret = true; }
            return ret | base.Equalise(inOther);
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        public override Type[] GetKnownTypes()
        {
            return new Type[]
            {
                typeof(JointDefinition),
            };
        }

        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            JointDefinition other = inOther as JointDefinition;
            if (other is null) { return false; }
            return base.Replace(other, inInfos);
        }
        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            return base.ReplaceReference(inOld, inNew, inInfos);
        }

        protected override long WriteRaw(IWriter inWriter)
        {
            long ret = base.WriteRaw(inWriter);
            // Each write returns a size that is added to the total. This order must match ReadRaw
            // and the reader constructor.
            ret += inWriter.WriteBool(nameof(this.IsActive), this.isActive);
            ret += this.displayPosition.Write(inWriter);
            return ret;
        }
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            this.isActive = inReader.ReadBool(nameof(this.IsActive));
            this.displayPosition.Read(inReader);
        }
    }
}
