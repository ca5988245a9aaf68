using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Representations;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Surfaces;

namespace GalriVo.Geometry.Shapes
{
    /// <summary>
    /// Cylinder based shape.
    /// <para>This is a cylindrical surface extruded in Z direction.</para>
    /// </summary>
    [DebuggerDisplay("CylinderShape '{UserName}'")]
    [DataContract]
    [KnownType("GetKnownType")]
    public class CylinderShape : ExactShape, ICylinderShape, IEquatable<CylinderShape>
    {
        #region Private members / Accessors

        new private const PropertyModifications SurfaceFramePM = PropertyModifications.BeforeLocalGeometricalInformationsChanged;
        new private const PropertyModifications RadiusPM = PropertyModifications.BeforeLocalGeometricalInformationsChanged;
        private const PropertyModifications HeightPM = PropertyModifications.BeforeLocalGeometricalInformationsChanged;

        /// <summary>
        /// Backing surface of the single face; null until a constructor sets it or the Surface
        /// accessor first creates it.
        /// </summary>
        private CylindricalSurface surface;
        private double height;

        /// <summary>
        /// Lazily creates a default surface and replaces FaceList with one face over it, so the
        /// surface and the face list never point at different objects.
        /// </summary>
        private CylindricalSurface Surface
        {
            get
            {
                if (surface == null)
                {
                    surface = new CylindricalSurface();
                    FaceList = new List<Face>() { new SurfaceFace(surface) };
                }
                return surface;
            }
        }

        #endregion
        #region ICylinderShape Members

