using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Macros;
using GalriVo.Base.Maths;
using GalriVo.Base.RW.Serializers;
using GalriVo.Geometry.Constraints;
using GalriVo.Geometry.Layers;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Parameters;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.UI;
using System;

namespace GalriVo.Geometry.Planes
{
    /// <summary>
    /// Représente un plan de constructions.
    /// </summary>
    [DataContract,
    KnownType("GetKnownType")]
    public abstract class ConstructionPlane : SceneObject,
        IPlaneReferenceable
    {
        #region Fields

        /// <summary>
        /// Stored extent, saved and compared with the plane, but not used by MakeGeometry in the
        /// axis plane subclasses.
        /// </summary>
        private Range2D extent;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Obtient ou définit l'étendue du plan.
        /// </summary>
        [DataMember]
        public Range2D Extent
        {
            get
            {
                return extent;
            }
            set
            {
                // The change goes through SetValue, which receives the old value, the new value
                // and the property name; the callback both stores the value and raises the
                // property change notice, so writing the field directly would skip that notice.
                SetValue(extent, value, (v) =>
                             {
                                 extent = v;
                                 OnPropertyChanged(nameof(Extent), PropertyModifications.Standard);
                             },
                         nameof(Extent), true);
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <c>ConstructionPlane</c> class.
        /// </summary>
        public ConstructionPlane()
        {
            // Only this constructor sets the extent to Empty explicitly; the identifier and
            // document constructors leave the struct at its default value.
            extent = Range2D.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <c>ConstructionPlane</c> class.
        /// </summary>
        protected internal ConstructionPlane(Guid inIdentifier)
            : base(inIdentifier)
        {
        }

        /// <summary>
        /// Instancie un nouveau <c>ConstructionPlane</c> par lecture depuis <paramref name="inReader"/>.
        /// </summary>
        protected ConstructionPlane(IReader inReader)
            : base(inReader)
        {
            // The extent is read straight after the base state, so it must match the order used by
            // WriteRaw.
            extent = inReader.ReadReadableStruct<Range2D>(nameof(Extent));
        }

        /// <summary>
        /// Construit un nouvel objet <see cref="ConstructionPlane"/> depuis un <see cref="ConstructionPlane"/> existant.
        /// </summary>
        /// <param name="inBasicPlaneProvider"></param>
        public ConstructionPlane(ConstructionPlane inBasicPlaneProvider)
            : this(inBasicPlaneProvider, null)
        {
        }

        /// <summary>
        /// Construit un nouvel objet <see cref="ConstructionPlane"/> depuis un <see cref="ConstructionPlane"/> existant.
        /// </summary>
        /// <param name="inPlane"></param>
        public ConstructionPlane(ConstructionPlane inPlane, CopyingInfos inInfos)
            : base(inPlane, inInfos)
        {
            // The extent is rebuilt from the source rather than shared with it.
            extent = new Range2D(inPlane.extent);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConstructionPlane"/> class.
        /// </summary>
        public ConstructionPlane(IDocument inDocument, ISceneObjectMacroAction inMacroAction)
            : base(inDocument, inMacroAction)
        {

        }

        #endregion Constructors

        #region SceneObject Members

        /// <inheritdoc />
        public override ISelection3D GenerateDefaultSelection()
        {
            // The default selection refers to the plane with its normal not reversed.
            return new PlaneSelection3D(this, new PlaneReference(this, false));
        }

        /// <inheritdoc />
        public override GeometryProviderTypes GeometryTypes
        {
            get { return GeometryProviderTypes.Plane | GeometryProviderTypes.Layer; }
        }
        

        #endregion SceneObject Members

        #region IConstrainable Members

        /// <inheritdoc />
        public bool IsConstrainable
        {
            // Planes take no constraints: the members below are no-ops or return fixed values so
            // that the constraint solver leaves them alone.
            get { return false; }
        }
        /// <inheritdoc />
        public IConstrainsProvider? ConstrainsProvider
        {
            get { return null; }
        }

        /// <inheritdoc />
        public void Constrain(Frame inFrame, IEnumerable<IConstraint> inConstraints, bool inSolve)
        {
        }
        /// <inheritdoc />
        public Frame ConstraintFrame
        {
            // Always the absolute frame; values assigned to this property are discarded.
            get { return Frame.OXYZ; }
            set { }
        }

        /// <inheritdoc />
        public void SetConstraintFrame(Frame inValue, bool inManageUndoRedo)
        {
        }

        /// <inheritdoc />
        public Frame ConstraintFrameRaw
        {
            set { }
        }

        /// <inheritdoc />
        public ISceneObject BodyTag
        {
            // The plane is its own body.
            get { return this; }
        }

        /// <inheritdoc />
        public bool Contains(IConstrainable inConstrainable)
        {
            return false;
        }

        /// <inheritdoc />
        public void Move(Frame inCurentframe)
        {
        }
        #endregion IConstrainable Members

        #region Equality Members

        /// <summary>
        /// Indique si cet objet est identique à l'instance spécifiée.
        /// </summary>
        /// <param name="inOther">L'instance à comparer à cet objet.</param>
        /// <returns>
        /// <c>true</c> si <paramref name="inOther"/> et cet objet sont identiques ;
        /// sinon <c>false</c>.
        /// </returns>
        public override bool IsSimilar(object inOther)
        {
            ConstructionPlane baseConstructionPlane = inOther as ConstructionPlane;
            if (baseConstructionPlane == null)
            {
                return false;
            }

            // Extent is checked first; a difference returns false without running the base
            // comparison.
            if (!extent.Equals(baseConstructionPlane.extent))
            {
                return false;
            }

            return base.IsSimilar(baseConstructionPlane);
        }

        /// <summary>
        /// Indique si cet objet est identique à l'instance spécifiée.
        /// </summary>
        /// <param name="other">L'instance à comparer à cet objet.</param>
        /// <returns>
        /// <c>true</c> si <paramref name="other"/> et cet objet sont identiques ;
        /// sinon <c>false</c>.
        /// </returns>
        public bool Equals(ConstructionPlane other)
        {
            // Any null, including a null from a failed cast in a subclass, gives false.
            if (other == null)
            {
                return false;
            }

            if (!extent.Equals(other.extent))
            {
                return false;
            }

            return base.Equals(other);
        }

        /// <summary>
        /// Indique si cet objet est copie conforme de l'instance spécifiée.
        /// </summary>
        /// <param name="inOther">L'instance à comparer à cet objet.</param>
        /// <returns>
        /// <c>true</c> si <paramref name="inOther"/> et cet objet sont identiques ;
        /// sinon <c>false</c>.
        /// </returns>
        public override bool Equalise(object inOther)
        {
            ConstructionPlane baseConstructionPlane = inOther as ConstructionPlane;
            if (baseConstructionPlane == null)
            {
                return false;
            }

            // Tracks whether anything was copied so the caller knows if this object changed.
            bool change = false;

            if (!extent.Equals(baseConstructionPlane.extent))
            {
                // Assigned through the property so that the change notice and SetValue handling
                // apply.
                Extent = baseConstructionPlane.extent;
                change = true;
            }

            // The non-short-circuit OR makes sure the base equalising always runs, even when the
            // extent already changed.
            return change | base.Equalise(inOther);
        }

        #endregion Equality Members

        /// <summary>
        /// Faux si issu d'un connexion de double plan.
        /// </summary>
        public virtual bool IsSpatialMappingResult
        {
            get { return false; }
        }

        #region IPlaneProvider Members

        /// <inheritdoc />
        public bool HasPlane(ProvidedPlaneType inPlaneType)
        {
            // The plane type argument is ignored; the answer depends only on whether the subclass
            // produces geometry.
            BoundedPlane? boundedPlane = MakeGeometry();
            return boundedPlane.HasValue;
        }
        /// <inheritdoc />
        public Plane GetRelativePlane(ProvidedPlaneType inPlaneType = ProvidedPlaneType.Unknown)
        {
            // With no geometry this falls back to Oxy instead of failing.
            BoundedPlane? boundedPlane = MakeGeometry();
            if (!boundedPlane.HasValue)
                return Plane.Oxy;


            return boundedPlane.Value.Plane;
        }
        /// <inheritdoc />
        public BoundedPlane GetRelativeBoundedPlane(ProvidedPlaneType inPlaneType = ProvidedPlaneType.Unknown,
                                                    double inLinearTolerance = LinearComparer.DefaultPoint,
                                                    double inAngularTolerance = AngularComparer.DefaultAngle)
        {
            // The tolerances are ignored; without geometry the result falls back to the centred
            // Oxy plane.
            BoundedPlane? boundedPlane = MakeGeometry();
            if (!boundedPlane.HasValue)
                return BoundedPlane.OxyCentered;


            return boundedPlane.Value;
        }
        /// <inheritdoc />
        public IPlaneProviderReference? TryGetNearestPlane(Point inPoint,
                                                           Vector inNormal,
                                                           double inAngleMax)
        {
            // Only the angle between normals decides the result; the given point is never used.
            if (!HasPlane(ProvidedPlaneType.Unknown))
                return null;


            bool reverse = false;

            Plane plane = GetRelativePlane(ProvidedPlaneType.Unknown);
            UnitVector vz = plane.Vz;
            // Example: with a limit of 10 degrees, a normal 175 degrees from Vz fails the first
            // test, is 5 degrees from the reversed Vz, and yields a reversed reference.
            double angle = vz.GetAngle((UnitVector)inNormal);
            if (angle > inAngleMax)
            {
                // Vz is a local copy, so reversing it leaves the plane unchanged; it tests the
                // opposite side of the plane.
                vz.Reverse();
                angle = vz.GetAngle((UnitVector)inNormal);
                // The normal is outside the limit on both sides, so there is no nearby plane.
                if (angle > inAngleMax)
                    return null;


                reverse = true;
            }


            return new PlaneReference(this, reverse);
        }

        /// <summary>
        /// Obtient le repère permettant d'atteindre le plan.
        /// </summary>
        /// <param name="outSize">Dimensions de l'objet.</param>
        public override Frame GetGoNearFrame(out Range3D outSize)
        {
            // The fixed tolerances given here do not affect the result; only the plane frame is
            // used.
            Frame frame = GetRelativeBoundedPlane(ProvidedPlaneType.Unknown, 0.01, Angle.DegreesToRadians(10d)).Plane.Frame;
            // No size is reported, so callers get the frame with an empty extent.
            outSize = Range3D.Empty;
            return frame;
        }

        #endregion IPlaneProvider Members

        #region IKnownObject Memebrs

        /// <summary>
        /// Preserved for trimming; it is reached only through the KnownType attribute by name.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        /// <inheritdoc />
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(ConstructionPlane) };
        }

        #endregion IKnownObject Memebrs

        #region Serialization Members

        /// <inheritdoc />
        protected override long WriteRaw(IWriter inWriter)
        {
            long result = base.WriteRaw(inWriter);

            // The extent is written after the base state; ReadRaw and the reader constructor
            // expect this order.
            result += inWriter.WriteWritableStruct(nameof(Extent), ref extent);

            return result;
        }

        /// <inheritdoc />
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            // Read in the same order WriteRaw writes it: base state first, then the extent.
            extent = inReader.ReadReadableStruct<Range2D>(nameof(Extent));
        }

        #endregion Serialization Members

        /// <summary>
        /// Créer le plan.
        /// </summary>
        protected abstract BoundedPlane? MakeGeometry();

        /// <summary>
        /// Obtient l'objet <see cref="IMacroAction"/> associé.
        /// </summary>
        public abstract IMacroAction GetMacroAction();
    }
}
