using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Handles;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Representations;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Surfaces;

namespace GalriVo.Geometry.Shapes
{
    /// <summary>
    /// Sphere shape.
    /// </summary>
    [DebuggerDisplay("SphereShape '{UserName}'")]
    [DataContract]
    [KnownType("GetKnownType")]
    public class SphereShape : ExactShape, ISphereShape, IEquatable<SphereShape>
    {
        /// <summary>
        /// Fixed identity written by GetTypeIdentifier; changing it would stop saved data from
        /// mapping back to this class.
        /// </summary>
        static readonly Guid TypeIdentifier = new Guid("4BE471C2-408B-4482-8A19-2707EF315E66");

        #region Surface

        /// <summary>
        /// Null until the lazy getter or a constructor sets it; ComputeBox reads this field
        /// directly and so sees an empty box while it is still null.
        /// </summary>
        SphericalSurface surface;
        /// <summary>
        /// Gets the spherical surface.
        /// </summary>
        SphericalSurface Surface
        {
            get
            {
                // Creating the surface here also rebuilds FaceList with one face on it, so the
                // face and the surface always stay the same object.
                if(surface == null)
                {
                    surface = new SphericalSurface();
                    FaceList = new List<Faces.Face>() { new Faces.SurfaceFace(surface) };
                }

                return surface;
            }
        }

        /// <summary>
        /// Frame and radius edits are reported as visual-state changes only.
        /// </summary>
        const PropertyModifications SurfaceFramePM = PropertyModifications.VisualState;
        /// <summary>
        /// Gets or sets the frame.
        /// </summary>
        [DataMember(Name = "SurfFr")]
        public FrameRef SurfaceFrame
        {
            get 
            {
                return Surface.Frame;
            }
            set 
            {
                SetSurfaceFrame(value, true);
            }
        }
        /// <summary>
        /// Sets the SurfaceFrame value.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <param name="inManageUndoRedo">Flag to indicate if undo/redo management is required.</param>
        public void SetSurfaceFrame(FrameRef inValue, bool inManageUndoRedo)
        {
            // Goes through back-reference bookkeeping so the old frame loses and the new frame
            // gains this shape as a referrer; the delegate runs only when a change is applied.
            this.SetByReference(Surface.Frame, inValue,
                delegate(FrameRef v)
                {
                    Surface.Frame = v;
                    OnPropertyChanged("SurfaceFrame", SurfaceFramePM);
                }, "SurfaceFrame", 
                SurfaceFramePM, inManageUndoRedo);
        }
        /// <summary>
        /// Sets the SurfaceFrame value without any undo/redo management.
        /// </summary>
        /// <param name="inValue">The value.</param>
        public void SetSurfaceFrameRaw(FrameRef inValue)
        {
            // The back references must be moved before the field is overwritten, or the old frame
            // could no longer be found.
            this.ModifyBackReferencesRaw(Surface.Frame, inValue, "SurfaceFrame", SurfaceFramePM);
            Surface.Frame = inValue;
        }

