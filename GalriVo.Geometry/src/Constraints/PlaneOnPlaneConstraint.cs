using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Mechanisms.Joints;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

#pragma warning disable 1591

namespace GalriVo.Geometry.Constraints
{
    /// <summary>
    /// This class defines a plane on plane constraint.
    /// </summary>
    [DataContract]
    [KnownType(@"GetKnownType")]
    [DebuggerDisplay("PlaneOnPlaneConstraint {ToString()}")]
    public class PlaneOnPlaneConstraint : DistanceConstraint<IPlaneProviderReference, IPlaneProviderReference>, IPlaneOnPlaneConstraint, IEquatable<PlaneOnPlaneConstraint>
    {
        /// <summary>
        /// The known identifier.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid(@"CD67709A-9D08-4B69-A0E3-CC9DFE246E18");

        /// <summary>
        /// The source plane type.
        /// </summary>
        private ProvidedPlaneType sourcePlaneType;

        /// <summary>
        /// The destination plane type.
        /// </summary>
        private ProvidedPlaneType destinationPlaneType;

        /// <inheritdoc/>
        public override bool IsReversible => true;

        /// <inheritdoc />
        [EnumByteParameterType(Name = @"PlaneOnPlaneConstraint_SourcePlaneType", ResourceType = typeof(Resources), EnumType = typeof(ProvidedPlaneType))]
        public ProvidedPlaneType SourcePlaneType
        {
            get
            {
                return this.sourcePlaneType;
            }

            set
            {
                this.SetSourcePlaneType(value, true);
            }
        }

        /// <inheritdoc />
        public void SetSourcePlaneType(ProvidedPlaneType inValue, bool inManageUndoRedo)
        {
            // Changing the plane type records undo and raises Specific01, the same flag used for
            // the destination plane type.
            this.SetValue(this.sourcePlaneType, inValue, v =>
            {
                this.sourcePlaneType = v;
                this.OnPropertyChanged(nameof(this.SourcePlaneType), PropertyModifications.Specific01);
            }, nameof(this.SourcePlaneType), inManageUndoRedo);
        }

        /// <inheritdoc />
        public void SetSourcePlaneTypeRaw(ProvidedPlaneType inValue)
        {
            // The Raw variant bypasses undo and notification; it is for callers that manage both
            // themselves.
            this.sourcePlaneType = inValue;
        }

        /// <inheritdoc/>
        IPlaneProviderReference IOnPlaneConstraint.DestinationPlane
        {
            get
            {
                // This explicit interface member aliases the base Destination, so both names
                // always refer to one reference.
                return this.Destination;
            }

            set
            {
                this.Destination = value;
            }
        }

        /// <inheritdoc />
        [EnumByteParameterType(Name = @"PlaneOnPlaneConstraint_DestinationPlaneType", ResourceType = typeof(Resources), EnumType = typeof(ProvidedPlaneType))]
        public ProvidedPlaneType DestinationPlaneType
        {
            get
            {
                return this.destinationPlaneType;
            }

            set
            {
                this.SetDestinationPlaneType(value, true);
            }
        }

        /// <inheritdoc />
        public void SetDestinationPlaneType(ProvidedPlaneType inValue, bool inManageUndoRedo)
        {
            this.SetValue(this.destinationPlaneType, inValue, v =>
            {
                this.destinationPlaneType = v;
                this.OnPropertyChanged(nameof(this.DestinationPlaneType), PropertyModifications.Specific01);
            }, nameof(this.DestinationPlaneType), inManageUndoRedo);
        }

