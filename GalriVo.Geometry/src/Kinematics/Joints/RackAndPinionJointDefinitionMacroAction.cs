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
    /// This class handles the object creation for <see cref="RackAndPinionJointDefinition"/> in a macro action.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class RackAndPinionJointDefinitionMacroAction : LinkJointDefinitionMacroAction<RackAndPinionJointDefinition>, IRackAndPinionJointDefinitionMacroAction, IEquatable<RackAndPinionJointDefinitionMacroAction>
    {
        #region Variables

        /// <summary>
        /// The type unique identifier.
        /// </summary>
        static readonly private Guid TypeIdentifier = new Guid("54B06BDF-25E9-4715-8513-9B843D2458A9");

        /// <summary>
        /// The angle of rotation
        /// </summary>
        private double angle;
        
        /// <summary>
        /// The distance to travel
        /// </summary>
        private double distance;

        #endregion
        
        #region Properties

        /// <summary>
        /// Access to the angle values.
        /// </summary>
        public double Angle
        {
            // A plain field access. Changing the value here records no history and raises no
            // notification.
            get
            {
                return angle;
            }
            set
            {
                // The value is stored as given, without conversion or validation.
                angle = value;
            }
        }

        /// <summary>
        /// Access to the distance value.
        /// </summary>
        public double Distance
        {
            get
            {
                // A plain field access with no conversion.
                return distance;
            }
            set
            {
                // The value is stored as given, without conversion or validation.
                distance = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor by default.
        /// </summary>
        public RackAndPinionJointDefinitionMacroAction()
        {

        }

        /// <summary>
        /// Constructor with the object to create.
        /// </summary>
        /// <param name="inSceneObject">The created rack and pinion joint.</param>
        public RackAndPinionJointDefinitionMacroAction(RackAndPinionJointDefinition inSceneObject)
            : base(inSceneObject)
        {
            // Takes a snapshot of the joint's values at the moment the action is recorded. Later
            // changes to the joint do not update the action.
            angle = inSceneObject.Angle;
            // The distance is copied in the joint's current units, with no conversion.
            distance = inSceneObject.Distance;
        }

        /// <summary>
        /// Constructor by deserialization.
        /// </summary>
        /// <param name="inReader">The reader stream to use.</param>
        protected RackAndPinionJointDefinitionMacroAction(IReader inReader)
            : base(inReader)
        {
            // The order must match WriteRaw: the base fields first, then Angle, then Distance.
            angle = inReader.ReadDouble(nameof(Angle));
            distance = inReader.ReadDouble(nameof(Distance));
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inRackAndPinionJointDefinitionMacroAction">The object used for initialization.</param>
        public RackAndPinionJointDefinitionMacroAction(RackAndPinionJointDefinitionMacroAction inRackAndPinionJointDefinitionMacroAction)
            : this(inRackAndPinionJointDefinitionMacroAction, null)
        {

        }

        /// <summary>
        /// Copy constructor used for special copies.
        /// </summary>
        /// <param name="inRackAndPinionJointDefinitionMacroAction">The object used for initialization.</param>
        /// <param name="inInfos">The copying infos to use.</param>
        public RackAndPinionJointDefinitionMacroAction(RackAndPinionJointDefinitionMacroAction inRackAndPinionJointDefinitionMacroAction, CopyingInfos inInfos)
            : base(inRackAndPinionJointDefinitionMacroAction, inInfos)
        {
            // Plain doubles, so the copy is independent of the source.
            angle = inRackAndPinionJointDefinitionMacroAction.angle;
            // The copying infos are used only by the base class; they do not affect these two
            // values.
            distance = inRackAndPinionJointDefinitionMacroAction.distance;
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
            // Any object of another type becomes null after the cast and compares as unequal.
            return Equals(obj as RackAndPinionJointDefinitionMacroAction);
        }
        
        /// <summary>
        /// Method used to get the hash code for this instance.
        /// </summary>
        /// <returns>The hashcode for this instance.</returns>
        public override int GetHashCode()
        {
            // The hash is based on object identity, while Equals compares values within a
            // tolerance, so equal actions can have different hashes.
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
        public bool Equals(RackAndPinionJointDefinitionMacroAction other)
        {
            // A null argument returns false instead of throwing.
            if (other == null)
            {
                return false;
            }

            // Uses the same tolerances as RackAndPinionJointDefinition, so an action and the joint
            // built from it agree on equality.
            if (!angle.EqualsWithTol(other.angle, GalriVo.Base.Maths.Tolerances.AngleRadian))
            {
                return false;
            }

            if (!distance.EqualsWithTol(other.distance, 1e-07))
            {
                return false;
            }

            // The linked joint identifiers and IsReversed recorded in the base action are
            // compared by base.Equals.
            return base.Equals(other);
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
            // The default constructor leaves the angle and distance at 0.0.
            return new InstanciateKnownObjectDelegate(() => { return new RackAndPinionJointDefinitionMacroAction(); });
        }

        /// <summary>
        /// This method must be implemented to return an instance of the object. All object
        /// constructors will not be used anymore.
        /// </summary>
        /// <returns>The method to create objects from a reader.</returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // The factory routes reading through the protected reader constructor.
            return new InstanciateWithReaderKnownObjectDelegate((reader) => { return new RackAndPinionJointDefinitionMacroAction(reader); });
        }

        /// <summary>
        /// This method must be implemented in each IKnownObject and retrieve the list of all versions
        /// that can be read by the implementation.
        /// </summary>
        /// <returns>The list of all versions that can be read.</returns>
        public override Type[] GetKnownTypes()
        {
            // Only this one type is listed as readable by this implementation.
            return new Type[] { typeof(RackAndPinionJointDefinitionMacroAction) };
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
            return new RackAndPinionJointDefinitionMacroAction(this);
        }

        #endregion

        #region ICopyable Methods

        /// <summary>
        /// This method must be used to get a copy of this object.
        /// </summary>
        /// <returns>The copy of this object.</returns>
        public override object Copy(CopyingInfos inInfos)
        {
            // Copying goes through the constructor that takes the copying infos.
            return new RackAndPinionJointDefinitionMacroAction(this, inInfos);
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
            // The base fields (the joint identifiers and IsReversed) are written first, then Angle
            // and Distance.
            long size = base.WriteRaw(inWriter);
            size += inWriter.WriteDouble(nameof(Angle), angle);
            size += inWriter.WriteDouble(nameof(Distance), distance);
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
    }
}
