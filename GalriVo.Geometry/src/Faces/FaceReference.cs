using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Formats;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Extensions;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;

namespace GalriVo.Geometry.Faces
{
    /// <summary>
    /// Reference to a face of a shape
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public sealed class FaceReference : Reference,
        IPlaneProviderReference,
        IAxisProviderReference,
        IDirectionProviderReference,
        IFrameProviderReference,
        IColorProviderReference,
        IFaceProviderReference,
        IPointProviderReference,
        IGeometricalInformationsProvider,
        IEquatable<FaceReference>
    {
        #region IGeometricalInformationsProvider implementation and helpers

        /// <summary>
        /// Loops of this face in relative Model Position coordinates
        /// </summary>
        /// <returns>Null if no loops</returns>
        public PolylineCurve GetRelativeOuterLoop(double inLinearTolerance, double inAngularTolerance)
        {
            // The loop is taken in shape-local coordinates and then mapped through the shape's
            // display positioning frame. It is modified in place, so every call needs a fresh
            // polyline from GetOuterLoop.
            var outerLoop = GetOuterLoop(inLinearTolerance, inAngularTolerance);
            if (outerLoop is null) return null;

            var modelPositioningFrame = withFacesShape.DisplayPositioningFrame;
            outerLoop.ToAbsolute(modelPositioningFrame);
            return outerLoop;
        }

        /// <summary>
        /// Loops of this face in absolute coordinates
        /// </summary>
        /// <returns>Null if no loops</returns>
        public PolylineCurve GetAbsoluteOuterLoop(double inLinearTolerance, double inAngularTolerance)
        {
            var outerLoop = GetOuterLoop(inLinearTolerance, inAngularTolerance);
            if (outerLoop is null) return null;

            // Same as the relative version, but uses the absolute display frame, which places the
            // loop in world coordinates.
            var modelPositioningFrame = withFacesShape.AbsoluteDisplayPositioningFrame;
            outerLoop.ToAbsolute(modelPositioningFrame);
            return outerLoop;
        }

        /// <summary>
        /// First outer face bound polyline in relative coordinates
        /// </summary>
        /// <returns></returns>
        private PolylineCurve GetOuterLoop(double inLinearTolerance, double inAngularTolerance)
        {
            if (face is null) return null;

            // Returns the first outer bound whose polyline has at least three points, since fewer
            // points cannot enclose an area; inner bounds and degenerate bounds are skipped.
            for (int i = 0; i < face.FaceBoundCount; i++)
            {
                var faceBound = face.GetFaceBound(i);
                if (faceBound is null) continue;
                if (faceBound.IsOuter is false) continue;

                var polyline = faceBound.GetPolyline(inLinearTolerance, inAngularTolerance);
                if (polyline is null) continue;
                if (polyline.Count < 3) continue;

                return polyline;
            }

            //No loop

            LogHelper.Assert(false, "FaceReference.GetRelativeOuterLoop", "No outer loop");

            return null;
        }

        /// <summary>
        /// Loops of this face in relative Model Position coordinates
        /// </summary>
        /// <returns>Null if no loops</returns>
        public List<PolylineCurve> GetRelativeLoops(double inLinearTolerance, double inAngularTolerance)
        {
            var loops = GetLoops(inLinearTolerance, inAngularTolerance);
            if (loops is null) return null;

            var modelPositioningFrame = withFacesShape.DisplayPositioningFrame;

            // Each loop is transformed in place into the positioning frame; the list is then
            // returned as it is.
            foreach (var loop in loops)
            {
                loop.ToAbsolute(modelPositioningFrame);
            }

            return loops;
        }

        /// <summary>
        /// Loops of this face in absolute coordinates
        /// </summary>
        /// <returns>Null if no loops</returns>
        public List<PolylineCurve> GetAbsoluteLoops(double inLinearTolerance, double inAngularTolerance)
        {
            var loops = GetLoops(inLinearTolerance, inAngularTolerance);
            if (loops is null) return null;

            var modelPositioningFrame = withFacesShape.AbsoluteDisplayPositioningFrame;

            foreach (var loop in loops)
            {
                loop.ToAbsolute(modelPositioningFrame);
            }

            return loops;
        }

        /// <summary>
        /// Gets the loops as a list of polylines (all the faces bounds)
        /// </summary>
        /// <returns></returns>
        private List<PolylineCurve> GetLoops(double inLinearTolerance, double inAngularTolerance)
        {
            if (face is null) return null;

            // Capacity is the bound count, but bounds with no polyline or with fewer than three
            // points are left out, so the list can be shorter than that count and can be empty. A
            // null result means only that there is no face.
            var result = new List<PolylineCurve>(face.FaceBoundCount);

            for (int i = 0; i < face.FaceBoundCount; i++)
            {
                var faceBound = face.GetFaceBound(i);
                if (faceBound is null) continue;

                var polyline = faceBound.GetPolyline(inLinearTolerance, inAngularTolerance);
                if (polyline is null) continue;
                if (polyline.Count < 3) continue;

                result.Add(polyline);
            }

            return result;
        }

        #endregion

        #region GeometryProviderTypes

        /// <summary>
        /// What kind of geometry this instance can provide ?
        /// </summary>
        public GeometryProviderTypes GeometryTypes
        {
            get
            {
                // Point is not listed here, even though this class implements
                // IPointProviderReference.
                return GeometryProviderTypes.Axis | GeometryProviderTypes.Direction | GeometryProviderTypes.Plane | GeometryProviderTypes.Frame | GeometryProviderTypes.Color;
            }
        }

        #endregion

        #region ProviderReferenceType

        /// <summary>
        /// Gets the type of the reference.
        /// </summary>
        /// <returns>The type of the reference.</returns>
        public ProviderReferenceType ReferenceType
        {
            get
            {
                return ProviderReferenceType.Face;
            }
        }

        #endregion

        #region Owner

        /// <summary>
        /// Gets the owner of this <see cref="IPlaneProviderReference"/> as a <see cref="ISceneObject"/>.
        /// </summary>
        /// <returns>The owner of this <see cref="IPlaneProviderReference"/> as a <see cref="ISceneObject"/></returns>
        public ISceneObject Owner
        {
            get
            {
                return withFacesShape;
            }
        }

        #endregion

        #region IFaceProviderReference

        public IPlaneRefProvider PlaneRefProvider
        {
            get
            {
                return face;
            }
        }

        /// <summary>
        /// Indicates if this provider is associated to a spatial mapping result : data processed by 'projecting' another data ;
        /// For example, a face is a spatial mapping result of a face bound.<br />
        /// Returns True if it is, otherwise False.
        /// </summary>
        /// <returns>True if it is, otherwise False.</returns>
        public bool IsSpatialMappingResult
        {
            get
            {
                return face is not null && face.IsSpatialMappingResult;
            }
        }

        /// <summary>
        /// Determines if a plane of the specific type is available.
        /// </summary>
        /// <param name="inPlaneType">Type of the plane.</param>
        /// <returns>
        /// 	<c>true</c> if the plane of the specific type is available; otherwise, <c>false</c>.
        /// </returns>
        public bool HasPlane(ProvidedPlaneType inPlaneType)
        {
            return face is not null && face.HasPlane(inPlaneType);
        }

        /// <summary>
        /// Gets a plane of the specific type in absolute coordinates.
        /// </summary>
        /// <param name="inPlaneType">Type of the plane.</param>
        /// <returns></returns>
        public Plane GetAbsolutePlane(ProvidedPlaneType inPlaneType)
        {
            var currentCoordinateSystem = withFacesShape.AbsoluteDisplayPositioningFrame;
            var p = GetRelativePlane(inPlaneType);
            return currentCoordinateSystem.ToAbsolute(p);
        }

        /// <summary>
        /// Gets a plane of the specific type as a relative coordinate system.
        /// Never return null.
        /// </summary>
        /// <param name="inPlaneType">Type of the plane.</param>
        /// <returns></returns>
        public Plane GetRelativePlane(ProvidedPlaneType inPlaneType)
        {
            // Dereferences face without a null check, so callers should confirm HasPlane first;
            // HasPlane returns false when face is null.
            var p = face.GetRelativePlane(inPlaneType);

            // The two flags combine as an exclusive or: BackSide flips only the inferred plane,
            // IsReversed flips every plane type. For example, an inferred plane with both flags
            // set is flipped twice and comes back in its original orientation.
            var doReverse = false;
            if (inPlaneType == ProvidedPlaneType.InferedPlane && backSide)
            {
                doReverse = !doReverse;
            }

            if (isReversed)
            {
                doReverse = !doReverse;
            }

            if (doReverse)
            {
                p.Reverse();
            }

            return p;
        }

        /// <summary>
        /// Gets a plane of the specific type as an absolute infinite plane paired with its bounding box.
        /// The plane is located in the absolute model frame.
        /// Never return null.
        /// </summary>
        /// <param name="inPlaneType">Type of the plane.</param>
        /// <param name="inLinearTolerance">Linear tolerance</param>
        /// <param name="inAngularTolerance">Angular tolerance</param>
        /// <returns></returns>
        public BoundedPlane GetAbsoluteBoundedPlane(ProvidedPlaneType inPlaneType, double inLinearTolerance, double inAngularTolerance)
        {
            var currentCoordinateSystem = withFacesShape.AbsoluteDisplayPositioningFrame;

            var boundedPlane = GetRelativeBoundedPlane(inPlaneType, inLinearTolerance, inAngularTolerance);

            return boundedPlane.ToAbsolute(currentCoordinateSystem);
        }

        /// <summary>
        /// Gets a plane of the specific type as a relative to model infinite plane paired with its bounding box.
        /// Never return null.
        /// </summary>
        /// <param name="inPlaneType">Type of the plane.</param>
        /// <param name="inLinearTolerance">Linear tolerance</param>
        /// <param name="inAngularTolerance">Angular tolerance</param>
        /// <returns></returns>
        public BoundedPlane GetRelativeBoundedPlane(ProvidedPlaneType inPlaneType, double inLinearTolerance, double inAngularTolerance)
        {
            var p = face.GetRelativeBoundedPlane(inPlaneType, inLinearTolerance, inAngularTolerance);

            // Same exclusive-or rule as GetRelativePlane; keep the two in step so the bounded
            // plane and the infinite plane always face the same way.
            var doReverse = false;
            if (inPlaneType == ProvidedPlaneType.InferedPlane && backSide)
            {
                doReverse = !doReverse;
            }

            if (isReversed)
            {
                doReverse = !doReverse;
            }

            if (doReverse)
            {
                p.Reverse();
            }

            return p;
        }

        #endregion

        #region IAxisProviderReference

        public IAxisRefProvider AxisRefProvider
        {
            get
            {
                return face;
            }
        }

        /// <summary>
        /// Determines if a axis of the specific type is available.
        /// </summary>
        /// <param name="inAxisType">Type of the axis.</param>
        /// <returns>
        /// 	<c>true</c> if the axis of the specific type is available; otherwise, <c>false</c>.
        /// </returns>
        public bool HasAxis(ProvidedAxisType inAxisType)
        {
            return face is not null && face.HasAxis(inAxisType);
        }

        /// <summary>
        /// Gets a axis of the specific type in absolute coordinates.
        /// </summary>
        /// <param name="inAxisType">Type of the axis.</param>
        /// <returns></returns>
        public Axis GetAbsoluteAxis(ProvidedAxisType inAxisType)
        {
            var currentCoordinateSystem = withFacesShape.AbsoluteDisplayPositioningFrame;
            var p = GetRelativeAxis(inAxisType);
            return currentCoordinateSystem.ToAbsolute(p);
        }

        /// <summary>
        /// Gets a axis of the specific type as a relative coordinate system.
        /// Never return null.
        /// </summary>
        /// <param name="inAxisType">Type of the axis.</param>
        /// <returns></returns>
        public Axis GetRelativeAxis(ProvidedAxisType inAxisType)
        {
            var p = face.GetRelativeAxis(inAxisType);

            // BackSide affects only the inferred axis, while IsReversed affects every axis type;
            // with both set on the inferred axis the two flips cancel out.
            var doReverse = false;
            if (inAxisType == ProvidedAxisType.InferedAxis && backSide)
            {
                doReverse = !doReverse;
            }

            if (isReversed)
            {
                doReverse = !doReverse;
            }

            if (doReverse)
            {
                p.Reverse();
            }

            return p;
        }

        /// <summary>
        /// Gets a axis of the specific type as an absolute infinite axis paired with its bounding box.
        /// The axis is located in the absolute model frame.
        /// Never return null.
        /// </summary>
        /// <param name="inAxisType">Type of the axis.</param>
        /// <param name="inLinearTolerance">Linear tolerance</param>
        /// <param name="inAngularTolerance">Angular tolerance</param>
        /// <returns></returns>
        public BoundedAxis GetAbsoluteBoundedAxis(ProvidedAxisType inAxisType, double inLinearTolerance, double inAngularTolerance)
        {
            var ba = GetRelativeBoundedAxis(inAxisType, inLinearTolerance, inAngularTolerance);

            var currentCoordinateSystem = withFacesShape.AbsoluteDisplayPositioningFrame;
            return ba.ToAbsolute(currentCoordinateSystem);
        }

        /// <summary>
        /// Gets a axis of the specific type as a relative to model infinite axis paired with its bounding box.
        /// Never return null.
        /// </summary>
        /// <param name="inAxisType">Type of the axis.</param>
        /// <param name="inLinearTolerance">Linear tolerance</param>
        /// <param name="inAngularTolerance">Angular tolerance</param>
        /// <returns></returns>
        public BoundedAxis GetRelativeBoundedAxis(ProvidedAxisType inAxisType, double inLinearTolerance, double inAngularTolerance)
        {
            var ba = face.GetRelativeBoundedAxis(inAxisType, inLinearTolerance, inAngularTolerance);

            // Same flip rule as GetRelativeAxis, so the bounded and unbounded axes agree in
            // direction.
            var doReverse = false;
            if (inAxisType == ProvidedAxisType.InferedAxis && backSide)
            {
                doReverse = !doReverse;
            }

            if (isReversed)
            {
                doReverse = !doReverse;
            }

            if (doReverse)
            {
                ba.Reverse();
            }

            return ba;
        }

        #endregion

        #region IPointProviderReference

        public IPointRefProvider PointRefProvider
        {
            get
            {
                return face;
            }
        }

        /// <summary>
        /// Determines if a point of the specific type is available.
        /// </summary>
        /// <param name="inPointType">Type of the axis-point.</param>
        /// <returns>
        /// 	<c>true</c> if the point of the specific type is available; otherwise, <c>false</c>.
        /// </returns>
        public bool HasPoint(ProvidedPointType inPointType)
        {
            return face is not null && face.HasPoint(inPointType);
        }


        /// <summary>
        /// Gets a point of the specific type in absolute coordinates.
        /// </summary>
        /// <param name="inPointType">Type of the point.</param>
        /// <returns></returns>
        public Point GetAbsolutePoint(ProvidedPointType inPointType)
        {
            var currentCoordinateSystem = withFacesShape.AbsoluteDisplayPositioningFrame;
            var p = GetRelativePoint(inPointType);
            return currentCoordinateSystem.ToAbsolute(p);
        }

        /// <summary>
        /// Gets a point of the specific type as a relative coordinate system.
        /// Never return null.
        /// </summary>
        /// <param name="inPointType">Type of the point.</param>
        /// <returns></returns>
        public Point GetRelativePoint(ProvidedPointType inPointType)
        {
            // Points have no orientation, so BackSide and IsReversed do not apply here.
            return face.GetRelativePoint(inPointType);
        }

        #endregion

        #region IDirectionProviderReference

        public IDirectionRefProvider DirectionRefProvider
        {
            get
            {
                return face;
            }
        }

        /// <summary>
        /// Determines if a direction of the specific type is available.
        /// </summary>
        /// <param name="inDirectionType">Type of the direction.</param>
        /// <returns>
        /// 	<c>true</c> if the direction of the specific type is available; otherwise, <c>false</c>.
        /// </returns>
        public bool HasDirection(ProvidedDirectionType inDirectionType)
        {
            return face is not null && face.HasDirection(inDirectionType);
        }

        /// <summary>
        /// Gets a direction of the specific type in absolute coordinates.
        /// </summary>
        /// <param name="inDirectionType">Type of the direction.</param>
        /// <param name="outOrigin">Origin</param>
        /// <returns></returns>
        public UnitVector GetAbsoluteDirection(ProvidedDirectionType inDirectionType, out Point outOrigin)
        {
            var currentCoordinateSystem = withFacesShape.AbsoluteDisplayPositioningFrame;
            var p = GetRelativeDirection(inDirectionType, out outOrigin);
            var tp = currentCoordinateSystem.ToAbsolute(p);
            outOrigin = currentCoordinateSystem.ToAbsolute(outOrigin);
            return tp;
        }

        /// <summary>
        /// Gets a direction of the specific type as a relative coordinate system.
        /// Never return null.
        /// </summary>
        /// <param name="inDirectionType">Type of the direction.</param>
        /// <param name="outOrigin">Origin</param>
        /// <returns></returns>
        public UnitVector GetRelativeDirection(ProvidedDirectionType inDirectionType, out Point outOrigin)
        {
            var p = face.GetRelativeDirection(inDirectionType, out outOrigin);

            // Only the direction is flipped; the origin returned through outOrigin is left where
            // the face puts it.
            bool doReverse = false;
            if (inDirectionType == ProvidedDirectionType.InferedDirection && backSide)
            {
                doReverse = !doReverse;
            }

            if (isReversed)
            {
                doReverse = !doReverse;
            }

            if (doReverse)
            {
                p.Reverse();
            }

            return p;
        }

        #endregion

        #region IFrameProviderReference

        public IFrameRefProvider FrameRefProvider
        {
            get
            {
                return face;
            }
        }

        /// <summary>
        /// Determines if a Frame of the specific type is available.
        /// </summary>
        /// <param name="inFrameType">Type of the Frame.</param>
        /// <returns>
        ///   <c>true</c> if the Frame of the specific type is available; otherwise, <c>false</c>.
        /// </returns>
        public bool HasFrame(ProvidedFrameType inFrameType)
        {
            return face is not null && face.HasFrame(inFrameType);
        }

        /// <summary>
        /// Gets a Frame of the specific type as a relative coordinate system.
        /// Never return null.
        /// </summary>
        /// <param name="inFrameType">Type of the Frame.</param>
        /// <returns></returns>
        public Frame GetRelativeFrame(ProvidedFrameType inFrameType)
        {
            // A reference with no face yields the identity frame instead of throwing, unlike the
            // plane, axis and direction getters, which dereference face directly.
            if (face is null) return Frame.OXYZ;
            return face.GetRelativeFrame(inFrameType);
        }

        /// <summary>
        /// Gets a Frame of the specific type in absolute coordinates.
        /// </summary>
        /// <param name="inFrameType">Type of the Frame</param>
        /// <returns></returns>
        public Frame GetAbsoluteFrame(ProvidedFrameType inFrameType)
        {
            var currentCoordinateSystem = withFacesShape.AbsoluteDisplayPositioningFrame;
            var p = GetRelativeFrame(inFrameType);
            return currentCoordinateSystem.ToAbsolute(p);
        }

        #endregion

        #region IColorProviderReference

        /// <summary>
        /// Gets the color provider reference.
        /// </summary>
        /// <value>
        /// The color provider reference.
        /// </value>
        public IColorRefProvider ColorRefProvider
        {
            get
            {
                return face;
            }
        }

        /// <summary>
        /// Determines if a color is available.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if the color is available; otherwise, <c>false</c>.
        /// </returns>
        public bool HasColor()
        {
            return face is not null && face.HasColor();
        }

        /// <summary>
        /// Gets the color.
        /// </summary>
        /// <returns></returns>
        public Color GetColor()
        {
            // Dereferences face directly; HasColor guards the null case and should be called
            // first.
            return face.GetColor();
        }

        #endregion

        #region WithFacesShape

        /// <summary>
        /// Gets or sets the owner's shape providing the face.
        /// Can not be null.
        /// </summary>
        /// <value>The owner's shape providing the face.</value>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public IWithFacesShape WithFacesShape
        {
            get { return withFacesShape; }
            set { SetWithFacesShape(value, true); }
        }

        /// <summary>
        /// Sets the owner's shape providing the face.
        /// </summary>
        /// <param name="inValue">The owner's shape providing the face.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c> [in manage undo redo].</param>
        public void SetWithFacesShape(IWithFacesShape inValue, bool inManageUndoRedo)
        {
            // SetByReference assigns the value through the callback and, when inManageUndoRedo is
            // true, records the change so that it can be undone.
            this.SetByReference(withFacesShape, inValue, v =>
            {
                withFacesShape = v;
                OnPropertyChanged(nameof(WithFacesShape));
            }, nameof(WithFacesShape), inManageUndoRedo);
        }

        /// <summary>
        /// Sets the owner's shape providing the face, raw.
        /// </summary>
        /// <param name="inValue">The owner's shape providing the face.</param>
        public void SetWithFacesShapeRaw(IWithFacesShape inValue)
        {
            // The raw setter skips undo/redo and property-change notification, but still updates
            // the back-references from the old value to the new one.
            this.ModifyBackReferencesRaw(withFacesShape, inValue, nameof(WithFacesShape));
            withFacesShape = inValue;
        }

        private IWithFacesShape withFacesShape;

        #endregion

        #region Face

        /// <summary>
        /// Gets or sets the face.
        /// </summary>
        /// <value>The face.</value>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public IFace Face
        {
            get { return face; }
            set { SetFace(value, true); }
        }

        /// <summary>
        /// Sets the face.
        /// </summary>
        /// <param name="inValue">The face.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c> [in manage undo redo].</param>
        public void SetFace(IFace inValue, bool inManageUndoRedo)
        {
            this.SetByReference(face, inValue, v =>
            {
                face = v;
                OnPropertyChanged(nameof(Face));
            }, nameof(Face), inManageUndoRedo);
        }

        /// <summary>
        /// Sets the face, raw.
        /// </summary>
        /// <param name="inValue">The face.</param>
        public void SetFaceRaw(IFace inValue)
        {
            // Like SetWithFacesShapeRaw: back-references are kept consistent, with no undo record
            // and no notification.
            this.ModifyBackReferencesRaw(face, inValue, nameof(Face));
            face = inValue;
        }

        private IFace face;

        #endregion

        #region BackSide

        /// <summary>
        /// Gets or sets the back side of face.
        /// </summary>
        /// <value>The back side.</value>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public bool BackSide
        {
            get { return backSide; }
            set { SetBackSide(value, true); }
        }

        /// <summary>
        /// Sets the back side of face.
        /// </summary>
        /// <param name="inValue">The back side.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c> [in manage undo redo].</param>
        public void SetBackSide(bool inValue, bool inManageUndoRedo)
        {
            this.SetValue(backSide, inValue, v =>
            {
                backSide = v;
                OnPropertyChanged(nameof(BackSide));
            }, nameof(BackSide), inManageUndoRedo);
        }

        /// <summary>
        /// Sets the back side of face.
        /// </summary>
        /// <param name="inValue">The back side.</param>
        public void SetBackSide(bool inValue)
        {
            // Assigns the field only: no undo record, no notification.
            backSide = inValue;
        }

        private bool backSide;

        #endregion

        #region IsReversed

        /// <summary>
        /// Gets or sets a value indicating whether the face axis and normal are reversed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if reversed; otherwise, <c>false</c>.
        /// </value>
        [BooleanParameterType(Name = "FaceReference_IsReversed", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        public bool IsReversed
        {
            get { return isReversed; }
            set { SetIsReversed(value, true); }
        }

        /// <summary>
        /// Sets a value indicating whether the face axis and normal are reversed.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c> [in manage undo redo].</param>
        public void SetIsReversed(bool inValue, bool inManageUndoRedo)
        {
            this.SetValue(isReversed, inValue, v =>
            {
                isReversed = v;
                OnPropertyChanged(nameof(IsReversed));
            }, nameof(IsReversed), inManageUndoRedo);
        }

        /// <summary>
        /// Sets the indicating whether the face axis and normal are reversed.
        /// </summary>
        /// <param name="inValue">value</param>
        public void SetIsReversedRaw(bool inValue)
        {
            isReversed = inValue;
        }

        /// <summary>
        /// The is reversed
        /// </summary>
        private bool isReversed;

        #endregion

        #region Form

        #region CTOR

        /// <summary>
        /// Initializes a new instance of the <see cref="FaceReference" /> class.
        /// </summary>
        public FaceReference()
        {
            this.withFacesShape = null;
            this.face = null;
            this.backSide = false;
            this.isReversed = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FaceReference" /> class.
        /// </summary>
        /// <param name="inOwner">The owner.</param>
        /// <param name="inFace">The face.</param>
        /// <param name="inBackSide">if set to <c>true</c> [in back side].</param>
        /// <param name="inIsReversed">if set to <c>true</c> [reverse axis and normal].</param>
        public FaceReference(IWithFacesShape inOwner, IFace inFace, bool inBackSide = false, bool inIsReversed = false)
        {
            this.withFacesShape = inOwner;
            this.face = inFace;
            this.backSide = inBackSide;
            this.isReversed = inIsReversed;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FaceReference" /> class.
        /// </summary>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <param name="inReferenceModifications">The reference modifications.</param>
        public FaceReference(string inPropertyName, PropertyModifications inReferenceModifications)
            : base(inPropertyName, inReferenceModifications)
        {
            this.withFacesShape = null;
            this.face = null;
            this.backSide = false;
            this.isReversed = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FaceReference" /> class.
        /// </summary>
        private FaceReference(IReader inReader)
            : base(inReader)
        {
            inReader.ReadByReference<IWithFacesShape>(nameof(WithFacesShape), Editable, r => withFacesShape = r, ReferenceModifications);
            inReader.ReadByReference<IFace>(nameof(Face), Editable, r => face = r, ReferenceModifications);

            // Files written before format 1.0.11 carry no BackSide field, so nothing is read and
            // it defaults to false; reading it anyway would consume the next field's bytes and
            // shift every read after it.
            if (inReader.FileVersion.IsBefore(1, 0, 11))
            {
                this.backSide = false;
            }
            else
            {
                this.backSide = inReader.ReadBool(nameof(this.BackSide));
            }

            // IsReversed was added in format 1.0.38; older files stop before it, so the flag
            // defaults to false and the stream position stays aligned with what the file holds.
            if (inReader.FileVersion.IsBefore(1, 0, 38))
            {
                this.isReversed = false;
            }
            else
            {
                this.isReversed = inReader.ReadBool(nameof(IsReversed));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FaceReference"/> class.
        /// </summary>
        /// <param name="inFaceReference">The in face reference.</param>
        public FaceReference(FaceReference inFaceReference)
            : base(inFaceReference)
        {
            this.withFacesShape = inFaceReference.withFacesShape;
            this.face = inFaceReference.face;
            this.backSide = inFaceReference.backSide;
            this.isReversed = inFaceReference.isReversed;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FaceReference" /> class.
        /// </summary>
        /// <param name="inFaceReference">The in face reference.</param>
        /// <param name="inInfos">The in infos.</param>
        public FaceReference(FaceReference inFaceReference, CopyingInfos inInfos)
            : base(inFaceReference, inInfos)
        {
            // During a deep copy the shape and the face are mapped through the copy infos so the
            // clone points at the copied objects; without infos, or with a null value, the
            // original reference is shared.
            this.withFacesShape = (inInfos is not null && inFaceReference.withFacesShape is not null) ? inInfos.Copy(inFaceReference.withFacesShape) : inFaceReference.withFacesShape;
            this.face = (inInfos is not null && inFaceReference.face is not null) ? inInfos.Copy(inFaceReference.face) : inFaceReference.face;
            this.backSide = inFaceReference.backSide;
            this.isReversed = inFaceReference.isReversed;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Throws if withFacesShape is null. The face index is padded to three digits; for
            // example, index 7 appears as 007.
            return withFacesShape + " | " + withFacesShape.IndexOfFace(face).ToString("000") + " backSide =" + (backSide ? "true" : "false");
        }

        /// <summary>
        /// Determines whether the specified <see cref="Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // A non-FaceReference argument becomes null here, and Equals(FaceReference) returns
            // false for it.
            return Equals(obj as FaceReference);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // Combines the same fields that Equals compares, using identity hashes for the shape
            // and the face to match the reference comparison there.
            unchecked
            {
                var hash = RuntimeHelpers.GetHashCode(withFacesShape);
                hash = (hash * 397) ^ RuntimeHelpers.GetHashCode(face);
                hash = (hash * 397) ^ (backSide ? 1 : 0);
                hash = (hash * 397) ^ (isReversed ? 1 : 0);
                return hash;
            }
        }

        /// <summary>
        /// Gets the reference description.
        /// </summary>
        /// <returns></returns>
        protected override string GetReferenceDescription()
        {
            // Throws if the shape is null; the index comes from the shape's own list of faces.
            var index = withFacesShape.IndexOfFace(face);
            return string.Format(Resources.FaceReference_Description_F1, index);
        }

        /// <summary>
        /// Gets the target.
        /// </summary>
        /// <returns></returns>
        public override IReferenceable GetTarget()
        {
            return this.withFacesShape;
        }

        /// <summary>
        /// Creates a new identifier.
        /// </summary>
        /// <returns></returns>
        public override IReferenceableIdentifier CreateIdentifier()
        {
            // The identifier records all four fields, so the back-side and reversal choices are
            // kept in it as well.
            return new FaceIdentifier(this.withFacesShape, this.face, this.backSide, this.isReversed);
        }

        /// <summary>
        /// Gets the informations.
        /// </summary>
        /// <param name="inStringBuilder">The in string builder.</param>
        /// <returns></returns>
        public bool GetInformations(StringBuilder inStringBuilder)
        {
            if (face is null) return false;

            face.GetInformations(inStringBuilder);

            // With no shape, only the face's own information is appended, and the call still
            // counts as a success.
            if (withFacesShape is null) return true;

            FaceRenderingStats stats;
            // If the shape has no stats for this face, only the face's own information is written.
            if (withFacesShape.TryGetFaceStats(this.face, out stats) is false) return true;


            inStringBuilder.Append(Resources.Face_Index);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(stats.Index);
            inStringBuilder.Append(Environment.NewLine);

            inStringBuilder.Append(Resources.Face_Triangles);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FormatInts.FormatInteger(stats.TrianglesCount));
            inStringBuilder.Append(Environment.NewLine);

            inStringBuilder.Append(Resources.Face_Vertexes);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FormatInts.FormatInteger(stats.VertexesCount));
            inStringBuilder.Append(Environment.NewLine);

            inStringBuilder.Append(Resources.Face_Area);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FormatAreas.FormatArea(stats.Area, 2));
            inStringBuilder.Append(Environment.NewLine);

            return true;
        }

        /// <summary>
        /// Indexes the in collection.
        /// </summary>
        /// <returns></returns>
        public int IndexOfFace()
        {
            return withFacesShape.IndexOfFace(this.face);
        }

        /// <summary>
        /// Gets the list of <see cref="T:GalriVo.Base.Editables.IEditable" /> referenced by this instance.
        /// </summary>
        /// <returns>
        /// Returns the list of <see cref="T:GalriVo.Base.Editables.IEditable" /> referenced by this instance.
        /// </returns>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            // Base items come first, followed by the shape and the face; null fields are skipped.
            foreach (var item in base.GetReferencedItems())
            {
                yield return item;
            }


            if (withFacesShape is not null)
            {
                yield return withFacesShape;
            }

            if (face is not null)
            {
                yield return face;
            }
        }

        /// <summary>
        /// Determines whether the this instance is similar to another
        /// </summary>
        /// <param name="inOther">The other.</param>
        /// <returns>
        ///   <c>true</c> if the specified object is similar to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsSimilar(object inOther)
        {
            var reference = inOther as FaceReference;
            if (reference is null) return false;

            // Both the shape and the face are dereferenced here without a null check; the face
            // comparison is resolved relative to each side's owning shape.
            if (withFacesShape.ReferenceSimilar(reference.withFacesShape) is false) return false;
            if (face.ReferenceSimilar(reference.face, withFacesShape, reference.withFacesShape) is false) return false;
            if (backSide != reference.backSide) return false;
            if (isReversed != reference.isReversed) return false;

            return base.IsSimilar(reference);
        }

        /// <summary>
        /// Determines whether the specified <see cref="FaceReference"/> is equal to this instance.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="FaceReference"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(FaceReference other)
        {
            if (other is null) return false;
            // Shape and face are compared with == on interface types, so this is a
            // reference-identity check.
            if (withFacesShape != other.withFacesShape) return false;
            if (face != other.face) return false;
            if (backSide != other.backSide) return false;
            if (isReversed != other.isReversed) return false;
            return true;
        }

        /// <summary>
        /// Tries to force the equality with another
        /// </summary>
        /// <param name="inOther">The other.</param>
        /// <returns>
        ///   <c>true</c> if [is force equal to] [the specified in other]; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equalise(object inOther)
        {
            var reference = inOther as FaceReference;
            if (reference is null) return false;

            var modified = false;

            // Each difference goes through the public setters, so every field changed here creates
            // its own undo step and raises a property-changed notification.
            if (withFacesShape != reference.withFacesShape)
            {
                this.WithFacesShape = reference.withFacesShape;
                modified = true;
            }

            if (face != reference.face)
            {
                this.Face = reference.face;
                modified = true;
            }

            if (backSide != reference.backSide)
            {
                this.BackSide = reference.backSide;
                modified = true;
            }

            if (isReversed != reference.isReversed)
            {
                this.IsReversed = reference.isReversed;
                modified = true;
            }

            // Base fields are equalised as well, and the result reports whether anything changed
            // on either level.
            modified |= base.Equalise(inOther);

            return modified;
        }

        #endregion

        #region ISerializable elements

        /// <summary>
        /// Gets the known types.
        /// </summary>
        /// <returns></returns>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Called by the data contract serializer to resolve known types; it depends on
            // ApplicationContext.Current already being set up.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Gets the type identifier.
        /// </summary>
        /// <returns></returns>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Unique Identifier of the type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("09C1031A-F6B2-44F2-8A6B-B8D17A7850B0");

        /// <summary>
        /// Gets the instanciator that create an instance from reader.
        /// </summary>
        /// <returns>The instanciator that create an instance from reader..</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new FaceReference();
        }

        /// <summary>
        /// Gets the instanciator that create an instance from reader.
        /// </summary>
        /// <returns>The instanciator that create an instance from reader..</returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new FaceReference(reader);
        }

        /// <summary>
        /// Gets the known types.
        /// </summary>
        /// <returns></returns>
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(FaceReference) };
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Create a new clone of this instance
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            return new FaceReference(this);
        }