        /// <inheritdoc />
        public void SetDestinationPlaneTypeRaw(ProvidedPlaneType inValue)
        {
            this.destinationPlaneType = inValue;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaneOnPlaneConstraint"/> class.
        /// </summary>
        public PlaneOnPlaneConstraint()
        {
            // Unknown is the starting type until one is chosen; the validity checks then depend on
            // whether the provider has a plane of that type.
            this.sourcePlaneType = ProvidedPlaneType.Unknown;
            this.destinationPlaneType = ProvidedPlaneType.Unknown;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaneOnPlaneConstraint" /> class.
        /// </summary>
        /// <param name="inDestinationOwner">The destination owner.</param>
        public PlaneOnPlaneConstraint(IConstrainable inDestinationOwner)
            : base(inDestinationOwner)
        {
            this.sourcePlaneType = ProvidedPlaneType.Unknown;
            this.destinationPlaneType = ProvidedPlaneType.Unknown;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaneOnPlaneConstraint" />
        /// class. This constructor is used during deserialization.
        /// </summary>
        /// <param name="inReader">The reader to use.</param>
        protected PlaneOnPlaneConstraint(IReader inReader)
            : base(inReader)
        {
            // The two types are read in the same order WriteRaw writes them: source first, then
            // destination.
            this.sourcePlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte(@"SourcePlaneType");

            this.destinationPlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte(@"DestinationPlaneType");
        }

        /// <summary>
        /// The copy constructor.
        /// </summary>
        /// <param name="inPlaneOnPlaneConstraint"> The plane on plane constraint to copy from.</param>
        public PlaneOnPlaneConstraint(PlaneOnPlaneConstraint inPlaneOnPlaneConstraint)
            : this(inPlaneOnPlaneConstraint, null)
        {
        }

        /// <summary>
        /// The copy constructor.
        /// </summary>
        /// <param name="inPlaneOnPlaneConstraint"> The plane on plane constraint to copy from.</param>
        /// <param name="inInfos"> The copying infos.</param>
        public PlaneOnPlaneConstraint(PlaneOnPlaneConstraint inPlaneOnPlaneConstraint, CopyingInfos inInfos)
            : base(inPlaneOnPlaneConstraint, inInfos)
        {
            // Plane types are plain enum values, so they are copied unchanged even when inInfos
            // maps the references.
            this.sourcePlaneType = inPlaneOnPlaneConstraint.sourcePlaneType;
            this.destinationPlaneType = inPlaneOnPlaneConstraint.destinationPlaneType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaneOnPlaneConstraint"/> class using a document and a macro action.
        /// </summary>
        /// <param name="inDocument">A document.</param>
        /// <param name="inMacroAction">A macro action.</param>
        public PlaneOnPlaneConstraint(IDocument inDocument, IPlaneOnPlaneConstraintMacroAction inMacroAction)
            : base(inDocument, inMacroAction)
        {
            // The types come straight from the macro action without checking that the referenced
            // providers have such planes; HasSourceValid and HasDestinationValid report that
            // later.
            this.sourcePlaneType = inMacroAction.SourcePlaneType;
            this.destinationPlaneType = inMacroAction.DestinationPlaneType;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" /> is equal
        /// to this instance.
        /// </summary>
        /// <param name="obj">
        /// The <see cref="object" /> to compare with this instance.
        /// </param>
        /// <returns>
        /// <c> true </c> if the specified <see cref="object" /> is equal to this
        /// instance; otherwise, <c> false </c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as PlaneOnPlaneConstraint);
        }

        /// <summary>
        /// Returns an integer that can be used to hash this class.
        /// </summary>
        /// <returns>
        /// An <c> integer </c> that can be used to hash this class.
        /// </returns>
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <inheritdoc />
        protected override string GetImageResourceName()
        {
            // This is a manifest resource name inside the assembly returned by
            // GetResourceAssembly.
            return @"GalriVo.Geometry.Images.constraint.planeonplane";
        }

        /// <inheritdoc />
        protected override Assembly GetResourceAssembly()
        {
            return typeof(Stores).GetTypeInfo().Assembly;
        }

        /// <inheritdoc />
        public override string Title => Resources.Constraint_PlaneOnPlane;

        /// <inheritdoc />
        public override string Descr => Resources.Constraint_PlaneOnPlane;

        /// <inheritdoc />
        public override bool HasSourceValid => this.Source != null && this.Source.HasPlane(this.sourcePlaneType);

        /// <inheritdoc />
        public override bool HasDestinationValid => this.Destination != null && this.Destination.HasPlane(this.destinationPlaneType);

        /// <inheritdoc />
        public override bool AddToMechanism(Body inFirstBody, Body inSecondBody, Mechanism ioMechanism)
        {
            // Either reference may be unset, and a planar joint needs both.
            if (this.Source == null || this.Destination == null)
            {
                return false;
            }

            // Both planes must exist for their chosen types. Otherwise no joint is added and the
            // caller is told the constraint was skipped.
            if (!this.Source.HasPlane(this.sourcePlaneType) || !this.Destination.HasPlane(this.destinationPlaneType))
            {
                return false;
            }

            // Get source plane absolute plane
            var sourcePlane = this.Source.GetAbsolutePlane(this.sourcePlaneType);

            // Express it relative to the first body
            sourcePlane = inFirstBody.Frame.ToRelative(sourcePlane);

            // Reverse ?
            if (this.IsReversed)
            {
                // Reversal flips the source plane only, after it has been made relative, so the
                // planes face the same way instead of opposite ways.
                sourcePlane.Reverse();
            }

            // Get destination plane absolute plane
            var destinationPlane = this.Destination.GetAbsolutePlane(this.destinationPlaneType);

            // Express it relative to the second body.
            destinationPlane = inSecondBody.Frame.ToRelative(destinationPlane);

            // Apply the distance to the destination plane.
            destinationPlane.Offset(this.Distance);

            // Add planar joint
            var planarJoint = new PlanarJoint(inFirstBody, inSecondBody, sourcePlane, destinationPlane) { Tag = this };
            // The joint is tagged with this constraint so that solver results can be traced back
            // to it.
            ioMechanism.AddJoint(planarJoint);

            return true;
        }

        /// <inheritdoc />
        public override IConstraintMacroAction CreateMacroAction(IPositionableSceneObject inPositionableSceneObject)
        {
            return new PlaneOnPlaneConstraintMacroAction(this, inPositionableSceneObject);
        }

        /// <inheritdoc />
        public override bool IsSimilar(object inOther)
        {
            var other = inOther as PlaneOnPlaneConstraint;
            if (other == null)
            {
                return false;
            }

            // Similarity also requires the same plane types, in addition to whatever the base
            // compares.
            if (this.sourcePlaneType != other.sourcePlaneType)
            {
                return false;
            }

            if (this.destinationPlaneType != other.destinationPlaneType)
            {
                return false;
            }

            return base.IsSimilar(other);
        }

        /// <summary>
        /// Determines whether the specified <see cref="PlaneOnPlaneConstraint" /> is equal
        /// to this instance.
        /// </summary>
        /// <param name="other">
        /// The <see cref="PlaneOnPlaneConstraint" /> to compare with this instance.
        /// </param>
        /// <returns>
        /// <c> true </c> if the specified <see cref="PlaneOnPlaneConstraint" /> is equal to this
        /// instance; otherwise, <c> false </c>.
        /// </returns>
        public bool Equals(PlaneOnPlaneConstraint other)
        {
            if (other == null)
            {
                return false;
            }

            if (this.sourcePlaneType != other.sourcePlaneType)
            {
                return false;
            }

            if (this.destinationPlaneType != other.destinationPlaneType)
            {
                return false;
            }

            return base.Equals(other);
        }

        /// <inheritdoc />
        public override bool Equalise(object inOther)
        {
            var other = inOther as PlaneOnPlaneConstraint;
            if (other == null)
            {
                return false;
            }

            var result = false;

            if (this.sourcePlaneType != other.sourcePlaneType)
            {
                // This goes through the public setters, so each differing type becomes an undoable
                // change.
                this.SourcePlaneType = other.sourcePlaneType;
                result = true;
            }

            if (this.destinationPlaneType != other.destinationPlaneType)
            {
                this.DestinationPlaneType = other.destinationPlaneType;
                result = true;
            }

            // The OR is non-short-circuit so the base is always equalised as well.
            return result | base.Equalise(inOther);
        }

        /// <summary>
        /// Gets the known type.
        /// </summary>
        /// <returns>
        /// An <see cref="IEnumerable{T}"/> containing the known types.
        /// </returns>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // The whole known-type set comes from the application's factory, which must be set up
            // before serialization.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <inheritdoc/>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <inheritdoc/>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new PlaneOnPlaneConstraint();
        }

        /// <inheritdoc/>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new PlaneOnPlaneConstraint(reader);
        }

        /// <inheritdoc/>
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(PlaneOnPlaneConstraint) };
        }

        /// <inheritdoc/>
        public override object Clone()
        {
            return new PlaneOnPlaneConstraint(this);
        }

        /// <inheritdoc/>
        public override object Copy(CopyingInfos inInfos)
        {
            return new PlaneOnPlaneConstraint(this, inInfos);
        }

        /// <inheritdoc/>
        protected override long WriteRaw(IWriter inWriter)
        {
            var size = base.WriteRaw(inWriter);

            // SourcePlaneType
            size += inWriter.WriteEnumAsByte<ProvidedPlaneType>(@"SourcePlaneType", (byte)this.sourcePlaneType);

            // DestinationPlaneType
            size += inWriter.WriteEnumAsByte<ProvidedPlaneType>(@"DestinationPlaneType", (byte)this.destinationPlaneType);

            return size;
        }

        /// <inheritdoc/>
        protected override void ReadRaw(IReader inReader)
        {
            // Base data is read first, matching the order in WriteRaw, and then one byte for each
            // plane type.
            base.ReadRaw(inReader);

            // SourcePlaneType
            this.sourcePlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte(@"SourcePlaneType");

            // DestinationPlaneType
            this.destinationPlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte(@"DestinationPlaneType");
        }
    }
}
