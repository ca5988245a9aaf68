/*
 * A shape whose geometry is a single bounded planar surface, defined by a frame reference and a 2D
 * range and wrapped by one SurfaceFace in the face list. Constructors either supply that surface
 * or, when copying, recover it from the first copied face. If the field is still null, the Surface
 * property creates one on demand. Setters go through SetValue/SetByReference with change
 * notification, and the reader constructor and ReadRaw read the frame reference then the range, in
 * the order WriteRaw writes them after the base data. Box and plane queries derive from the
 * surface frame and range, with BoxNegativeZ reversing the plane.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;
using GalriVo.Geometry.Surfaces;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.SpatialMappingResult
{
    /// <summary>
    /// Represents a shape which has a plane
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class BoundedPlaneShape : ExactShape, IBoundedPlaneShape, IEquatable<BoundedPlaneShape>, ISpatialMappingResult
	{		
		#region properties
		/// <summary>
		/// The getter goes through Surface, so reading it on a shape without a surface creates one.
		/// </summary>
		[DataMember(Name = "SurfFr")]
		public FrameRef SurfaceFrame
		{
			get { return Surface.Frame; }
			set { SetSurfaceFrame(value, true); }
		} 

		[DataMember(Name = "SurfRange")]
		public Range2D Range
		{
			// The lambda that writes Surface.Range and raises the change with RangePM is handed to
			// SetValue along with the current range, rather than run directly.
			set { SetValue(Surface.Range, value, v => { Surface.Range = v; OnPropertyChanged(nameof(Range), RangePM); }, nameof(Range), true); }
			get { return Surface.Range; }
		}

		/// <summary>
		/// Surface
		/// </summary>
		private BoundedPlanarSurface surface;
		private BoundedPlanarSurface Surface
		{
			get {
				// Creating the surface here also replaces FaceList with a single face wrapping it,
				// discarding any earlier faces, so the face and the field stay the same object.
				if (surface == null)
				{
					surface = new BoundedPlanarSurface();
					FaceList = new List<Face>() {
                        new SurfaceFace(surface)
                    };
				}
				return surface; 
			}
		}
		
		private const PropertyModifications SurfaceFramePM = PropertyModifications.Property;
		public void SetSurfaceFrame(FrameRef inValue, bool inManageUndoRedo)
		{
            // Passes the current frame and a lambda that assigns the new frame and raises the
            // SurfaceFrame change; inManageUndoRedo is forwarded unchanged.
            SetByReference(Surface.Frame, inValue, v => { Surface.Frame = v; OnPropertyChanged(nameof(SurfaceFrame), SurfaceFramePM); }, nameof(SurfaceFrame), SurfaceFramePM, inManageUndoRedo);
		}
		public void SetSurfaceFrameRaw(FrameRef inValue)
		{
			// Updates back references and assigns the frame directly, without the change
			// notification that SetSurfaceFrame raises.
			this.ModifyBackReferencesRaw(Surface.Frame, inValue, nameof(SurfaceFrame), SurfaceFramePM);
			Surface.Frame = inValue;
		}

		private const PropertyModifications RangePM = PropertyModifications.Property;
		#endregion properties

		#region construction
		public BoundedPlaneShape()
			: this(Color.White, new BoundedPlanarSurface())
		{ }

		public BoundedPlaneShape(Color inColor, FrameRef inSurfaceFrame, Range2D inRange)
			: this(inColor, new BoundedPlanarSurface(false, inSurfaceFrame, inRange))
		{ }

		/// <summary>
		/// The same surface instance is wrapped by the face and stored in the field, so the Surface
		/// property never builds a replacement for it.
		/// </summary>
		protected BoundedPlaneShape(Color inColor, BoundedPlanarSurface inBoundedPlanarSurface)
			: base(inColor, new List<Face> { new SurfaceFace(inBoundedPlanarSurface) })
		{
			surface = inBoundedPlanarSurface;
		}

		protected BoundedPlaneShape(IReader inReader)
			: base(inReader)
		{
			// Reads the frame reference, then the range, matching the order WriteRaw writes them;
			// the frame is applied through the SurfaceFrame setter callback.
			inReader.ReadByReference<FrameRef>(nameof(SurfaceFrame), this, r => SurfaceFrame = r, PropertyModifications.Property);
            Range = inReader.ReadReadableStruct<Range2D>(nameof(Range));
		}

		public BoundedPlaneShape(BoundedPlaneShape inPlaneShape) : this(inPlaneShape, null) { }
		public BoundedPlaneShape(BoundedPlaneShape inPlaneShape, CopyingInfos inInfos)
			: base(inPlaneShape, inInfos)
		{
            // The base copy supplies FaceList, so the surface is taken from its first face; if
            // that face's surface is not a BoundedPlanarSurface the field is null and the Surface
            // property will later build a fresh surface and face list.
            surface = FaceList[0].GetSurface() as BoundedPlanarSurface;
		}
		#endregion construction

		/// <summary>
		/// Specialize <see cref="Object.Equals(object)"/>
		/// </summary>
		public override bool Equals(object obj)
		{
			return Equals(obj as BoundedPlaneShape);
		}

		public override Range3D ComputeBox()
		{
            // Checks the field rather than the property so that computing a box never creates a
            // surface.
            if (surface == null)
                return Range3D.Empty;
            Frame frAbsolute = surface.Frame.Fr;
            // Corners are Po + Vx·X + Vy·Y; e.g. Po (0,0,0), Vx (1,0,0), Vy (0,1,0), range X 0..2,
            // Y 0..3 gives po (0,0,0) and pc (2,3,0), then both are re-expressed in the shape's
            // Frame.
            Point po = frAbsolute.Po + frAbsolute.Vx * Range.XMin + frAbsolute.Vy * Range.YMin;
            Point pc = frAbsolute.Po + frAbsolute.Vx * Range.XMax + frAbsolute.Vy * Range.YMax;
            po = Frame.Fr.ToRelative(po); pc = Frame.Fr.ToRelative(pc);
            return new Range3D(po, pc);
        }

        public override OrientedBox3D GetOrientedBox()
        {
            if (IsGhost)
                return new OrientedBox3D(GalriVo.Base.Geometry.Frame.OXYZ, Range3D.Empty);

            Frame frAbsolute = surface.Frame.Fr;
            Point po = frAbsolute.Po + frAbsolute.Vx * Range.XMin + frAbsolute.Vy * Range.YMin;
            Point pc = frAbsolute.Po + frAbsolute.Vx * Range.XMax + frAbsolute.Vy * Range.YMax;
            // Unlike ComputeBox, the corners are expressed in the surface frame's own coordinates,
            // so the box is aligned with the plane and its placement is carried by the frame built
            // below.
            po = frAbsolute.ToRelative(po); pc = frAbsolute.ToRelative(pc);
            Range3D r = new Range3D(po, pc);

            // Starts from the surface frame composed with this shape's display positioning, then
            // the loop applies each ancestor's DisplayPositioningFrame in turn, ending with OXYZ
            // once no parent remains.
            Frame res = DisplayPositioningFrame.ToAbsolute(frAbsolute);

            ISceneObject parent = Parent;
            while (true)
            {
                res = (parent == null ? GalriVo.Base.Geometry.Frame.OXYZ : parent.DisplayPositioningFrame).ToAbsolute(res);
                if (parent == null)
                    break;
                parent = parent.Parent;
            }
            
            return new OrientedBox3D(res, r);
        }
            
        public override void Unreference(bool inManageUndoRedo)
		{
			// Drops the surface frame reference before the base releases its own references.
			SetSurfaceFrame(null, inManageUndoRedo);
			base.Unreference(inManageUndoRedo);
		}

		public override IMeshMaker CreateMeshMaker(MeshMakerParameter inParameters, ISceneObject inOwner)
		{
            return new BoundedPlaneMeshMaker(inParameters, inOwner, this);
		}
	
		public override bool IsSimilar(object inOther)
		{
			BoundedPlaneShape other = inOther as BoundedPlaneShape;
			if (other == null)
				return false;
			// Only the range is compared here before deferring to the base comparison.
			if (!Range.Equals(other.Range))
				return false;
			return base.IsSimilar(other);
        }

        #region IEquatable

        /// <summary>
        /// Specialize <see cref="IEquatable{T}"/>
        /// </summary>
        public bool Equals(BoundedPlaneShape other)
        {
            if (other == null) return false;
            if (!Range.Equals(other.Range)) return false;
            return base.Equals(other);
        }
        #endregion IEquatable

        public override bool Equalise(object inOther)
        {
            BoundedPlaneShape other = inOther as BoundedPlaneShape;
            if (other == null)
                return false;

            bool modified = false;
            if (!Range.Equals(other.Range))
            {
                // Goes through the Range setter, so the copy raises the same change notification
                // as any edit.
                Range = other.Range;
                modified = true;
            }
            // The non-short-circuit | ensures base.Equalise always runs, even when the range
            // already changed.
            return modified | base.Equalise(inOther);
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Supplies every type registered with the current application context's factory as a
            // known data contract type.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Fixed identifier returned by GetTypeIdentifier for every instance of this class.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("ADF0EE3F-0BFE-4BAE-84CE-8AEA22EAD79E");

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new BoundedPlaneShape();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => new BoundedPlaneShape(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(BoundedPlaneShape) };
        }

        public override object Clone()
        {
            return new BoundedPlaneShape(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new BoundedPlaneShape(this, inInfos);
        }

        public override bool IsSpatialMappingResult { get { return true; } }

        public override bool HasPlane(ProvidedPlaneType inPlaneType)
        {
            // The plane type is ignored; a plane exists whenever a surface with a frame exists.
            return surface == null ? false : surface.Frame != null;
        }

        public override Plane GetRelativePlane(ProvidedPlaneType inPlaneType)
        {
            // Oxy is returned only when there is no surface; if TryGetPlane fails, whatever it
            // wrote to res is returned without reversal.
            Plane res = Plane.Oxy;
            BoundedPlanarSurface ps = surface;
            if (ps == null)
                return res;
            if (!ps.TryGetPlane(out res))
                return res;
            if (inPlaneType == ProvidedPlaneType.BoxNegativeZ)
                res.Reverse();
            return res;
        }

        public override Plane GetAbsolutePlane(ProvidedPlaneType inPlaneType)
        {
            // The relative plane is mapped through the absolute display positioning frame.
            return AbsoluteDisplayPositioningFrame.ToAbsolute(GetRelativePlane(inPlaneType));
        }

        public override BoundedPlane GetRelativeBoundedPlane(ProvidedPlaneType inPlaneType, double inLinearTolerance, double inAngularTolerance)
        {
            // The tolerance parameters are not used; as with GetRelativePlane, a failed
            // TryGetBoundedPlane returns its output unchanged.
            BoundedPlane res = BoundedPlane.Oxy;
            BoundedPlanarSurface ps = surface;
            if (ps == null)
                return res;
            if (!ps.TryGetBoundedPlane(out res))
                return res;
            if (inPlaneType == ProvidedPlaneType.BoxNegativeZ)
                res.Plane.Reverse();
            return res;
        }

        public override BoundedPlane GetAbsoluteBoundedPlane(ProvidedPlaneType inPlaneType, 
            double inLinearTolerance, double inAngularTolerance)
        {
            // Computes the relative bounded plane, then maps it through the absolute display
            // positioning frame.
            return GetRelativeBoundedPlane(inPlaneType, inLinearTolerance, inAngularTolerance)
                .ToAbsolute(AbsoluteDisplayPositioningFrame);
        }
        #region IWritable

        protected override long WriteRaw(IWriter inWriter)
        {
            // Base data is written first, then the frame reference, then the range; the returned
            // sizes are summed into pos.
            long pos = base.WriteRaw(inWriter);
            Range2D range = Range;
            pos += inWriter.WriteByReference(nameof(SurfaceFrame), SurfaceFrame);
            pos += inWriter.WriteWritableStruct(nameof(Range), ref range);
            return pos;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // Mirrors WriteRaw: frame reference before range, after the base has read its own
            // data.
            inReader.ReadByReference<FrameRef>(nameof(SurfaceFrame), this, r => SurfaceFrame = r, PropertyModifications.Property);
            Range = inReader.ReadReadableStruct<Range2D>(nameof(Range));
        }
        #endregion IWritable  
    }
}
