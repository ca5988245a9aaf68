/*
 * Represents a shape whose geometry is a fixed set of rendering meshes instead of one produced by
 * a mesh maker. Its box is the union of its rendering mesh boxes, clearing the rendering leaves
 * the meshes in place, and no mesh maker is created. FindFaces runs plane detection over the
 * meshes, records the triangles of each found plane as a group in a browser on the first
 * rendering, builds one planar surface face per group, stores them as the face list, and then
 * derives texture coordinates from face colours. Equality, similarity, equalising, copying and
 * replacement add a type check and defer to WithFacesShape.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Diagnostics;

using GalriVo.Base.Editables;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Geometry;
using GalriVo.Base.Types;

using GalriVo.Geometry.Algos.PlaneFinder;
using Plane = GalriVo.Geometry.Algos.PlaneFinder.Plane;
using GalriVo.Geometry.Surfaces;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Extensions;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Meshes.Browsers;
using GalriVo.Geometry.Meshes.Readers;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.Shapes
{
    /// <summary>
    /// A Rendering Hybrid Shape.
    /// This shape handle a static mesh of a specific form.
    /// This mesh can be transformed and colored.
    /// Other informations like BRep are absents.
    /// </summary>
	[DebuggerDisplay("RenderingHybridShape '{UserName}'")]
    [DataContract]
    [KnownType("GetKnownType")]
    public class RenderingHybridShape : WithFacesShape, IRenderingHybridShape, IEquatable<RenderingHybridShape>
    {
        /// <summary>
        /// Any event that causes a recompute of the mesh
        /// </summary>
        private const PropertyModifications MeshPM = PropertyModifications.Normal;

        #region Properties
        /// <summary>
        /// Accessor. Always true: this shape is made of a mesh.
        /// </summary>
        public override bool IsMesh { get { return true; }  }
        #endregion Properties

        #region Constructors
        public RenderingHybridShape() : base()
        {
        }

        public RenderingHybridShape(Color inColor, List<Face> inFaceList)
            : base(inColor, inFaceList)
        {
        }

        /// <summary>
        /// The known-object reader delegate builds instances through this constructor.
        /// </summary>
        protected RenderingHybridShape(IReader inReader)
            : base(inReader)
        {
        }

        /// <summary>
        /// Chains with null copying infos; Clone goes through this path.
        /// </summary>
        public RenderingHybridShape(RenderingHybridShape inRenderingHybridShape) : this(inRenderingHybridShape, null) { }

        public RenderingHybridShape(RenderingHybridShape inRenderingHybridShape, CopyingInfos inInfos)
            : base(inRenderingHybridShape, inInfos)
        {
        }
        #endregion Constructors

        #region Methods

        public override bool Equals(object obj)
        {
            return this.Equals(obj as RenderingHybridShape);
        }

        public override Range3D ComputeBox()
        {
            // Starts empty and unites every rendering's mesh box; a mesh whose box is still empty
            // computes it first, so its cached box is filled as a side effect. Null Renderings
            // gives the empty box.
            Range3D box = Range3D.Empty;

            if (this.Renderings == null)
                return box;
            for (int i = 0; i < this.Renderings.Length; i++)
            {
                RenderingMesh mesh = this.Renderings[i].Mesh;
                if (mesh.MeshBox.IsEmpty)
                    mesh.ComputeMeshBox();
                box.Unite(mesh.MeshBox);
            }

            return box;                               
        }

        public override bool ClearRendering()
        {
            // Leaves Renderings untouched and reports success.
            return true;
        }

        /// <summary>
        /// Sets the renderings value.
        /// </summary>
        public void SetRenderings(Rendering[] inRenderings)
        {
            this.Renderings = inRenderings;
        }

        public bool FindFaces(int inMinVertsPerPlane, float inMinimumPlaneSize, bool inColorFaces)
        {
            // The browser is attached to the first rendering before any check, so Renderings must
            // be non-null with at least one entry; it collects one triangle group per kept plane.
            MeshBrowser brower = new MeshBrowser();
            this.Renderings[0].Brower = brower;
            RenderingMeshFReader reader = new RenderingMeshFReader(this.Renderings);
            // At least two vertices per plane are required: an input of 0 or 1 becomes 2, while 5
            // stays 5.
            int minVertsPerPlane = Math.Max(2, inMinVertsPerPlane);

            PlaneFinding pf = new PlaneFinding()
            {
                MinVertsPerPlane = minVertsPerPlane,
                MinimumPlaneSize = inMinimumPlaneSize
            };
            List<PlaneData> pdl = pf.SearchPlanes(reader);
            // A null or empty plane list returns false before the face list is touched, though the
            // browser is already attached.
            if (pdl == null || (pdl.Count == 0))
                return false;

            // Color.Reset comes before the loop in which Color.Next supplies the face colours.
            Color.Reset();
            int triGroupNum = 0;
            List<Face> faceList = new List<Face>(pdl.Count);
            // ti[i] is read for each plane index i, so the list must hold an entry per plane in
            // pdl.
            List<List<int>> ti = PlaneFinding.FindTriangleIndices(0, reader, pdl);
            for (int i = 0; i < pdl.Count; i++)                
            {
                PlaneData pd = pdl[i];
                // Null planes and planes without triangles are skipped without taking a group
                // number, so group k always corresponds to faceList[k].
                if (pd == null)
                    continue;

                int[] indiceArr = ti[i].ToArray();
                if (indiceArr.Length == 0)
                    continue;

                brower.AddTriangles(triGroupNum++, indiceArr);

                Plane p;
                VectorF c;
                pd.GetPlaneEquationData(out p, out c);
                // original plane's normal vector and distance from
                // coordinate origin are:
                UnitVectorF axis = p.normal;  // unit normal vector
                // A point on the plane derived from its equation: normal (0,0,1) with distance 3
                // gives (0,0,-3).
                VectorF axisLocation = -axis * p.distance;
                // a location at plane from where we can de-project each
                // of the verts/triangles in the above-computed vert and
                // triangle index lists:
                PointF reference = new PointF(
                    axisLocation.X, axisLocation.Y, axisLocation.Z);

                // The frame sits at that point with the plane normal as its axis; the face built
                // on its planar surface gets a colour only when inColorFaces is true.
                BasicFrameRef fref = new BasicFrameRef(
                    new Frame(new Point(reference), new UnitVector(axis)));
                PlanarSurface ps = new PlanarSurface(false, fref);

                SurfaceFace nsf = new SurfaceFace(ps);

                if (inColorFaces == true) nsf.SetColorRaw(Color.Next());

                faceList.Add(nsf);

            } // for (int i = 0; i < pdl.Count; i++)

            // Replaces the face list with one face per kept plane, in group order.
            SetFaceList(faceList, false);

            // Texture coordinates are derived from face colours only when faces were set and
            // renderings exist.
            if ((this.FaceList != null) && (this.FaceList.Count > 0)
                && (this.Renderings != null))
            {
                // Don't forget to call this method after the faces have
                // been read back into this instance
                this.Renderings[0].ComputeTextureCoordinatesFromFacesColor<Face>(this.FaceList);
            }

            // True even when every plane was skipped, as long as some plane data came back.
            return true;
        }

        private void ComputeTextureCoordinatesFromFacesColor()
        {
        }

        /// <summary>
        /// Returns always null.
        /// </summary>
        public override IMeshMaker CreateMeshMaker(MeshMakerParameter inParameters, ISceneObject inOwner)
        {
            return null;
        }
		#endregion Methods

        #region ISimilar Members
        public override bool IsSimilar(object inOther)
        {
            RenderingHybridShape renderingHybridShape = inOther as RenderingHybridShape;
            if (renderingHybridShape == null)
                return false;

            // Only the type test is added; the comparison itself is left to WithFacesShape.
            return base.IsSimilar(renderingHybridShape);
        }
        #endregion ISimilar Members

        #region IEquatable<RenderingHybridShape> Members
        public bool Equals(RenderingHybridShape other)
        {
            if (other == null)
                return false;

            // Once other is non-null, equality is decided entirely by the base class.
            return base.Equals(other);
        }
        #endregion IEquatable<RenderingHybridShape> Members

        #region IEqualisable Members
        public override bool Equalise(object inOther)
        {
            RenderingHybridShape renderingHybridShape = inOther as RenderingHybridShape;
            if (renderingHybridShape == null)
                return false;

            // The type is checked first, so equalising against another shape kind changes nothing
            // and returns false.
            return base.Equalise(inOther);
        }
        #endregion IEqualisable Members

        #region IKnownObject members
        [PreserveAttribute]
        private static IEnumerable<Type> GetKnownType()
        {
            return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        private static readonly Guid TypeIdentifier = new Guid("216C48A5-171D-489F-8A14-41C0E037960F");

        public override Guid GetTypeIdentifier() { return TypeIdentifier; }
        
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return delegate { return new RenderingHybridShape(); };
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate(IReader reader) { return new RenderingHybridShape(reader); };
        }

        public override System.Type[] GetKnownTypes()
        {
            return new Type[] { typeof(RenderingHybridShape) };
        }
        #endregion IKnownObject members

        #region ICopyable Members
        public override object Clone()
        {
            // Copies with null copying infos through the chained constructor.
            return new RenderingHybridShape(this);
        }
        public override object Copy(CopyingInfos inInfos)
        {
            return new RenderingHybridShape(this, inInfos);
        }
        #endregion

        #region IReplaceable Members
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            RenderingHybridShape wfShape = inOther as RenderingHybridShape;
            if (wfShape == null)
                return false;

            // Replacement from another shape kind is refused before the base class is reached.
            return base.Replace(wfShape, inInfos);
        }

        #endregion
    }
}