        /// <summary>
        /// Frame on which the cylinder surface is based.
        /// <para>
        /// The origin of this frame will correspond to the starting point of the cylinder.
        /// </para>
        /// </summary>
        [DataMember(Name = "SurfFr")]
        public FrameRef SurfaceFrame
        {
            get { return Surface.Frame; }
            set { SetSurfaceFrame(value, true); }
        }
        /// <summary>
        /// Sets the surface frame.
        /// </summary>
        /// <param name="inValue">Value to set (can be null).</param>
        /// <param name="inManageUndoRedo">If true, will register the change and create undo/redo hooks.</param>
        public void SetSurfaceFrame(FrameRef inValue, bool inManageUndoRedo)
        {
            // Passes the old and new frame so the helper can update back references and record
            // undo/redo; the delegate also raises the change notification for each apply.
            this.SetByReference(Surface.Frame, inValue, delegate(FrameRef v) { Surface.Frame = v; OnPropertyChanged("SurfaceFrame", SurfaceFramePM); }, "SurfaceFrame", SurfaceFramePM, inManageUndoRedo);
        }
        /// <summary>
        /// En raw, sets the surface frame.
        /// </summary>
        /// <param name="inValue">The new value.</param>
        public void SetSurfaceFrameRaw(FrameRef inValue)
        {
            // Updates back references before the frame is replaced, without raising notifications
            // or recording undo; the old frame is still needed at this point.
            this.ModifyBackReferencesRaw<FrameRef>(Surface.Frame, inValue, "SurfaceFrame", SurfaceFramePM);
            Surface.Frame = inValue;
        }
        /// <summary>
        /// Cylinder radius.
        /// </summary>
        [LengthParameterType(Name = "CylinderShape_Radius", ResourceType = typeof(Resources)), DataMember(Name = "Rad")]
        public double Radius
        {
            get { return Surface.Radius; }
            // The radius is stored on the surface, not on the shape, so the surface and the shape
            // always agree on it.
            set { this.SetValue(Surface.Radius, value, delegate(double v) { Surface.Radius = v; OnPropertyChanged("Radius", RadiusPM); }, "Radius", true); }
        }
        /// <summary>
        /// Cylinder height.
        /// </summary>
        [LengthParameterType(Name = "CylinderShape_Height", ResourceType = typeof(Resources)), DataMember(Name = "H")]
        public double Height
        {
            get { return height; }
            // Height is the only dimension kept on the shape itself; the surface only holds the
            // frame and the radius.
            set { this.SetValue(height, value, delegate(double v) { height = v; OnPropertyChanged("Height", HeightPM); }, "Height", true); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of CylinderShape.
        /// <para>
        /// Height is set to 50.
        /// </para>
        /// </summary>
        public CylinderShape()
            : this(Color.White, new CylindricalSurface())
        {
            // Set after the chained constructor because the surface has no height; the radius and
            // frame stay at the surface defaults.
            this.height = 50;
        }
        /// <summary>
        /// Creates a new instance of CylinderShape.
        /// </summary>
        /// <param name="inColor">Shape color object.</param>
        /// <param name="inSurfaceFrame">The cylinder surface frame.</param>
        /// <param name="inRadius">The cylinder radius.</param>
        /// <param name="inHeight">The cylinder height.</param>
        public CylinderShape(Color inColor, FrameRef inSurfaceFrame, double inRadius, double inHeight)
            : this(inColor, new CylindricalSurface(false, inSurfaceFrame, inRadius))
        {
            this.height = inHeight;
        }
        /// <summary>
        /// Creates a new instance of CylinderShape.
        /// </summary>
        /// <param name="inColor">The cylinder color.</param>
        /// <param name="inCylindricalSurface">The surface on which the cylinder is based.</param>
        protected CylinderShape(Color inColor, CylindricalSurface inCylindricalSurface)
            : base(inColor, new List<Face>() { new SurfaceFace(inCylindricalSurface) })
        {
            this.surface = inCylindricalSurface;
        }
        /// <summary>
        /// Creates a new instance of CylinderShape.
        /// Fully initialised by serialiser.
        /// </summary>
        /// <param name="inReader">The Cylinder deserialiser.</param>
        protected CylinderShape(IReader inReader)
            : base(inReader)
        {
            // The frame reference may be resolved after this call returns, so it is set through
            // the public setter in a callback, which registers undo.
            inReader.ReadByReference<FrameRef>("SurfaceFrame", this, delegate(FrameRef r) { SurfaceFrame = r; }, SurfaceFramePM);

            // Read order must match the write order in WriteRaw: frame, radius, height.
            Radius = inReader.ReadDouble("Radius");
            // The field is written directly, so loading raises no Height change notification.
            height = inReader.ReadDouble("Height");
        }
        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inCylinderShape">Cylinder Shape to copy.</param>
        public CylinderShape(CylinderShape inCylinderShape)
            : this(inCylinderShape, null)
        { }
        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inCylinderShape">The cylinder shape to copy.</param>
        /// <param name="inInfos">Informations about copy process.</param>
        public CylinderShape(CylinderShape inCylinderShape, CopyingInfos inInfos)
            : base(inCylinderShape, inInfos)
        {
            // The base copy constructor has already copied the faces, so the surface is taken from
            // this copy's own first face rather than from the source shape; the two then stay
            // linked as the lazy accessor keeps them.
            surface = this.FaceList[0].GetSurface() as CylindricalSurface;
            height = inCylinderShape.height;
        }

        #endregion

        #region IEditable Members

        /// <summary>
        /// Determine whether the specified Object is equal to this cylinder.
        /// </summary>
        /// <param name="obj">object to compare.</param>
        /// <returns>true if the given Shape is equal to this instance, false otherwise.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as CylinderShape);
        }

        #endregion

        #region Implementation of ISceneObject

        /// <summary>
        /// Computes the bounding box of this cilindrical shape in global frame.
        /// </summary>
        /// <returns>A Range3D object representing the bounding box of the scene object.</returns>
        public override Range3D ComputeBox()
        {
            // Only a shape with no surface yet gives an empty box; the lazy Surface property is
            // not used here, so computing the box never creates a surface as a side effect.
            if(surface == null)
            {
                return Range3D.Empty;
            }
            Frame f = surface.Frame.Fr;
            double rad = surface.Radius;
            // The box encloses the corners of plus and minus the radius along Vx and Vy, and 0 to
            // the height along Vz, so the frame origin is the centre of the base. With radius 10
            // and height 50 on the global frame, it runs from (-10,-10,0) to (10,10,50).
            return new Range3D(-rad, rad, -rad, rad, 0.0, height).ToAbsolute(f);
        }

        #endregion

        #region Implementation of IPositionableSceneObject

        /// <summary>
        /// Removes all external references made by this object.
        /// </summary>
        /// <param name="inManageUndoRedo">If true, will register the change and create undo/redo hooks.</param>
        public override void Unreference(bool inManageUndoRedo)
        {
            // Set the surface frame to null (prevent deletion of cylindrical surface frame and, ouput).
            SetSurfaceFrame(null, inManageUndoRedo);
            // Let base logic be done.
            base.Unreference(inManageUndoRedo);
        }

        #endregion

        #region Implementation of IMeshGenerator

        /// <summary>
        /// Creates a mesh maker for this object.
        /// </summary>
        /// <param name="inParameters">Settings to apply on the mesh maker engine.</param>
        /// <param name="inOwner">Owner of the created mesh maker.</param>
        /// <returns>An instance of a mesh maker for this object.</returns>
        public override IMeshMaker CreateMeshMaker(MeshMakerParameter inParameters, ISceneObject inOwner)
        {
            return new CylinderMeshMaker(inParameters, inOwner, this);
        }

        #endregion

        #region ISimilar Members

        /// <summary>
        /// Determines whether the specified object is similar to the current object.
        /// </summary>
        /// <param name="inOther">The object to compare with this instance.</param>
        /// <returns>true if the specified object has similar content than the current object; otherwise, false.</returns>
        public override bool IsSimilar(object inOther)
        {
            CylinderShape cylinder = inOther as CylinderShape;
            if (cylinder == null)
            {
                return false;
            }
            // Height uses a fixed 1e-9 tolerance; the radius and frame are compared by the base
            // through the face.
            if (!height.EqualsWithTol(cylinder.height, 1e-9))
            {
                return false;
            }
            return base.IsSimilar(cylinder);
        }

        #endregion

        #region IEqualisable Members

        /// <summary>
        /// Determines whether the specified cylinder is equal to this instance.
        /// </summary>
        /// <param name="other">The cylinder to compare.</param>
        /// <returns>true if the given cylinder is equal to this instance, false otherwise.</returns>
        public bool Equals(CylinderShape other)
        {
            if (other == null)
            {
                return false;
            }
            // Shares the height tolerance with IsSimilar and Equalise, so a value that Equals
            // accepts is never rewritten by Equalise.
            if (!height.EqualsWithTol(other.height, 1e-9))
            {
                return false;
            }
            return base.Equals(other);
        }
        /// <summary>
        /// Changes the current instance to match another instance topologically.
        /// </summary>
        /// <param name="inOther">The object to copy.</param>
        /// <returns>true if the object was equalised, otherwise, false.</returns>
        public override bool Equalise(object inOther)
        {
            CylinderShape cylinder = inOther as CylinderShape;
            bool equalised = false;
            if (cylinder == null)
            {
                return false;
            }
            if (!height.EqualsWithTol(cylinder.height, 1e-9))
            {
                // Goes through the public setter so the change is recorded for undo and notified.
                this.Height = cylinder.height;
                equalised = true;
            }
            // The non-short-circuit | makes the base equalise always run, even when the height has
            // already changed.
            return equalised | base.Equalise(inOther);
        }

        #endregion

        #region IKnownObject Members

        /// <summary>
        /// Gets all known types (by the serializer) associated with this object.
        /// </summary>
        /// <returns>Enumerable object containing all possible types to deserialize.</returns>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        /// <summary>
        /// Gets a GUID to uniquely identify this inner type.
        /// </summary>
        /// <returns>A GUID representing the real type of this object.</returns>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }
        /// <summary>
        /// Gets a delegate to instanciate objects of this type.
        /// </summary> 
        /// <returns>The Delegate to instanciate this object.</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return delegate() { return new CylinderShape(); };
        }
        /// <summary>
        /// Gets a delegate to instanciate objects of this type from a reader.
        /// </summary> 
        /// <returns>The Delegate to instanciate this object.</returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate(IReader reader) { return new CylinderShape(reader); };
        }
        /// <summary>
        /// Gets all knwown types (used to support expansibility of serializers).
        /// </summary>
        /// <returns>An array of types associated with this collection. For example, an array of Base and derived types.</returns>
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(CylinderShape) };
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Clones this element.
        /// </summary>
        /// <returns>A new exact copy of this instance.</returns>
        public override object Clone()
        {
            return new CylinderShape(this);
        }

        #endregion

        #region ICopyable Members

        /// <summary>
        /// Copies this element.
        /// </summary>
        /// <param name="inInfos">Give informations about copy if not null.</param>
        /// <returns>A new copy of this instance.</returns>
        public override object Copy(CopyingInfos inInfos)
        {
            return new CylinderShape(this, inInfos);
        }

        #endregion

        #region IWritable Members

        /// <summary>
        /// Writes the object content without object headers.
        /// </summary>
        /// <param name="inWriter">Serializer to use to write this object.</param>
        /// <returns>The number of bytes written.</returns>
        protected override long WriteRaw(IWriter inWriter)
        {
            long size = base.WriteRaw(inWriter);

            // Field order here defines the stream layout that ReadRaw and the reader constructor
            // expect.
            size += inWriter.WriteByReference<FrameRef>("SurfaceFrame", SurfaceFrame);

            size += inWriter.WriteDouble("Radius", Radius);
            size += inWriter.WriteDouble("Height", height);

            return size;
        }
        /// <summary>
        /// Reads the object content without object headers.
        /// </summary>
        /// <param name="inReader">Deserializer to use to read this object.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            inReader.ReadByReference<FrameRef>("SurfaceFrame", this, delegate(FrameRef r) { SurfaceFrame = r; }, SurfaceFramePM);

            Radius = inReader.ReadDouble("Radius");
            height = inReader.ReadDouble("Height");
        }

        #endregion

        #region Type identification

        /// <summary>
        /// Persisted type identity; changing it would keep saved files from mapping back to this
        /// type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("350382C0-DF81-45C0-BD0C-F5833CEBD4C5");

        #endregion
    }
}
