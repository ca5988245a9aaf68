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
using GalriVo.Base.Parameters.Units;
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
    /// Represents a portion of a torus.
    /// The radii and the start and end angles can be changed.
    /// </summary>
    [DebuggerDisplay("ToreShape '{UserName}'")]
    [DataContract]
    [KnownType("GetKnownType")]
    public class ToreShape : ExactShape, IToreShape, IEquatable<ToreShape>
    {
        #region Private members / Accessors

        new private const PropertyModifications SurfaceFramePM = PropertyModifications.BeforeLocalGeometricalInformationsChanged;
        new private const PropertyModifications Radius1PM = PropertyModifications.BeforeLocalGeometricalInformationsChanged;
        new private const PropertyModifications Radius2PM = PropertyModifications.BeforeLocalGeometricalInformationsChanged;
        private const PropertyModifications StartAnglePM = PropertyModifications.BeforeLocalGeometricalInformationsChanged;
        private const PropertyModifications EndAnglePM = PropertyModifications.BeforeLocalGeometricalInformationsChanged;
        /// <summary>
        /// This is one thousandth of a degree in radians (pi/180 * 0.001). It is used for every
        /// angle comparison.
        /// </summary>
        private const double AngleTolerance = GalriVo.Base.Maths.Tolerances.AngleRadian;

        private ToroidalSurface surface;
        /// <summary>
        /// Stored in radians even though the editor shows degrees.
        /// </summary>
        private double startAngle;
        private double endAngle;

        /// <summary>
        /// Lazily creates a default surface and makes it the single face, keeping the face and the
        /// surface consistent.
        /// </summary>
        private ToroidalSurface Surface
        {
            get
            {
                if (surface == null)
                {
                    surface = new ToroidalSurface();
                    FaceList = new List<Face>() { new SurfaceFace(surface) };
                }
                return surface;
            }
        }

        #endregion
        #region ITorusShape members

        /// <summary>
        /// Frame on which the torus surface is based.
        /// <para>
        /// The origin of this frame will correspond to the center of the surface circle.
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
            this.SetByReference(Surface.Frame, inValue, delegate(FrameRef v) { Surface.Frame = v; OnPropertyChanged("SurfaceFrame", SurfaceFramePM); }, "SurfaceFrame", SurfaceFramePM, inManageUndoRedo);
        }
        /// <summary>
        /// En raw, sets the surface frame.
        /// </summary>
        /// <param name="inValue">The new value.</param>
        public void SetSurfaceFrameRaw(FrameRef inValue)
        {
            this.ModifyBackReferencesRaw<FrameRef>(Surface.Frame, inValue, "SurfaceFrame", SurfaceFramePM);
            Surface.Frame = inValue;
        }
        /// <summary>
        /// Radius of the MajorCircle.
        /// </summary>
        [LengthParameterType(Name = "ToreShape_Radius1", ResourceType = typeof(Resources)), DataMember(Name = "Rad1")]
        public double Radius1
        {
            get { return Surface.MajorRadius; }
            // Radius1 maps to the surface's major radius and Radius2 to its minor radius, so
            // neither is stored on the shape.
            set { this.SetValue(Surface.MajorRadius, value, delegate(double v) { Surface.MajorRadius = v; OnPropertyChanged("Radius1", Radius1PM); }, "Radius1", true); }
        }
        /// <summary>
        /// Radius of the MinorCircle.
        /// </summary>
        [LengthParameterType(Name = "ToreShape_Radius2", ResourceType = typeof(Resources)), DataMember(Name = "Rad2")]
        public double Radius2
        {
            get { return Surface.MinorRadius; }
            set { this.SetValue(Surface.MinorRadius, value, delegate(double v) { Surface.MinorRadius = v; OnPropertyChanged("Radius2", Radius2PM); }, "Radius2", true); }
        }
        /// <summary>
        /// Angle of the start in radians.
        /// </summary>
        [AngleParameterType(Name = "ToreShape_StartAngle", ResourceType = typeof(Resources), Unit = Angle.Degree), DataMember]
        public double StartAngle
        {
            get { return startAngle; }
            set { this.SetValue(startAngle, value, delegate(double v) { startAngle = v; OnPropertyChanged("StartAngle", StartAnglePM); }, "StartAngle", true); }
        }
        /// <summary>
        /// Angle of the end in radians.
        /// </summary>
        [AngleParameterType(Name = "ToreShape_EndAngle", ResourceType = typeof(Resources), Unit = Angle.Degree), DataMember]
        public double EndAngle
        {
            get { return endAngle; }
            set { this.SetValue(endAngle, value, delegate(double v) { endAngle = v; OnPropertyChanged("EndAngle", EndAnglePM); }, "EndAngle", true); }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new instance of TorusShape.
        /// </summary>
        public ToreShape()
            : this(Color.White, new ToroidalSurface())
        {
            this.startAngle = 0;
            // A full revolution by default; start and end angles are not constrained to be ordered
            // or to lie within 0 to 2 pi.
            this.endAngle = 2 * Math.PI;
        }
        /// <summary>
        /// Creates a new instance of TorusShape.
        /// </summary>
        /// <param name="inColor">The shape color.</param>
        /// <param name="inSurfaceFrame">Torus surface frame.</param>
        /// <param name="inRadius1">Major circle radius.</param>
        /// <param name="inRadius2">Minor circle radius.</param>
        public ToreShape(Color inColor, FrameRef inSurfaceFrame, double inRadius1, double inRadius2)
            : this(inColor, new ToroidalSurface(false, inSurfaceFrame, inRadius1, inRadius2))
        {
            this.startAngle = 0;
            this.endAngle = 2 * Math.PI;
        }
        /// <summary>
        /// Creates a new instance of TorusShape.
        /// </summary>
        /// <param name="inColor">The shape color.</param>
        /// <param name="inSurfaceFrame">Torus surface frame.</param>
        /// <param name="inRadius1">Major circle radius.</param>
        /// <param name="inRadius2">Minor circle radius.</param>
        /// <param name="inStartAngle">Angle at the start.</param>
        /// <param name="inEndAngle">Angle at the end of the revolution.</param>
        public ToreShape(Color inColor, FrameRef inSurfaceFrame, double inRadius1, double inRadius2, double inStartAngle, double inEndAngle)
            : this(inColor, new ToroidalSurface(false, inSurfaceFrame, inRadius1, inRadius2))
        {
            this.startAngle = inStartAngle;
            this.endAngle = inEndAngle;
        }
        /// <summary>
        /// Creates a new instance of ToreShape.
        /// </summary>
        /// <param name="inColor">Torus color.</param>
        /// <param name="inToroidalSurface">The surface on which the torus is based.</param>
        protected ToreShape(Color inColor, ToroidalSurface inToroidalSurface)
            : base(inColor, new List<Face>() { new SurfaceFace(inToroidalSurface) })
        {
            this.surface = inToroidalSurface;
        }
        /// <summary>
        /// Creates a new instance of ToreShape.
        /// Fully initialised by serialiser.
        /// </summary>
        /// <param name="inReader">The ToreShape deserialiser.</param>
        protected ToreShape(IReader inReader)
            : base(inReader)
        {
            // The frame may resolve later through the callback; the angles are assigned to fields,
            // so loading does not notify for them.
            inReader.ReadByReference<FrameRef>("SurfaceFrame", this, delegate(FrameRef r) { SurfaceFrame = r; }, SurfaceFramePM);

            Radius1 = inReader.ReadDouble("Radius1");
            Radius2 = inReader.ReadDouble("Radius2");
            // Order must match WriteRaw: frame, Radius1, Radius2, StartAngle, EndAngle.
            startAngle = inReader.ReadDouble("StartAngle");
            endAngle = inReader.ReadDouble("EndAngle");
        }
        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inToreShape">ToreShape to copy.</param>
        public ToreShape(ToreShape inToreShape)
            : this(inToreShape, null)
        { }
        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inToreShape">The tore shape to copy.</param>
        /// <param name="inInfos">Informations about copy process.</param>
        public ToreShape(ToreShape inToreShape, CopyingInfos inInfos)
            : base(inToreShape, inInfos)
        {
            // The face list was already copied by the base, so the surface comes from this
            // instance's own face and is not shared with the source.
            surface = this.FaceList[0].GetSurface() as ToroidalSurface;
            startAngle = inToreShape.startAngle;
            endAngle = inToreShape.endAngle;
        }

        #endregion

        #region IEditable Members

        /// <summary>
        /// Determine whether the specified Object is equal to this Shape.
        /// </summary>
        /// <param name="obj">object to compare.</param>
        /// <returns>true if the given Shape is equal to this instance, false otherwise.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as ToreShape);
        }

        #endregion

        #region Implementation of ISceneObject
        /// <summary>
        /// Computes the bounding box of this toroidal shape in global frame.
        /// </summary>
        /// <returns>A Range3D object representing the bounding box of the scene object.</returns>
        public override Range3D ComputeBox()
        {
            // An empty box is returned while no surface exists, so the lazy accessor does not run
            // here.
            if (surface == null)
            {
                return Range3D.Empty;
            }

            Frame f = surface.Frame.Fr;
            double rad1 = surface.MajorRadius;
            double rad2 = surface.MinorRadius;
            // The box always covers the full ring whatever the start and end angles are: plus and
            // minus (major + minor) in the frame plane and plus and minus minor along Vz. With
            // radii 20 and 5 this is ±25 along Vx and Vy and ±5 along Vz, taken to the global axes.
            double r = rad1 + rad2;
            return new Range3D(-r, r, -r, r, -rad2, rad2).ToAbsolute(f);
        }

        #endregion

        #region Implementation of IPositionableSceneObject

        /// <summary>
        /// Removes all external references made by this object.
        /// </summary>
        /// <param name="inManageUndoRedo">If true, will register the change and create undo/redo hooks.</param>
        public override void Unreference(bool inManageUndoRedo)
        {
            // Set the surface frame to null (prevent deletion of toroidal surface frame and, ouput).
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
            return new ToreMeshMaker(inParameters, inOwner, this);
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
            ToreShape tore = inOther as ToreShape;
            if (tore == null)
            {
                return false;
            }
            // Angles are compared as raw values, so 0 and 2 pi do not match even though they name
            // the same direction.
            if (!startAngle.EqualsWithTol(tore.startAngle, AngleTolerance))
            {
                return false;
            }
            if (!endAngle.EqualsWithTol(tore.endAngle, AngleTolerance))
            {
                return false;
            }
            return base.IsSimilar(tore);
        }

        #endregion

        #region Implementation of IEqualisable<ToreShape>
        /// <summary>
        /// Determines whether the specified tore is equal to this instance.
        /// </summary>
        /// <param name="other">The tore to compare.</param>
        /// <returns>true if the given tore is equal to this instance, false otherwise.</returns>
        public bool Equals(ToreShape other)
        {
            if (other == null)
            {
                return false;
            }
            if (!startAngle.EqualsWithTol(other.startAngle, AngleTolerance))
            {
                return false;
            }
            if (!endAngle.EqualsWithTol(other.endAngle, AngleTolerance))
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
            ToreShape tore = inOther as ToreShape;
            bool equalised = false;
            if (tore == null)
            {
                return false;
            }
            if (!startAngle.EqualsWithTol(tore.startAngle, AngleTolerance))
            {
                // Uses the public setters so each angle change is undoable and notified.
                this.StartAngle = tore.startAngle;
                equalised = true;
            }
            if (!endAngle.EqualsWithTol(tore.endAngle, AngleTolerance))
            {
                this.EndAngle = tore.endAngle;
                equalised = true;
            }
            // Non-short-circuit | so the base equalise runs even when an angle has already been
            // updated.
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
            return delegate() { return new ToreShape(); };
        }
        /// <summary>
        /// Gets a delegate to instanciate objects of this type from a reader.
        /// </summary> 
        /// <returns>The Delegate to instanciate this object.</returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate(IReader reader) { return new ToreShape(reader); };
        }
        /// <summary>
        /// Gets all knwown types (used to support expansibility of serializers).
        /// </summary>
        /// <returns>An array of types associated with this collection. For example, an array of Base and derived types.</returns>
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(ToreShape) };
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Clones this element.
        /// </summary>
        /// <returns>A new exact copy of this instance.</returns>
        public override object Clone()
        {
            return new ToreShape(this);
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
            return new ToreShape(this, inInfos);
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

            // This layout is shared with ReadRaw and the reader constructor; reorder all three
            // together.
            size += inWriter.WriteByReference<FrameRef>("SurfaceFrame", SurfaceFrame);

            size += inWriter.WriteDouble("Radius1", Radius1);
            size += inWriter.WriteDouble("Radius2", Radius2);
            size += inWriter.WriteDouble("StartAngle", startAngle);
            size += inWriter.WriteDouble("EndAngle", endAngle);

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

            Radius1 = inReader.ReadDouble("Radius1");
            Radius2 = inReader.ReadDouble("Radius2");
            startAngle = inReader.ReadDouble("StartAngle");
            endAngle = inReader.ReadDouble("EndAngle");
        }
        
        #endregion

        #region Type identification

        /// <summary>
        /// Persisted type identity for the serializer; must remain stable for saved files.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("B4CF4F36-9DF6-4DAB-B98A-4CCB22BC1F08");

        #endregion
    }
}
