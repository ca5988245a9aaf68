using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Kinematics.Joints
{
    /// <summary>
    /// A planar joint definition macro action.
    /// </summary>
    [DataContract, KnownType("GetKnownType")]
    public class PlanarJointDefinitionMacroAction
        : PairJointDefinitionMacroAction<PlanarJointDefinition>,
          IPlanarJointDefinitionMacroAction,
          IEquatable<PlanarJointDefinitionMacroAction>
    {
        #region Fields

        /// <summary>
        /// Returned by GetTypeIdentifier for this action type. It must stay constant and distinct
        /// from the other known type identifiers.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("1CA8E7A7-3847-483C-9A33-B1054B17C6F6");

        /// <summary>
        /// A plane identifier, not a live reference. Null means no plane, and the joint built from
        /// this action then leaves its plane null.
        /// </summary>
        private IReferenceableIdentifier planeIdentifier;

        #endregion

        #region Properties

        /// <summary>
        /// The referenced plane.
        /// </summary>
        public IReferenceableIdentifier PlaneIdentifier
        {
            get 
            { 
                return this.planeIdentifier; 
            }
            set
            {
                // Compared by reference, so an equal but distinct identifier instance still
                // replaces the stored one.
                if (this.planeIdentifier == value) return;

                this.planeIdentifier = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public PlanarJointDefinitionMacroAction()
        {

        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="inSceneObject">The scene object.</param>
        public PlanarJointDefinitionMacroAction(PlanarJointDefinition inSceneObject) 
            : base(inSceneObject)
        {
            // The identifier is created from the scene object's plane so it can later be turned
            // back into a reference with TryCreateReference against a document.
            this.planeIdentifier = inSceneObject.Plane == null ? null : inSceneObject.Plane.CreateIdentifier();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="inReader">The reader.</param>
        protected PlanarJointDefinitionMacroAction(IReader inReader)
            : base(inReader)
        {
            // The name must match the "PlaneIdentifier" entry written in WriteRaw.
            this.planeIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("PlaneIdentifier");
        }
        
        /// <summary>
        /// Copy-constructor.
        /// </summary>
        /// <param name="inPlanarJointDefinitionMacroAction">The source.</param>
        public PlanarJointDefinitionMacroAction(PlanarJointDefinitionMacroAction inPlanarJointDefinitionMacroAction)
            : this(inPlanarJointDefinitionMacroAction, null)
        {

        }

        /// <summary>
        /// Copy-constructor.
        /// </summary>
        /// <param name="inPlanarJointDefinitionMacroAction">The source.</param>
        /// <param name="inInfos">The copying informations.</param>
        public PlanarJointDefinitionMacroAction(PlanarJointDefinitionMacroAction inPlanarJointDefinitionMacroAction, CopyingInfos inInfos)
            : base(inPlanarJointDefinitionMacroAction, inInfos)
        {
            // The identifier instance is shared with the source, not duplicated. inInfos is not
            // applied to it.
            this.planeIdentifier = inPlanarJointDefinitionMacroAction.planeIdentifier;
        }

        #endregion

        #region Object methods

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param><filterpriority>2</filterpriority>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as PlanarJointDefinitionMacroAction);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            // The hash is derived from the plane identifier, matching Equals.
            return this.planeIdentifier == null ? 0 : this.planeIdentifier.GetHashCode();
        }

        /// <summary>
        /// Determines if this instance is equal to another object of the same type.
        /// </summary>
        /// <param name="other">The other object.</param>
        /// <returns>A value indicating whether this instance is equal to another object of the same type.</returns>
        public bool Equals(PlanarJointDefinitionMacroAction other)
        {
            if (other == null) return false;

            // The plane identifier is compared here, the rigid group identifiers by base.Equals.
            if (!Object.Equals(this.planeIdentifier, other.planeIdentifier)) return false;

            return base.Equals(other);
        }


        /// <summary>
        /// KnownType("GetKnownType") finds this static method by name. Preserve keeps it from being
        /// stripped.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        
        #endregion

        #region IKnownObject Members

        /// <summary>
        /// Gets the identifier of the instance type.
        /// </summary>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Gets the instanciate known object delegate.
        /// </summary>
        /// <returns>The delegate.</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new PlanarJointDefinitionMacroAction();
        }

        /// <summary>
        /// Gets the instanciate with reader known object delegate.
        /// </summary>
        /// <returns>The delegate.</returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new PlanarJointDefinitionMacroAction(reader);
        }

        /// <summary>
        /// Gets known types.
        /// </summary>
        /// <returns>
        /// All known types.
        /// </returns>
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(PlanarJointDefinitionMacroAction) };
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Returns a cloned instance of the same type and same value.
        /// </summary>
        /// <returns>
        /// The clone instance.
        /// </returns>
        public override object Clone()
        {
            return new PlanarJointDefinitionMacroAction(this);
        }

        #endregion

        #region ICopyable Members

        /// <summary>
        /// Returns a copy of the instance.
        /// </summary>
        /// <param name="inInfos">The copying informations.</param>
        /// <returns>
        /// The copy instance.
        /// </returns>
        public override object Copy(CopyingInfos inInfos)
        {
            return new PlanarJointDefinitionMacroAction(this, inInfos);
        }

        #endregion

        #region Writable methods

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="inWriter">The writer.</param>
        protected override long WriteRaw(IWriter inWriter)
        {
            long nb = base.WriteRaw(inWriter);

            // Written after the base fields, and read back in the same position by ReadRaw and the
            // reader constructor.
            nb += inWriter.WriteWritable("PlaneIdentifier", this.planeIdentifier);

            return nb;
        }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="inReader">The reader.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            this.planeIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("PlaneIdentifier");
        }

        #endregion
    }
}