        /// <summary>
        /// Create a new deep copy of this instance
        /// </summary>
        /// <param name="inInfos">copying infos</param>
        public override object Copy(CopyingInfos inInfos)
        {
            return new FaceReference(this, inInfos);
        }

        #endregion

        #region IReplaceable Members

        /// <summary>
        /// Replaces the specific value by another
        /// </summary>
        /// <param name="inOther">The o.</param>
        /// <param name="inInfos">The in infos.</param>
        /// <returns></returns>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            var reference = inOther as FaceReference;
            if (reference is null) return false;
            // Nothing specific to FaceReference is replaced here; only the type is checked and the
            // rest is handed to the base.
            return base.Replace(reference, inInfos);
        }

        /// <summary>
        /// Replaces the reference.
        /// </summary>
        /// <param name="inOld">The in old.</param>
        /// <param name="inNew">The in new.</param>
        /// <param name="inInfos">The in infos.</param>
        /// <returns></returns>
        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            var modified = false;

            // Each replacement goes through the undo-aware setters, and the flag decides whether
            // undo is recorded. Both fields are always tried, because | does not short-circuit.
            modified |= inInfos.Replace(this, withFacesShape, inOld, inNew, (v, b) => SetWithFacesShape(v, b));
            modified |= inInfos.Replace(this, face, inOld, inNew, (v, b) => SetFace(v, b));

            // The non-short-circuit | also makes sure the base references are replaced even when
            // this level already changed something.
            return modified | base.ReplaceReference(inOld, inNew, inInfos);
        }

        #endregion

        #region Writer

        /// <summary>
        /// Writes this instance to specified serializer.
        /// </summary>
        /// <param name="inWriter">The serializer.</param>
        /// <returns>the serialized size</returns>
        protected override long WriteRaw(IWriter inWriter)
        {
            // The field order written here is the order ReadRaw and the reader constructor expect;
            // adding a field means appending it and gating its read on a new file version.
            var size = base.WriteRaw(inWriter);
            size += inWriter.WriteByReference(nameof(WithFacesShape), withFacesShape);
            size += inWriter.WriteByReference(nameof(Face), face);
            size += inWriter.WriteBool(nameof(BackSide), backSide);
            size += inWriter.WriteBool(nameof(IsReversed), isReversed);
            return size;
        }

        /// <summary>
        /// Reads the data from specified serializer, to initialize this instance.
        /// </summary>
        /// <param name="inReader">The serializer.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            inReader.ReadByReference<IWithFacesShape>(nameof(WithFacesShape), Editable, r => withFacesShape = r, ReferenceModifications);
            inReader.ReadByReference<IFace>(nameof(Face), Editable, r => face = r, ReferenceModifications);

            // Must stay in step with the reading constructor and with WriteRaw: the version gates
            // and the field order (shape, face, BackSide, IsReversed) have to match exactly, or
            // loading older and newer files falls out of alignment.
            if (inReader.FileVersion.IsBefore(1, 0, 11))
            {
                this.backSide = false;
            }
            else
            {
                this.backSide = inReader.ReadBool(nameof(this.BackSide));
            }

            if (inReader.FileVersion.IsBefore(1, 0, 38))
            {
                this.isReversed = false;
            }
            else
            {
                this.isReversed = inReader.ReadBool(nameof(IsReversed));
            }
        }

        #endregion
        #endregion

    }
}
