using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Constraints;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.UI;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Scenes
{
	/// <summary>
	/// Defines a SceneObject that has a position
	/// </summary>
	[DataContract]
	[KnownType("GetKnownType")]
	public abstract class PositionableSceneObject : SceneObject, IPositionableSceneObject
	{
		#region Fields

		private const PropertyModifications FramePM = PropertyModifications.Frame;

		private FrameRef frame;
		private Frame? displayFrame;
		private Range3D? relativeBox;

		#endregion

		#region Unit

		/// <summary>
		/// True if the current type of ISceneObject is a Spatial Mapping SceneObject Result,
		/// False otherwise
		/// </summary>
		public virtual bool IsSpatialMappingResult => false;

		#endregion

		#region Compute

		/// <summary>
		/// Absolute Box
		/// </summary>
		public abstract Range3D ComputeBox();

		/// <summary>
		/// Retrieves the oriented box corresponding to the current scene object expressed in the Default Local Positioning Frame
		/// </summary>
		/// <param name="inFrame">Reference frame</param>
		public abstract Range3D ComputeOrientedBox(Frame inFrame);

		#endregion

		#region Geometry Providers

		/// <summary>
		/// Kinds of geometry provided by the current scene object
		/// </summary>
		public override GeometryProviderTypes GeometryTypes => GeometryProviderTypes.Axis | GeometryProviderTypes.Plane | GeometryProviderTypes.Point | GeometryProviderTypes.Layer;

		#endregion

		#region Plane Providers

		/// <summary>
		/// Indicates if the current scene object provide a plane of the specified kind
		/// </summary>
		/// <param name="inPlaneType">Plane type</param>
		public virtual bool HasPlane(ProvidedPlaneType inPlaneType)
		{
			switch (inPlaneType)
			{
				case ProvidedPlaneType.BoxPositiveX:
				case ProvidedPlaneType.BoxNegativeX:
				case ProvidedPlaneType.BoxPositiveY:
				case ProvidedPlaneType.BoxNegativeY:
				case ProvidedPlaneType.BoxPositiveZ:
				case ProvidedPlaneType.BoxNegativeZ:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Returns the plane of the specified kind relative to box
		/// </summary>
		/// <param name="inPlaneType">Plane type</param>
		public virtual Plane GetRelativePlane(ProvidedPlaneType inPlaneType)
		{
			var box = GetRelativeBox();
			switch (inPlaneType)
			{
				case ProvidedPlaneType.BoxPositiveX:
					// Each face plane sits half the span from the center along its axis and faces
					// outward. For example, a box centered at 0 with XSpan 4 gives a +X plane at
					// x=2 with normal +X.
					return new Plane(box.Center + (UnitVector.VX * (box.XSpan / 2.0)), UnitVector.VX);
				case ProvidedPlaneType.BoxNegativeX:
					return new Plane(box.Center - (UnitVector.VX * (box.XSpan / 2.0)), -UnitVector.VX);
				case ProvidedPlaneType.BoxPositiveY:
					return new Plane(box.Center + (UnitVector.VY * (box.YSpan / 2.0)), UnitVector.VY);
				case ProvidedPlaneType.BoxNegativeY:
					return new Plane(box.Center - (UnitVector.VY * (box.YSpan / 2.0)), -UnitVector.VY);
				case ProvidedPlaneType.BoxPositiveZ:
					return new Plane(box.Center + (UnitVector.VZ * (box.ZSpan / 2.0)), UnitVector.VZ);
				case ProvidedPlaneType.BoxNegativeZ:
					return new Plane(box.Center - (UnitVector.VZ * (box.ZSpan / 2.0)), -UnitVector.VZ);
				default:
					// For unsupported plane types, a fixed Oxy plane is returned instead of
					// throwing. Call HasPlane first to check support.
					return Plane.Oxy;
			}
		}

		/// <summary>
		/// Returns the plane of the specified kind relative to box
		/// </summary>
		/// <param name="inPlaneType">Plane type</param>
		public virtual Plane GetAbsolutePlane(ProvidedPlaneType inPlaneType)
		{
			return AbsoluteDisplayPositioningFrame.ToAbsolute(GetRelativePlane(inPlaneType));
		}

		/// <summary>
		/// Gets the bounded plane of the specified kind relative to box
		/// </summary>
		/// <param name="inPlaneType">Plane type</param>
		/// <param name="inLinearTolerance">The linear tolerance</param>
		/// <param name="inAngularTolerance">The angular tolerance</param>
		public virtual BoundedPlane GetRelativeBoundedPlane(ProvidedPlaneType inPlaneType, double inLinearTolerance, double inAngularTolerance)
		{
			var box = GetRelativeBox();
			switch (inPlaneType)
			{
				case ProvidedPlaneType.BoxPositiveX:
					// The 2D bounds are half-spans of the two axes lying in the face. For an X
					// face, u runs along Y and v along Z. For example, YSpan 6 gives u from -3 to
					// 3. The tolerance parameters are not used here.
					return new BoundedPlane(box.Center + (UnitVector.VX * (box.XSpan / 2.0)), UnitVector.VX, new Range2D(-box.YSpan / 2.0, box.YSpan / 2.0, -box.ZSpan / 2.0, box.ZSpan / 2.0));
				case ProvidedPlaneType.BoxNegativeX:
					return new BoundedPlane(box.Center - (UnitVector.VX * (box.XSpan / 2.0)), -UnitVector.VX, new Range2D(-box.YSpan / 2.0, box.YSpan / 2.0, -box.ZSpan / 2.0, box.ZSpan / 2.0));
				case ProvidedPlaneType.BoxPositiveY:
					return new BoundedPlane(box.Center + (UnitVector.VY * (box.YSpan / 2.0)), UnitVector.VY, new Range2D(-box.XSpan / 2.0, box.XSpan / 2.0, -box.ZSpan / 2.0, box.ZSpan / 2.0));
				case ProvidedPlaneType.BoxNegativeY:
					return new BoundedPlane(box.Center - (UnitVector.VY * (box.YSpan / 2.0)), -UnitVector.VY, new Range2D(-box.XSpan / 2.0, box.XSpan / 2.0, -box.ZSpan / 2.0, box.ZSpan / 2.0));
				case ProvidedPlaneType.BoxPositiveZ:
					return new BoundedPlane(box.Center + (UnitVector.VZ * (box.ZSpan / 2.0)), UnitVector.VZ, new Range2D(-box.XSpan / 2.0, box.XSpan / 2.0, -box.YSpan / 2.0, box.YSpan / 2.0));
				case ProvidedPlaneType.BoxNegativeZ:
					return new BoundedPlane(box.Center - (UnitVector.VZ * (box.ZSpan / 2.0)), -UnitVector.VZ, new Range2D(-box.XSpan / 2.0, box.XSpan / 2.0, -box.YSpan / 2.0, box.YSpan / 2.0));
				default:
					return BoundedPlane.Oxy;
			}
		}

		/// <summary>
		/// Gets the bounded plane of the specified kind relative to box
		/// </summary>
		/// <param name="inPlaneType">Plane type</param>
		/// <param name="inLinearTolerance">The linear tolerance</param>
		/// <param name="inAngularTolerance">The angular tolerance</param>
		public virtual BoundedPlane GetAbsoluteBoundedPlane(ProvidedPlaneType inPlaneType, double inLinearTolerance, double inAngularTolerance) => GetRelativeBoundedPlane(inPlaneType, inLinearTolerance, inAngularTolerance).ToAbsolute(AbsoluteDisplayPositioningFrame);

		#endregion

		#region Point Providers

		/// <summary>
		/// Indicates if the current scene object provide a point of the specified kind
		/// </summary>
		/// <param name="inPointType">Point type</param>
		public virtual bool HasPoint(ProvidedPointType inPointType)
		{
			switch (inPointType)
			{
				case ProvidedPointType.OOO:
				case ProvidedPointType.XOO:
				case ProvidedPointType.OYO:
				case ProvidedPointType.OOZ:
				case ProvidedPointType.XYO:
				case ProvidedPointType.XOZ:
				case ProvidedPointType.OYZ:
				case ProvidedPointType.XYZ:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Returns the point of the specified kind relative to box
		/// </summary>
		/// <param name="inPointType">Point type</param>
		public virtual Point GetAbsolutePoint(ProvidedPointType inPointType)
		{
			return AbsoluteDisplayPositioningFrame.ToAbsolute(GetRelativePoint(inPointType));
		}

		/// <summary>
		/// Returns the point of the specified kind relative to box
		/// </summary>
		/// <param name="inPointType">Point type</param>
		public virtual Point GetRelativePoint(ProvidedPointType inPointType)
		{
			// Point types map to box corners. Each X, Y or Z letter picks the maximum on that
			// axis, and O picks the minimum.
			return GetRelativeBox().GetCorner(Convert(inPointType));
		}

		private Range3D.Corners Convert(ProvidedPointType inPointType)
		{
			switch (inPointType)
			{
				case ProvidedPointType.OOO:
					return Range3D.Corners.Min;
				case ProvidedPointType.XOO:
					return Range3D.Corners.X;
				case ProvidedPointType.OYO:
					return Range3D.Corners.Y;
				case ProvidedPointType.OOZ:
					return Range3D.Corners.Z;
				case ProvidedPointType.XYO:
					// The corner flags combine, so XYO picks the maximum on X and Y and the
					// minimum on Z.
					return Range3D.Corners.X | Range3D.Corners.Y;
				case ProvidedPointType.XOZ:
					return Range3D.Corners.X | Range3D.Corners.Z;
				case ProvidedPointType.OYZ:
					return Range3D.Corners.Y | Range3D.Corners.Z;
				case ProvidedPointType.XYZ:
					return Range3D.Corners.X | Range3D.Corners.Y | Range3D.Corners.Z;
				default:
					// Unknown point types fall back to the minimum corner.
					return Range3D.Corners.Min;
			}
		}

		#endregion

		#region Axis Providers

		/// <summary>
		/// Indicates if the current scene object provide a axis of the specified kind
		/// </summary>
		/// <param name="inAxisType">Axis type</param>
		public virtual bool HasAxis(ProvidedAxisType inAxisType) => inAxisType != ProvidedAxisType.None;

		/// <summary>
		/// Returns the axis of the specified kind relative to box
		/// </summary>
		/// <param name="inAxisType">axis type</param>
		public virtual Axis GetRelativeAxis(ProvidedAxisType inAxisType)
		{
			var box = GetRelativeBox();
			switch (inAxisType)
			{
				case ProvidedAxisType.FrontTop:
					// Axes run along box edges. Front means the minimum Y, Back the maximum Y, Top
					// the maximum Z and Bottom the minimum Z. Each axis starts at the edge's
					// minimum-side corner.
					return new Axis(box.GetCorner(Convert(ProvidedPointType.OOZ)), UnitVector.VX);
				case ProvidedAxisType.FrontBottom:
					return new Axis(box.GetCorner(Convert(ProvidedPointType.OOO)), UnitVector.VX);
				case ProvidedAxisType.FrontLeft:
					return new Axis(box.GetCorner(Convert(ProvidedPointType.OOO)), UnitVector.VZ);
				case ProvidedAxisType.FrontRight:
					return new Axis(box.GetCorner(Convert(ProvidedPointType.XOO)), UnitVector.VZ);
				case ProvidedAxisType.BackTop:
					return new Axis(box.GetCorner(Convert(ProvidedPointType.OYZ)), UnitVector.VX);
				case ProvidedAxisType.BackBottom:
					return new Axis(box.GetCorner(Convert(ProvidedPointType.OYO)), UnitVector.VX);
				case ProvidedAxisType.BackLeft:
					return new Axis(box.GetCorner(Convert(ProvidedPointType.OYO)), UnitVector.VZ);
				case ProvidedAxisType.BackRight:
					return new Axis(box.GetCorner(Convert(ProvidedPointType.XYO)), UnitVector.VZ);
				case ProvidedAxisType.MiddleTopLeft:
					return new Axis(box.GetCorner(Convert(ProvidedPointType.OOZ)), UnitVector.VY);
				case ProvidedAxisType.MiddleTopRight:
					return new Axis(box.GetCorner(Convert(ProvidedPointType.XOZ)), UnitVector.VY);
				case ProvidedAxisType.MiddleBottomLeft:
					return new Axis(box.GetCorner(Convert(ProvidedPointType.OOO)), UnitVector.VY);
				case ProvidedAxisType.MiddleBottomRight:
					return new Axis(box.GetCorner(Convert(ProvidedPointType.XOO)), UnitVector.VY);
				default:
					return Axis.OZ;
			}
		}

		/// <summary>
		/// Returns the axis of the specified kind relative to box
		/// </summary>
		/// <param name="inAxisType">axis type</param>
		public virtual Axis GetAbsoluteAxis(ProvidedAxisType inAxisType)
		{
			return AbsoluteDisplayPositioningFrame.ToAbsolute(GetRelativeAxis(inAxisType));
		}

		/// <summary>
		/// Returns the bounded axis of the specified kind relative to box
		/// </summary>
		/// <param name="inAxisType">axis type</param>
		/// <param name="inLinearTolerance">The linear tolerance</param>
		/// <param name="inAngularTolerance">The angular tolerance</param>
		public virtual BoundedAxis GetRelativeBoundedAxis(ProvidedAxisType inAxisType, double inLinearTolerance, double inAngularTolerance)
		{
			var box = GetRelativeBox();
			switch (inAxisType)
			{
				case ProvidedAxisType.FrontTop:
					// The range starts at the start point, which is the edge's minimum-side box
					// corner, and runs one span along the axis. For example, XSpan 4 gives 0 to 4
					// from the corner.
					return new BoundedAxis(box.GetCorner(Convert(ProvidedPointType.OOZ)), UnitVector.VX, new Range1D(0.0, box.XSpan));
				case ProvidedAxisType.FrontBottom:
					return new BoundedAxis(box.GetCorner(Convert(ProvidedPointType.OOO)), UnitVector.VX, new Range1D(0.0, box.XSpan));
				case ProvidedAxisType.FrontLeft:
					return new BoundedAxis(box.GetCorner(Convert(ProvidedPointType.OOO)), UnitVector.VZ, new Range1D(0.0, box.ZSpan));
				case ProvidedAxisType.FrontRight:
					return new BoundedAxis(box.GetCorner(Convert(ProvidedPointType.XOO)), UnitVector.VZ, new Range1D(0.0, box.ZSpan));
				case ProvidedAxisType.BackTop:
					return new BoundedAxis(box.GetCorner(Convert(ProvidedPointType.OYZ)), UnitVector.VX, new Range1D(0.0, box.XSpan));
				case ProvidedAxisType.BackBottom:
					return new BoundedAxis(box.GetCorner(Convert(ProvidedPointType.OYO)), UnitVector.VX, new Range1D(0.0, box.XSpan));
				case ProvidedAxisType.BackLeft:
					return new BoundedAxis(box.GetCorner(Convert(ProvidedPointType.OYO)), UnitVector.VZ, new Range1D(0.0, box.ZSpan));
				case ProvidedAxisType.BackRight:
					return new BoundedAxis(box.GetCorner(Convert(ProvidedPointType.XYO)), UnitVector.VZ, new Range1D(0.0, box.ZSpan));
				case ProvidedAxisType.MiddleTopLeft:
					return new BoundedAxis(box.GetCorner(Convert(ProvidedPointType.OOZ)), UnitVector.VY, new Range1D(0.0, box.YSpan));
				case ProvidedAxisType.MiddleTopRight:
					return new BoundedAxis(box.GetCorner(Convert(ProvidedPointType.XOZ)), UnitVector.VY, new Range1D(0.0, box.YSpan));
				case ProvidedAxisType.MiddleBottomLeft:
					return new BoundedAxis(box.GetCorner(Convert(ProvidedPointType.OOO)), UnitVector.VY, new Range1D(0.0, box.YSpan));
				case ProvidedAxisType.MiddleBottomRight:
					return new BoundedAxis(box.GetCorner(Convert(ProvidedPointType.XOO)), UnitVector.VY, new Range1D(0.0, box.YSpan));
				default:
					return BoundedAxis.OZ;
			}
		}

		#endregion

		#region Frame Providers

		/// <summary>
		/// Indicates if the current scene object provide a Frame of the specified kind
		/// </summary>
		/// <param name="inFrameType">Frame type</param>
		public bool HasFrame(ProvidedFrameType inFrameType) => frame != null;

		/// <summary>
		/// Returns the Frame of the specified kind relative to box
		/// </summary>
		/// <param name="inFrameType">Frame type</param>
		public Frame GetRelativeFrame(ProvidedFrameType inFrameType) => frame.Fr;

		#endregion

		#region Frame heritance

		/// <summary>
		/// Gets or sets the position frame of the object
		/// </summary>
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public FrameRef Frame
		{
			get
			{
				return this.frame;
			}
			set
			{
				this.SetFrame(value, true);
			}
		}

		/// <summary>
		/// Sets the frame of the current scene object
		/// </summary>
		/// <param name="inValue">Frame reference</param>
		/// <param name="inManageUndoRedo">True to manage undo/redo, false otherwise</param>
		public void SetFrame(FrameRef inValue, bool inManageUndoRedo)
		{
			// The back-reference update and the undo/redo recording are done by SetByReference.
			// The callback only stores the value and raises the change.
			this.SetByReference(this.frame, inValue, v =>
			{
				this.frame = v;
				OnPropertyChanged("Frame", FramePM);
			}, "Frame", FramePM, inManageUndoRedo);
		}

		/// <summary>
		/// Sets the frame of the current scene object
		/// </summary>
		/// <param name="inValue">Frame reference</param>
		public void SetFrameRaw(FrameRef inValue)
		{
			// Back references are moved from the old frame to the new one without recording
			// undo/redo or raising a property change. The constructors rely on this.
			this.ModifyBackReferencesRaw(this.frame, inValue, "Frame", FramePM);
			this.frame = inValue;
		}

		/// <summary>
		/// Gets or sets the position frame id of the object
		/// </summary>
		[DataMember(Name = "FrId")]
		public int FrameId
		{
			get
			{
				// -1 is used as the "no frame" id.
				if (this.frame == null)
					return -1;
				else
					return this.frame.RefId;
			}
			set
			{
				// During deserialization the frame is resolved from its reference id through the
				// callback. -1 is what the getter writes when there is no frame.
				ResolveReference(value, frame, r => frame = (FrameRef)r, "Frame", FramePM);
			}
		}
		#endregion
		#region Display Frame
		/// <summary>
		/// The display frame (for display purpose only)
		/// </summary>
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public Frame? DisplayFrame
		{
			get { return displayFrame; }
			set
			{
				// Only the display is notified; the positioning frame reference and the undo
				// history are left untouched.
				displayFrame = value;
				Handle?.OnPropertyChanged(nameof(DisplayFrame), PropertyModifications.OpenGLDisplayProperties);
			}
		}

		/// <summary>
		/// Sets the display frame from the displayable
		/// </summary>
		public void SetDisplayFrameFromDisplay(Frame? inDisplayFrame)
		{
			// Stores the value without notifying, so a frame coming from the display does not
			// trigger another display update.
			displayFrame = inDisplayFrame;
		}
		#endregion

		#region Positioning Frame

		/// <summary>
		/// Gets the default Local Positioning Frame
		/// </summary>
		public override Frame PositioningFrame
		{
			get
			{
				// Falls back to the base frame when no frame reference is set, for example after
				// Unreference.
				if (this.frame != null)
					return this.frame.Fr;
				else
					return base.PositioningFrame;
			}
		}

		/// <summary>
		/// Display position frame for the current scene object
		/// </summary>
		public override Frame DisplayPositioningFrame
		{
			get
			{
				// Order of precedence: the display frame, then the frame reference, then the base
				// value.
				if (displayFrame.HasValue) return displayFrame.Value;
				else if (this.frame != null)
					return this.frame.Fr;
				return base.DisplayPositioningFrame;
			}
		}

		/// <summary>
		/// Returns the bounding box in Local Coordinates System
		/// </summary>
		public Range3D GetRelativeBox()
		{
			if (this.IsGhost)
				return Range3D.Empty;

			// The box is computed lazily and cached until a reference change clears it. Ghost
			// objects never fill the cache and always report an empty box.
			if (!this.relativeBox.HasValue)
				this.relativeBox = this.ComputeBox();

			return this.relativeBox.Value;
		}

		/// <summary>
		/// Returns the bounding box in specified the Local Coordinates System
		/// </summary>
		public Range3D GetRelativeBox(Frame inDestinationFrame)
		{
			var relativeBox = this.GetRelativeBox();
			// An empty box is returned as is, because moving the corners of an empty range would
			// give meaningless coordinates.
			if (relativeBox.IsEmpty)
				return Range3D.Empty;

			// Each of the eight box corners is taken to absolute space and then into the
			// destination frame. The axis-aligned hull of the moved corners is returned, so a
			// rotated frame gives a box at least as large as the original.
			var oppos = this.AbsoluteDisplayPositioningFrame;
			var corners = relativeBox.GetCorners();
			for (int i = 0; i < corners.Length; i++)
			{
				var p = oppos.ToAbsolute(corners[i]);
				corners[i] = inDestinationFrame.ToRelative(p);
			}
			return new Range3D(corners);
		}

		/// <summary>
		/// Gets the oriented box corresponding to the current scene object expressed in the specified frame Positioning Frame.
		/// </summary>
		public virtual OrientedBox3D GetOrientedBox()
		{
			if (this.IsGhost)
				return new OrientedBox3D(GalriVo.Base.Geometry.Frame.OXYZ, Range3D.Empty);

			return new OrientedBox3D(this.AbsoluteDisplayPositioningFrame, this.GetRelativeBox());
		}

		/// <summary>
		/// Return the absolute bounding box of the current scene object
		/// </summary>
		public Range3D GetAbsoluteBox()
		{
			if (this.IsGhost)
				return Range3D.Empty;

			return this.GetRelativeBox().ToAbsolute(this.AbsoluteDisplayPositioningFrame);
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		protected PositionableSceneObject()
		{
			this.SetFrameRaw(new BasicFrameRef(GalriVo.Base.Geometry.Frame.OXYZ));
			this.relativeBox = null;
			this.displayFrame = null;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		protected internal PositionableSceneObject(Guid inIdentifier) : base(inIdentifier)
		{
			this.SetFrameRaw(new BasicFrameRef(GalriVo.Base.Geometry.Frame.OXYZ));
			this.relativeBox = null;
			this.displayFrame = null;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		protected PositionableSceneObject(FrameRef inFrame)
		{
			this.SetFrameRaw(inFrame);
			this.relativeBox = null;
			this.displayFrame = null;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		protected PositionableSceneObject(IReader inReader) : base(inReader)
		{
			inReader.ReadByReference<FrameRef>("Frame", this, (r) => frame = r, FramePM);
			// The cached box is restored from the stream, so it is not recomputed on load. The
			// display frame is never saved and always starts unset.
			this.relativeBox = inReader.ReadReadableNullableStruct<Range3D>("relativeBox");
			this.displayFrame = null;
		}

		/// <summary>
		/// Cloning constructor.
		/// </summary>
		/// <param name="inPositionableSceneObject">instance to clone</param>
		/// <param name="inInfos">Copy informations</param>
		protected PositionableSceneObject(PositionableSceneObject inPositionableSceneObject, CopyingInfos inInfos) : base(inPositionableSceneObject, inInfos)
		{
			// Copies the frame only when copy infos are given and a frame exists; otherwise the
			// copy shares the source's frame reference.
			this.SetFrameRaw(inInfos != null && inPositionableSceneObject.frame != null ?
				inInfos.Copy(inPositionableSceneObject.frame) : inPositionableSceneObject.frame);
			// The cached box is kept from the source, since the box is relative and the geometry
			// is the same.
			this.relativeBox = inPositionableSceneObject.relativeBox;
			this.displayFrame = null;
		}

		/// <summary>
		/// Cloning constructor.
		/// </summary>
		/// <param name="inPositionableSceneObject">instance to clone</param>
		/// <param name="inInfos">Occurrencing informations</param>
		protected PositionableSceneObject(PositionableSceneObject inPositionableSceneObject, PositionableSceneObjectOccurrencingInfos inInfos) : base(inPositionableSceneObject, inInfos)
		{
			// An occurrence may supply its own frame; otherwise it shares the source's frame.
			this.SetFrameRaw(inInfos.Frame != null ? inInfos.Frame : inPositionableSceneObject.frame);
			this.relativeBox = inPositionableSceneObject.relativeBox;
			this.displayFrame = null;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		protected PositionableSceneObject(IDocument inDocument, IPositionableSceneObjectMacroAction inMacroAction) : base(inDocument, inMacroAction)
		{
			// The frame reference is built by the macro action's frame step within the given
			// document.
			FrameRef frameRef = inMacroAction.FrameMacroAction.CreateFrameRef(inDocument);
			this.SetFrameRaw(frameRef);
			this.relativeBox = null;
			this.displayFrame = null;
		}
		#endregion

		#region Base methods overriden

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object. </param>
		/// <returns>
		/// true if the specified object  is equal to the current object; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			return Equals(obj as PositionableSceneObject);
		}

		/// <summary>
		/// Creates an identifier for current scene object
		/// </summary>
		public override IReferenceableIdentifier CreateIdentifier()
		{
			return new PositionableSceneObjectIdentifier(this, false);
		}

		/// <summary>
		/// Unreference all items
		/// </summary>
		public override void Unreference(bool inManageUndoRedo)
		{
			// The frame is cleared before the base unreference runs, so the frame's back reference
			// is removed first.
			SetFrame(null, inManageUndoRedo);
			base.Unreference(inManageUndoRedo);
		}

		/// <summary>
		/// Notify current item that another IEditable has changed
		/// </summary>
		/// <param name="inDeepPropertyChange">Tells if one of the parent property value has changed</param>
		/// <param name="inModifications">type of property changed of the inherited class</param>
		/// <param name="inBackReference">back reference of modified IEditable</param>
		/// <returns>Expected property modifications that will be modified after this action</returns>
		public override PropertyModifications NotifyReferenceableChanged(DeepPropertyChange inDeepPropertyChange, PropertyModifications inModifications, BackReference inBackReference)
		{
			// The cached relative box is dropped when display properties change, or when a frame
			// change arrives through the Parent back reference. The next GetRelativeBox call then
			// recomputes it through ComputeBox.
			if (inModifications.Contains(PropertyModifications.OpenGLDisplayProperties) || (inModifications.Contains(FramePM) && inBackReference.IsProperty(nameof(Parent))))
				relativeBox = null;

			if (inModifications.Contains(FramePM))
			{
				// A frame change on this object's own Frame reference is raised again as a Frame
				// property change here. It returns OpenGLDisplayProperties directly instead of
				// passing on to the base handler.
				if (inBackReference.IsProperty(nameof(Frame)))
				{
					OnPropertyChanged(nameof(Frame), FramePM);
					return PropertyModifications.OpenGLDisplayProperties;
				}
			}
			return base.NotifyReferenceableChanged(inDeepPropertyChange, inModifications, inBackReference);
		}
		#endregion

		#region Constraints management
		/// <summary>
		/// True if the current IConstrainable can be constrained (IConstrainableGroup or object is in a constrained or physical context).
		/// False otherwise.
		/// </summary>
		public bool IsConstrainable => this.Frame is IConstrainsProvider;

		/// <summary>
		/// Gets the constraints provider
		/// </summary>
		public IConstrainsProvider ConstrainsProvider => this.Frame as IConstrainsProvider;

		/// <summary>
		/// Returns true if the current mechanical context contains inConstrainable.
		/// </summary>
		/// <param name="inConstrainable">Constrainable to test.</param>
		public virtual bool Contains(IConstrainable inConstrainable) => false;

		/// <summary>
		/// Constrains the constrainable in the specified frames with the specified constraints
		/// </summary>
		/// <param name="inFrame">The frame expressed in the constraint context the object have to match</param>
		/// <param name="inConstraints">The constraints to respect</param>
		/// <param name="inSolve">True if the constrainable must be constrained right after being added to the constractor (default value), false if the solving have to be done later by using ConstraintManager.Solve() method</param>
		public void Constrain(Frame inFrame, IEnumerable<IConstraint> inConstraints, bool inSolve)
		{
			IUndoRedoManager um = null;
			bool newFrame = false;

			var positioning = frame as PositioningFrame;
			if (positioning == null)
			{
				um = UndoRedoManager;
				// A list action is opened only when recording is on and the manager can take an
				// action. That way, replacing the frame and updating the constraints undo together
				// as one step. newFrame records whether it was opened, so it is closed exactly
				// once below.
				var action = UndoRedoRecording && um != null && um.CanPushAction();
				if (action)
				{
					newFrame = um.OpenListAction();
				}
				// A plain frame reference is replaced by a PositioningFrame built from the
				// requested frame before constraints can be applied. Later calls reuse it.
				positioning = new PositioningFrame(inFrame);
				Frame = positioning;
			}
			// Runs on both paths, whether or not a new frame was just created, so the constraints
			// are always applied. Solving happens immediately only when inSolve is true.
			positioning.Update(inFrame, inConstraints, inSolve);
			if (newFrame)
			{
				um.CloseListAction();
			}
		}

		/// <summary>
		/// The constrainable frame
		/// </summary>
		public Frame ConstraintFrame
		{
			get
			{
				var refFrame = this.Frame;
				// Without a frame, the identity frame OXYZ is reported.
				if (refFrame == null)
					return GalriVo.Base.Geometry.Frame.OXYZ;
				return refFrame.Fr;
			}
			set
			{
				var locationProvider = this.Frame as IConstrainsProvider;
				// Setting has no effect unless the frame is a constraints provider.
				if (locationProvider != null) locationProvider.Frame = value;
			}
		}

		/// <summary>
		/// Sets the constraint frame of the current constrainable
		/// </summary>
		/// <param name="inValue">Frame to set</param>
		/// <param name="inManageUndoRedo">True to manage undo / redo, false otherwise</param>
		public void SetConstraintFrame(Frame inValue, bool inManageUndoRedo)
		{
			var locationProvider = this.Frame as IConstrainsProvider;
			if (locationProvider != null) locationProvider.SetFrame(inValue, inManageUndoRedo);
		}

		/// <summary>
		/// The constrainable frame without undo / redo activation
		/// </summary>
		public Frame ConstraintFrameRaw
		{
			set
			{
				var locationProvider = this.Frame as IConstrainsProvider;
				if (locationProvider != null) locationProvider.SetFrameRaw(value);
			}
		}
		#endregion

		#region Accessors

		/// <summary>
		/// This instance.
		/// </summary>
		public ISceneObject BodyTag => this;

		#endregion

		#region Positioning Edition
		/// <summary>
		/// Starts updating PositioningFrame
		/// </summary>
		public void StartEditPositioning()
		{
			var pframe = frame as PositioningFrame;
			if (pframe == null)
				return;

			// Solving is suspended while positioning is being edited, and EndEditPositioning turns
			// it back on. Both do nothing when the frame is not a PositioningFrame.
			pframe.NeedsSolve = false;
		}
		/// <summary>
		/// End updating PositioningFrame
		/// </summary>
		public void EndEditPositioning()
		{
			var pframe = frame as PositioningFrame;
			if (pframe == null)
				return;

			pframe.NeedsSolve = true;
		}

		/// <summary>
		/// Clears the constraints of the positioning frame
		/// </summary>
		public void ClearPositioningConstraints()
		{
			var pframe = frame as PositioningFrame;
			if (pframe == null)
				return;

			// NeedsSolve is set before the list is cleared, so the next solve runs after the
			// removal.
			pframe.NeedsSolve = true;
			pframe.ClearConstraints();
		}

		/// <summary>
		/// Replaces the constraints of the positioning frame
		/// </summary>
		/// <param name="inConstraints">constraints</param>
		public void ReplaceConstraints(IEnumerable<Constraint> inConstraints)
		{
			var pframe = frame as PositioningFrame;
			if (pframe == null)
			{
				// Wraps the current frame reference in a PositioningFrame and installs it through
				// the Frame setter, so the swap is recorded for undo/redo.
				pframe = new PositioningFrame(frame);
				Frame = pframe;
			}

			// NeedsSolve is set before the constraint list changes, so the next solve picks up the
			// new constraints.
			pframe.NeedsSolve = true;
			pframe.ReplaceConstraints(inConstraints);
		}

		/// <summary>
		/// adds the constraint to the positioning frame
		/// </summary>
		/// <param name="inConstraint">constraint to add</param>
		public void AddPositioningConstraint(IConstraint inConstraint)
		{
			var pframe = frame as PositioningFrame;
			if (pframe == null)
			{
				pframe = new PositioningFrame(frame);
				Frame = pframe;
			}

			pframe.NeedsSolve = true;
			pframe.AddConstraint(inConstraint);
		}

		/// <summary>
		/// removes the constraint to the positioning frame
		/// </summary>
		/// <param name="inConstraint">constraint to remove</param>
		public void RemovePositioningConstraint(IConstraint inConstraint)
		{
			var pframe = frame as PositioningFrame;
			if (pframe == null)
				return;

			// Removing a constraint does nothing when there is no PositioningFrame; unlike adding,
			// it never creates one.
			pframe.NeedsSolve = true;
			pframe.RemoveConstraint(inConstraint);
		}

		#endregion

		#region Back reference management

		/// <summary>
		/// Provides an IEnumrator of ISelfEditable
		/// </summary>
		protected override IEnumerable<IEditable> GetReferencedItems()
		{
			foreach (var refItem in base.GetReferencedItems())
				yield return refItem;

			if (frame != null)
				yield return frame;
		}


		/// <summary>
		/// Provides an IEnumerator of ByReference
		/// </summary>
		protected override IEnumerable<ByReference> GetByReferenceItems()
		{
			foreach (var refItem in base.GetByReferenceItems())
				yield return refItem;

			if (frame != null)
				yield return new ByReference(frame, "Frame", FramePM);
		}

		#endregion

		#region Default Selection helper

		/// <summary>
		/// Generates the selection object that will be added to selection manager when user
		/// clicks on this SceneObject
		/// </summary>
		public override ISelection3D GenerateDefaultSelection()
		{
			return new SceneObjectSelection3D(this, new PositionableSceneObjectReference(this, false));
		}

		#endregion

		#region Equalisable utilities

		/// <summary>
		/// Determines whether two ISimilar instances are similar (same type but different references)
		/// </summary>
		/// <param name="inOther"></param>
		public override bool IsSimilar(object inOther)
		{
			var item = inOther as PositionableSceneObject;
			if (item == null) return false;

			if (!Editable.AreSimilar(this.frame, item.frame)) return false;
			return base.IsSimilar(item);
		}

		/// <summary>
		/// Determines whether the specified PositionableSceneObject is equal to the current PositionableSceneObject
		/// </summary>
		/// <param name="other">The PositionableSceneObject to compare with the current PositionableSceneObject</param>
		public bool Equals(PositionableSceneObject other)
{
			if (other == null) return false;
			// Frames are compared by reference, so two equal but separate frame objects make the
			// objects unequal.
			if (this.frame != other.frame) return false;
			return base.Equals(other);
		}

		/// <summary>
		/// Changes the current instance with specified one
		/// </summary>
		/// <param name="inOther">Object to copy attributes</param>
		public override bool Equalise(object inOther)
		{
			var item = inOther as PositionableSceneObject;
			if (item == null) return false;
			bool returnValue = false;
			if (this.frame != item.frame)
			{
				// Assigning through the Frame setter records the change for undo/redo. The result
				// ORs this change with whatever the base call reports.
				this.Frame = item.frame; returnValue = true;
			}
			return returnValue | base.Equalise(inOther);
		}

		/// <summary>
		/// Changes the current instance with specified one and makes all connections with other objects required to reflect the editErene.
		/// </summary>
		/// <param name="inOther">Object to replace</param>
		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			var item = inOther as PositionableSceneObject;
			if (item == null) return false;
			return base.Replace(item, inInfos);
		}

		/// <summary>
		/// Replaces a referenced object (you can use this method to unreference an item if you pass null to inNew)
		/// </summary>
		/// <param name="inOld">Old value</param>
		/// <param name="inNew">New value to replace inOld</param>
		/// <returns>True if object has changed, false otherwise</returns>
		public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
		{
			// Replaces the frame only if it is inOld. Non-short-circuit OR makes sure the base
			// replacement always runs too.
			bool returnValue = inInfos.Replace(this, this.frame, inOld, inNew, (v, b) => SetFrame(v, b));
			return returnValue | base.ReplaceReference(inOld, inNew, inInfos);
		}
		#endregion

		#region Serialization / Serizalizer

		/// <summary>
		/// Returns the known types used for serialization
		/// </summary>
		[Preserve]
		static IEnumerable<Type> GetKnownType()
		{
			// Known types come from the current application context's factory at serialization
			// time, so the context must be set up before any DataContract serialization.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		/// <summary>
		/// Returns a list of the current object dependent object types
		/// </summary>
		/// <returns></returns>
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(PositionableSceneObject) };
		}

		/// <summary>
		/// Creates the global frame of the current instance
		/// </summary>
		public Frame GetToAbsoluteTransform()
		{
			// Order of precedence: a display frame, if set, wins over the frame reference, and
			// OXYZ is used only when there is neither. Each positionable ancestor's frame is then
			// applied in turn, nearest parent first, so the result maps local coordinates to
			// absolute ones.
			Frame absoluteFrame = displayFrame.HasValue ? displayFrame.Value : (frame != null ? frame.Fr : GalriVo.Base.Geometry.Frame.OXYZ);
			ISceneObject node = this;
			IPositionableSceneObject pos;
			while (node != null)
			{
				node = node.Parent;
				if (node == null) break;
				pos = node as IPositionableSceneObject;
				// Only positionable ancestors contribute a transform; other parents in the chain
				// are walked through without changing the result.
				if (pos != null)
					absoluteFrame = pos.Frame.ToAbsolute(absoluteFrame);
			}
			return absoluteFrame;
		}

		/// <summary>
		/// Rertrieves the go near frame of the current scene object
		/// </summary>
		/// <param name="outSize">Relative size</param>
		/// <returns></returns>
		public override Frame GetGoNearFrame(out Range3D outSize)
		{
			var frame = AbsoluteDisplayPositioningFrame;
			// The size is the relative box expressed in that same absolute frame, so the box and
			// the frame match.
			outSize = GetRelativeBox(frame);
			return frame;
		}

		/// <summary>
		/// Moves the current scene object
		/// </summary>
		/// <param name="inCurentframe">The new frame</param>
		public void Move(Frame inCurentframe)
		{
			var h = Handle as GalriVo.Geometry.Handles.ISceneObjectHandleTo;
			if (h == null)
				return;
			// Updates the handle's display frame first, then writes the constraint frame without
			// undo. Nothing happens when the handle is not of this handle type.
			h.SetLocalDisplayFrame(inCurentframe);
			ConstraintFrameRaw = inCurentframe;
		}

		#endregion

		#region Writable support

		/// <summary>
		/// writes contained objects
		/// </summary>
		protected override long WriteRaw(IWriter inWriter)
		{
			long returnValue = base.WriteRaw(inWriter);
			// The field order here must match ReadRaw and the IReader constructor: first the
			// frame, then relativeBox.
			returnValue += inWriter.WriteByReference("Frame", frame);
			returnValue += inWriter.WriteWritableNullableStruct("relativeBox", relativeBox);
			return returnValue;
		}

		/// <summary>
		/// Reads an object from a storing stream
		/// </summary>
		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);
			inReader.ReadByReference<FrameRef>("Frame", this, (r) => frame = r, FramePM);
			this.relativeBox = inReader.ReadReadableNullableStruct<Range3D>("relativeBox");
		}
		#endregion
	}
}
