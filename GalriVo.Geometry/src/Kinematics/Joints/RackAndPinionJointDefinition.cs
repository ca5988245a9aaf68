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
    /// This class defines a rack and pinion joint linking two joints by an angle and a distance.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class RackAndPinionJointDefinition : LinkJointDefinition, IEquatable<RackAndPinionJointDefinition>
    {
        #region Private Members (public access only by property)

        /// <summary>
        /// Private Member to backup <see cref="Angle"/>.
        /// </summary>
        private double angle;

        /// <summary>
        /// Private Member to backup <see cref="Distance"/>.
        /// </summary>
        private double distance;

        #endregion
        
        #region Properties

        /// <summary>
        /// Access to <see cref="angle"/>. This property is serialized.
        /// </summary>
        [AngleParameterType(Name = "RackAndPinionJointDefinition_Angle", ResourceType = typeof(Resources))]
        [DataMember]
        public double Angle
        {
            // Returns the stored value as is; no unit conversion happens on read.
            get
            {
                return angle;
            }
            set
            {
                // Setting through the property always records an undo step. Use SetAngle with
                // false for cascaded changes that must not create their own history entries.
                SetAngle(value, inManageUndoRedo: true);
            }
        }

        /// <summary>
        /// Method used to set the <see cref="angle"/>.
        /// </summary>
        /// <param name="inValue">The new value to set.</param>
        /// <param name="inManageUndoRedo">True if this modification should be appended to 
        /// the Undo Redo manager, false if not. Usefull to disable Undo Redo management on 
        /// cascaded modification.</param>
        public void SetAngle(double inValue, bool inManageUndoRedo)
        {
            // SetLength receives the old value, the new value and an apply callback, so undo and
            // redo can replay the change through the same callback.
            this.SetLength(
                angle,
                inValue,
                v =>
                {
                    // The field is written before the notification, so listeners reading Angle
                    // inside the change event see the new value.
                    angle = v;
                    // Content is the modification kind that NotifyReferenceableChanged in this
                    // class passes on to dependents.
                    OnPropertyChanged(nameof(Angle), PropertyModifications.Content);
                },
                nameof(Angle),
                inManageUndoRedo);
        }

        /// <summary>
        /// Method used to set <see cref="angle"/> without putting it into its belonging document.
        /// </summary>
        /// <param name="inValue">The new value to set.</param>
        public void SetAngleRaw(double inValue)
        {
            // Writes the field only. It records no undo step and raises no property change, so
            // dependents are not told. It is meant for reading and unit conversion, where history
            // and notifications must stay quiet.
            angle = inValue;
        }
        
        /// <summary>
        /// Access to <see cref="distance"/>. This property is serialized.
        /// </summary>
        [LengthParameterType(Name = "RackAndPinionJointDefinition_Distance", ResourceType = typeof(Resources))]
        [DataMember]
        public double Distance
        {
            // Returns the stored value as is; no unit conversion happens on read.
            get
            {
                return distance;
            }
            set
            {
                // Setting through the property always records an undo step. Use SetDistance with
                // false for cascaded changes.
                SetDistance(value, inManageUndoRedo: true);
            }
        }

        /// <summary>
        /// Method used to set the <see cref="distance"/>.
        /// </summary>
        /// <param name="inValue">The new value to set.</param>
        /// <param name="inManageUndoRedo">True if this modification should be appended to 
        /// the Undo Redo manager, false if not. Usefull to disable Undo Redo management on 
        /// cascaded modification.</param>
        public void SetDistance(double inValue, bool inManageUndoRedo)
        {
            // Same pattern as SetAngle: the old value, the new value and the apply callback let
            // undo and redo replay the change.
            this.SetLength(
                distance,
                inValue,
                v =>
                {
                    // The field is written before the notification so that handlers see the new
                    // value.
                    distance = v;
                    OnPropertyChanged(nameof(Distance), PropertyModifications.Content);
                },
                nameof(Distance),
                inManageUndoRedo);
        }

        /// <summary>
        /// Method used to set <see cref="distance"/> without putting it into its belonging document.
        /// </summary>
        /// <param name="inValue">The new value to set.</param>
        public void SetDistanceRaw(double inValue)
        {
            // Writes the field only. It records no undo step and raises no property change.
            distance = inValue;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor by default.
        /// </summary>
        public RackAndPinionJointDefinition()
            : base()
        {
            // A new joint starts with no rotation and no travel until the caller sets them.
            angle = 0.0;
            distance = 0.0;
        }

        /// <summary>
        /// Constructor by deserialization.
        /// </summary>
        /// <param name="inReader">The reader stream to use.</param>
        protected RackAndPinionJointDefinition(IReader inReader)
            : base(inReader)
        {
            // These reads must stay in the same order and under the same names as WriteRaw, after
            // the base class fields. Otherwise a stream written by WriteRaw will not read back.
            angle = inReader.ReadDouble(nameof(Angle));
            distance = inReader.ReadDouble(nameof(Distance));
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inRackAndPinionJointDefinition">The object used for initialization.</param>
        protected RackAndPinionJointDefinition(RackAndPinionJointDefinition inRackAndPinionJointDefinition)
            : this(inRackAndPinionJointDefinition, null)
        {

        }

        /// <summary>
        /// Copy constructor used for special copies.
        /// </summary>
        /// <param name="inRackAndPinionJointDefinition">The object used for initialization.</param>
        /// <param name="inInfos">The copying infos to use.</param>
        protected RackAndPinionJointDefinition(RackAndPinionJointDefinition inRackAndPinionJointDefinition, CopyingInfos inInfos)
            : base(inRackAndPinionJointDefinition, inInfos)
        {
            // Both values are plain doubles, so a copy shares no state with its source, whatever
            // the copying infos say.
            angle = inRackAndPinionJointDefinition.angle;
            distance = inRackAndPinionJointDefinition.distance;
        }

        /// <summary>
        /// Builds the joint when a recorded macro action is replayed. The base constructor resolves
        /// the linked joints in the document, and only then are the angle and distance copied from
        /// the action.
        /// </summary>
        protected RackAndPinionJointDefinition(GalriVo.Base.Documents.IDocument inDocument, IRackAndPinionJointDefinitionMacroAction inMacroAction)
            : base(inDocument, inMacroAction)
        {
            // The values are taken as recorded. No unit conversion is applied here.
            angle = inMacroAction.Angle;
            distance = inMacroAction.Distance;
        }

        #endregion

        #region IUnitDependent Methods

        /// <summary>
        /// Adapt the object to new <see cref="UnitsConfiguration"/>. All the values that are
        /// stored in user units are converted.
        /// </summary>
        /// <param name="inConfiguration">The new configuration to use.</param>
        /// <returns>True if something changed (thus <see cref="Dirty"/> must be called),
        /// False otherwise.</returns>
        public override bool ApplyUnits(UnitsConfiguration inConfiguration)
        {
            // The angle uses the angle factor and the distance uses the length factor; the two
            // must not be swapped. For example, with a length factor of 1000, a distance of 0.5
            // becomes 500, while the angle is scaled only by its own factor.
            double factor = inConfiguration.AngleFactorFromUnit();
            // false keeps the unit change out of undo history, but the property change is still
            // raised.
            SetAngle(angle * factor, false);
            factor = inConfiguration.LengthFactorFromUnit();
            SetDistance(distance * factor, false);

            // The base result is returned as is. The two conversions above do not add to the
            // "changed" flag.
            return base.ApplyUnits(inConfiguration);
        }

        /// <summary>
        /// Adapt the parameters only (in case of unit system modification) without
        /// supporting history or notification mecanisms.
        /// </summary>
        /// <param name="inConfiguration">The new configuration to use.</param>
        /// <returns>True if something changed, false otherwise.</returns>
        public override bool ApplyUnitsRaw(UnitsConfiguration inConfiguration)
        {
            // Same conversion as ApplyUnits, but it uses the raw setters, so no history entry and
            // no notification is produced.
            double factor = inConfiguration.AngleFactorFromUnit();
            SetAngleRaw(angle * factor);
            factor = inConfiguration.LengthFactorFromUnit();
            SetDistanceRaw(distance * factor);

            // The base result is returned as is. The two conversions above do not add to the
            // "changed" flag.
            return base.ApplyUnitsRaw(inConfiguration);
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
            // Any object that is not a RackAndPinionJointDefinition becomes null after the cast,
            // so the typed Equals returns false for it.
            return Equals(obj as RackAndPinionJointDefinition);
        }
        
        /// <summary>
        /// Method used to get the hash code for this instance.
        /// </summary>
        /// <returns>The hashcode for this instance.</returns>
        public override int GetHashCode()
        {
            // The hash is based on object identity, while Equals compares values within a
            // tolerance. Two equal instances can therefore have different hashes. Do not rely on
            // hashed collections to merge equal joints.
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
            // Adds nothing of its own. The linked joints are released by
            // LinkJointDefinition.Unreference.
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
            // Any content change in a referenced object is reported as a content change of this
            // joint, and the base class is not consulted. Other kinds of change fall through to
            // the base.
            if (inModifications.Contains(PropertyModifications.Content))
            {
                return PropertyModifications.Content;
            }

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
            // The cast gives null for a wrong type, so a different joint kind is never similar.
            RackAndPinionJointDefinition other = inOther as RackAndPinionJointDefinition;
            if (other == null)
            {
                return false;
            }

            // The angle tolerance is 0.001 degree expressed in radians (0.001 × π / 180 ≈
            // 1.745e-5). It only fits if the angle is stored in radians.
            if (!angle.EqualsWithTol(other.angle, GalriVo.Base.Maths.Tolerances.AngleRadian))
            {
                return false;
            }

            // The distance tolerance is 1e-7 in the stored length unit.
            if (!distance.EqualsWithTol(other.distance, 1e-07))
            {
                return false;
            }
            
            // The linked joints and IsReversed are compared by the base class with AreSimilar.
            return base.IsSimilar(other);
        }

        /// <summary>
        /// Method used to know if another geometry (must not be null) is 
        /// equal to this geometry i.e. describe an object with the same position and orientation.
        /// </summary>
        /// <param name="inOther">The other (maybe) equal geometry.</param>
        /// <returns>True if the other geometry is equal to this, false otherwise.</returns>
        public bool Equals(RackAndPinionJointDefinition other)
        {
            // A null argument returns false instead of throwing.
            if (other == null)
            {
                return false;
            }

            // Uses the same tolerances as IsSimilar. Keep the two methods in step so that equality
            // and similarity agree on the scalar values.
            if (!angle.EqualsWithTol(other.angle, GalriVo.Base.Maths.Tolerances.AngleRadian))
            {
                return false;
            }

            if (!distance.EqualsWithTol(other.distance, 1e-07))
            {
                return false;
            }

            // The base compares the linked joints with Object.Equals, and IsReversed exactly.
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
            // Only another RackAndPinionJointDefinition can be copied from. Any other type leaves
            // this object unchanged and returns false.
            RackAndPinionJointDefinition other = inOther as RackAndPinionJointDefinition;
            if (other == null)
            {
                return false;
            }

            // A value is assigned only when it differs beyond the tolerance. This avoids recording
            // an undo step for a no-op.
            bool isChanged = false;
            if (!angle.EqualsWithTol(other.angle, GalriVo.Base.Maths.Tolerances.AngleRadian))
            {
                // Assigns through the public property, so each copied value gets its own undo step
                // and notification.
                Angle = other.angle;
                isChanged = true;
            }

            if (!distance.EqualsWithTol(other.distance, 1e-07))
            {
                Distance = other.distance;
                isChanged = true;
            }
            // Uses the non-short-circuit | so that base.Equalise always runs, even when a local
            // value already changed.
            return isChanged | base.Equalise(inOther);
        }

        #endregion
        
        #region ICloneable Methods

        /// <summary>
        /// This method must be used to get a clone of this object.
        /// </summary>
        /// <returns>The clone of this object.</returns>
        public override object Clone()
        {
            // A clone is made with null copying infos, so the linked joints are shared with the
            // source, not copied.
            return new RackAndPinionJointDefinition(this);
        }

        #endregion

        #region IDisplayable

        /// <summary>
        /// Access to the localized type name of the object.
        /// </summary>
        public static string LocalizedClassName => Resources.RackAndPinionJointDefinition_RackAndPinionJointDefinition;

        /// <summary>
        /// Protected method called when the language has changed.
        /// </summary>
        /// <returns>The localized display name of the object.</returns>
        protected override string GetLocalizedName()
        {
            // The name comes from the static resource, so it follows the current UI language every
            // time it is called.
            return LocalizedClassName;
        }

        #endregion
        
        #region ICopyable Methods

        /// <summary>
        /// This method must be used to get a copy of this object.
        /// </summary>
        /// <returns>The copy of this object.</returns>
        public override object Copy(CopyingInfos inInfos)
        {
            // The copying infos decide, in the base constructor, whether the linked joints are
            // copied or shared.
            return new RackAndPinionJointDefinition(this, inInfos);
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
            // The base fields are written first, then Angle, then Distance. ReadRaw and the reader
            // constructor rely on this order.
            long size = base.WriteRaw(inWriter);
            size += inWriter.WriteDouble(nameof(Angle), angle);
            size += inWriter.WriteDouble(nameof(Distance), distance);
            // The sum of the byte counts reported by the base class and by the two doubles.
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
            angle = inReader.ReadDouble(nameof(Angle));
            distance = inReader.ReadDouble(nameof(Distance));
        }

        #endregion

        #region IKnownObject Methods

        /// <summary>
        /// Defines the type identifiers used for serialized versions of this method.
        /// </summary>
        static private readonly Guid TypeIdentifier = new Guid("974771B9-9538-49DC-B4CF-C166FCD3CE2E");

        /// <summary>
        /// This method must be implemented in each IKnownObject class and retrieve the static identifier 
        /// defined in the class. We CANNOT use an "override readonly Guid" directly so if will be done 
        /// via this method only.
        /// </summary>
        /// <returns>The unique identifier of the object.</returns>
        public override Guid GetTypeIdentifier()
        {
            // This identifier tags the type in serialized data. Changing it would stop existing
            // files from mapping back to this class.
            return TypeIdentifier;
        }

        /// <summary>
        /// Defines attributes to make the class serializable by DataContractSerializer
        /// </summary>
        [PreserveAttribute]
        static private IEnumerable<Type> GetKnownType()
        {
            // Supplies every registered known type to DataContractSerializer. This needs
            // ApplicationContext.Current to be set when serialization starts.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// This method must be implemented in each IKnownObject and retrieve the list of all versions
        /// that can be read by the implementation.
        /// </summary>
        /// <returns>The list of all versions that can be read.</returns>
        public override Type[] GetKnownTypes()
        {
            // Only this one type is listed as readable by this implementation.
            return new Type[] { typeof(RackAndPinionJointDefinition) };
        }

        /// <summary>
        /// This method must be implemented to return an instance of the object. All object
        /// constructors will not be used anymore.
        /// </summary>
        /// <returns>The method to create empty objects.</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // The factory uses the default constructor, so the angle and distance start at zero
            // until they are set or read.
            return new InstanciateKnownObjectDelegate(() => { return new RackAndPinionJointDefinition(); });
        }

        /// <summary>
        /// This method must be implemented to return an instance of the object. All object
        /// constructors will not be used anymore.
        /// </summary>
        /// <returns>The method to create objects from a reader.</returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // The factory routes reading through the protected reader constructor, which is
            // otherwise not reachable from outside.
            return new InstanciateWithReaderKnownObjectDelegate((IReader reader) => { return new RackAndPinionJointDefinition(reader); });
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
            // A different type makes no replacement and returns false.
            RackAndPinionJointDefinition other = inOther as RackAndPinionJointDefinition;
            if (other == null)
            {
                return false;
            }

            bool isChanged = false;
            // This class keeps no references of its own, so only the base can report a change
            // here.
            return isChanged | base.Replace(other, inInfos);
        }

        #endregion
    }
}