        const PropertyModifications RadiusPM = PropertyModifications.VisualState;
        /// <summary>
        /// Gets or sets the radius.
        /// </summary>
        [LengthParameterType(Name = "SphereShape_Radius", ResourceType = typeof(Geometry.Properties.Resources))]
        [DataMember(Name = "Rad")]
        public double Radius
        {
            get 
            {
                return Surface.Radius;
            }
            set 
            {
                // Radius is a plain value, so it uses SetValue with no back-reference handling.
                this.SetValue(Surface.Radius, value,
                    delegate(double v)
                    {
                        Surface.Radius = v;
                        OnPropertyChanged("Radius", RadiusPM);
                    }, "Radius", true);
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="SphereShape"/> class.
        /// </summary>
        /// <overloads>Initializes a new instance of the <see cref="SphereShape"/> class.</overloads>
        public SphereShape()
            : this(Color.White, new SphericalSurface())
        { }
        /// <summary>
        /// Initializes a new instance of the <see cref="SphereShape"/> class.
        /// </summary>
        /// <param name="inColor">This shape color.</param>
        /// <param name="inSurfaceFrame"></param>
        /// <param name="inRadius"></param>
        public SphereShape(Color inColor, FrameRef inSurfaceFrame, double inRadius)
            : this(inColor, new SphericalSurface(false, inSurfaceFrame, inRadius))
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SphereShape"/> class.
        /// </summary>
        /// <param name="inColor">This shape color.</param>
        /// <param name="inSphericalSurface"></param>
        protected SphereShape(Color inColor, SphericalSurface inSphericalSurface)
            : base(inColor, new List<Faces.Face>() { new Faces.SurfaceFace(inSphericalSurface) }) 
        {
            // Keeps the field pointing at the same surface the base face was built from, so
            // editing the radius or frame changes that face.
            this.surface = inSphericalSurface;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SphereShape"/> class.
        /// </summary>
        /// <param name="inReader"></param>
        protected SphereShape(IReader inReader)
            : base(inReader)
        {
            // The frame may be resolved later through the callback, so it is assigned through the
            // property to register the back reference.
            inReader.ReadByReference<FrameRef>("SurfaceFrame", this, (r) => SurfaceFrame = r, SurfaceFramePM);
            this.Radius = inReader.ReadDouble("Radius");
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="SphereShape"/> class.
        /// </summary>
        /// <param name="inSphereShape">The source.</param>
        public SphereShape(SphereShape inSphereShape)
            : this(inSphereShape, null)
        { }
        /// <summary>
        /// Initializes a new instance of the <see cref="SphereShape"/> class.
        /// </summary>
        /// <param name="inSphereShape">The source.</param>
        /// <param name="inInfos">Informations for copy.</param>
        public SphereShape(SphereShape inSphereShape, CopyingInfos inInfos)
            : base(inSphereShape, inInfos)
        {
            // The base copy has already produced the faces; the surface is taken from the copied
            // first face so the shape and its face share one surface. This yields null if that
            // face is not spherical.
            this.surface = FaceList[0].GetSurface() as SphericalSurface;
        }


        /// <summary>
        /// Checks object equality.
        /// </summary>
        /// <param name="obj">Object to check.</param>
        /// <returns>true if equals, false otherwise.</returns>
        public override bool Equals(object obj)
        {
            // A non-sphere becomes null here, which the typed Equals turns into false.
            return this.Equals(obj as SphereShape);
        }


        /// <summary>
        /// Compute the box of the shape.
        /// </summary>
        /// <returns></returns>
        public override Range3D ComputeBox()
        {
            if(surface == null)
                return Range3D.Empty;

            // The box is the cube of half-size radius along the world axes, centred on the frame
            // origin. For example, with an identity frame at origin (1,2,3) and radius 2, it runs
            // from (-1,0,1) to (3,4,5).
            GalriVo.Base.Geometry.Frame fr = surface.Frame.Fr;
            double radius = surface.Radius;
            var diag = new Vector(radius, radius, radius);
            return new Range3D(
                fr.Po - diag,
                fr.Po + diag);
        }

        /// <summary>
        /// Clear all external references for this <see cref="Geometry.Positioning.Positionable"/> object.
        /// </summary>
        /// <param name="inManageUndoRedo">Force undo/redo management.</param>
        public override void Unreference(bool inManageUndoRedo)
        {
            // The frame is cleared first, so its back reference goes away before the base clears
            // the rest.
            this.SetSurfaceFrame(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }

        /// <summary>
        /// Creates mesh maker that can triangulate this instance.
        /// </summary>
        /// <param name="inParameters"></param>
        /// <param name="inOwner"></param>
        /// <returns></returns>
        public override IMeshMaker CreateMeshMaker(MeshMakerParameter inParameters, ISceneObject inOwner)
        {
            return new SphereMeshMaker(inParameters, inOwner, this);
        }


        /// <summary>
        /// Checks objects similarity.
        /// </summary>
        /// <param name="inOther">Objet to check.</param>
        /// <returns>true if similar, false otherwise.</returns>
        public override bool IsSimilar(object inOther)
        {
            SphereShape other = inOther as SphereShape;
            if(ReferenceEquals(other, null))
                return false;

            // Shape-specific values are not compared here; only the base decides.
            if(!base.IsSimilar(other))
                return false;

            return true;
        }


        /// <summary>
        /// Checks objects equality.
        /// </summary>
        /// <param name="other">Object to compare.</param>
        /// <returns>true if equals, false otherwise.</returns>
        new public bool Equals(SphereShape other)
        {
            if(ReferenceEquals(other, null))
                return false;

            if(!base.Equals(other))
                return false;

            return true;
        }
        /// <summary>
        /// Equalises this object with an other.
        /// </summary>
        /// <param name="inOther">The object to equalise with.</param>
        /// <returns>true if the object has been modified, false otherwise.</returns>
        public override bool Equalise(object inOther)
        {
            // Returns false, meaning not modified, when the other object is not a sphere.
            SphereShape other = inOther as SphereShape;
            if(ReferenceEquals(other, null))
                return false;

            bool modified = false;

            modified |= base.Equalise(inOther);

            return modified;
        }


        #region Serialization


        /// <summary>
        /// Kept for the DataContract KnownType lookup, which finds this method by name through
        /// reflection.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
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
        /// Gets the instanciation known object delegate.
        /// </summary>
        /// <returns></returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Makes a default white sphere; the reader-based delegate is used instead when
            // loading.
            return () => { return new SphereShape(); };
        }
        /// <summary>
        /// Gets the instanciation known object delegate.
        /// </summary>
        /// <returns></returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => { return new SphereShape(reader); };
        }
        /// <summary>
        /// Gets known types.
        /// </summary>
        /// <returns></returns>
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(SphereShape) };
        }


        /// <summary>
        /// Clone this instance.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            return new SphereShape(this);
        }
        /// <summary>
        /// Copies this instance.
        /// </summary>
        /// <param name="inInfos">Informations for copy.</param>
        /// <returns></returns>
        public override object Copy(CopyingInfos inInfos)
        {
            return new SphereShape(this, inInfos);
        }
        /// <summary>
        /// Writes informations.
        /// </summary>
        /// <param name="inWriter">The serializer.</param>
        protected override long WriteRaw(IWriter inWriter)
        {
            long n = base.WriteRaw(inWriter);
            // Write order must match the read order in ReadRaw and in the reader constructor: base
            // data, then frame, then radius.
            n += inWriter.WriteByReference("SurfaceFrame", this.SurfaceFrame);
            n += inWriter.WriteDouble("Radius", this.Radius);
            return n;
        }
        /// <summary>
        /// Reads informations.
        /// </summary>
        /// <param name="inReader">The serializer.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // Same sequence as the reader constructor; the frame may be set after this method
            // returns, once references are resolved.
            inReader.ReadByReference<FrameRef>("SurfaceFrame", this, (r) => SurfaceFrame = r, SurfaceFramePM);
            this.Radius = inReader.ReadDouble("Radius");
        }

        #endregion
    }
}
