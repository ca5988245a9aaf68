using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;

using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Geometry;
using GalriVo.Base.Geometry.Meshes;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Meshes.Browsers;
using GalriVo.Geometry.Meshes.Readers;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Surfaces;
using GalriVo.Geometry.Algos.PlaneFinder;
using Plane = GalriVo.Geometry.Algos.PlaneFinder.Plane;

using GalriVo.Base.Editables;

namespace GalriVo.Geometry.Shapes
{
    /// <summary>
    /// Hybrid shape composed of faces.
    /// </summary>
    [DataContractAttribute]
    [KnownType("GetKnownType")]
    [DebuggerDisplay("HybridShape '{UserName}'")]
    public sealed class HybridShape : WithFacesShape, IHybridShape, IEquatable<HybridShape>
    {
        // This identifier must remain the same for each version of the shape!

        static readonly Guid TypeIdentifier = new Guid("A4C3FE73-E1AF-4CD6-A796-066AEC130492");

        // The PropertyModifications identifier of the mesh. 

        const PropertyModifications MeshPM = PropertyModifications.Shape;

        // The mesh of the shape.

        MeshF mesh;

        // The mesh browsers of the shape.

        MeshBrowser[] browsers;

        /// <summary>
        /// True if the shape is a mesh based shape.
        /// </summary>
        public override bool IsMesh
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the triangles mesh of the shape.
        /// </summary>
        [IgnoreEntityFrameworkAttribute]
        [IgnoreDataMember]
        public MeshF Mesh
        {
            get { return mesh; }
            set
            {
                SetMesh(value, true);
            }
        }

        /// <summary>
        /// Sets the shape mesh.
        /// </summary>
        public void SetMesh(MeshF inValue, bool inManageUndoRedo)
        {
            SetAddress<MeshF>(mesh, inValue, (v) =>
            {
                mesh = v;
                // MeshPM tags this change as a shape change, so that listeners of the shape's
                // geometry see a new mesh.
                OnPropertyChanged("Mesh", MeshPM);
            }, "Mesh", inManageUndoRedo);
        }

        /// <summary>
        /// Sets the shape mesh without taking care of undo redo.
        /// </summary>
        public void SetMeshRaw(MeshF inValue)
        {
            // Bypasses undo/redo and raises no property change, so observers are not told of the
            // new mesh.
            mesh = inValue;
        }

        /// <summary>
        /// Internal identifier of the resource.
        /// </summary>
        [DataMemberAttribute]
        public int MeshId
        {
            // -1 stands for no mesh; setting the id resolves it back to a mesh through the address
            // table.
            get { return mesh != null ? mesh.RefId : -1; }
            set { ResolveAddress<MeshF>(value, mesh, (r) => mesh = (MeshF)r, "Mesh"); }
        }

        /// <summary>
        /// Gets the mesh browsers of the shape.
        /// </summary>
        public MeshBrowser[] Browsers
        {
            get { return browsers; }
        }

        /// <summary>
        /// Initializes a new instance of the Hybrid shape class.
        /// </summary>
        public HybridShape()
            : base()
        {
            mesh = null;
            browsers = null;
        }

        /// <summary>
        /// Initializes a new instance of the Hybrid shape class.
        /// </summary>
        public HybridShape(Color inColor, List<Face> inFaceList, MeshF inMesh)
            : base(inColor, inFaceList)
        {
            mesh = inMesh;
            browsers = null;
        }

        /// <summary>
        /// Initializes a new instance of the Hybrid shape class with a reader.
        /// </summary>
        private HybridShape(IReader inReader)
            : base(inReader)
        {
            // The mesh is assigned through a callback, so it may be set after the constructor
            // returns, once the address is resolved.
            inReader.ReadAddress<MeshF>("Mesh", this, (r) => mesh = r);
            browsers = null;
        }

        /// <summary>
        /// Initializes a new instance of the Hybrid shape class. 
        /// The copy is a deep copy except for the IEditable that are not
        /// IReferenceable, the copy will reference the same resources.
        /// </summary>
        public HybridShape(HybridShape inHybridShape)
            : this(inHybridShape, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the Hybrid shape class. 
        /// The copy is a deep copy except for the IEditable that are not
        /// IReferenceable, the copy will reference the same resources.
        /// </summary>
        public HybridShape(HybridShape inHybridShape, CopyingInfos inInfos)
            : base(inHybridShape, inInfos)
        {
            // With copying infos the mesh goes through inInfos.Copy; without them the copy shares
            // the same mesh instance.
            mesh = inInfos != null ? inInfos.Copy(inHybridShape.mesh) : inHybridShape.mesh;
            // Browsers are never copied; a copy needs a new FindFaces call before its faces map to
            // triangles.
            browsers = null;
        }

        /// <summary>
        /// Determines whether the specified Object is equal to the current Object.
        ///  </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as HybridShape);
        }

        /// <summary>
        /// Computes the global range of the shape.
        /// </summary>
        public override Range3D ComputeBox()
        {
            Range3D contour = Range3D.Empty;

            // Without a mesh the box stays Range3D.Empty.
            if (mesh != null)
            {
                for (int i = 0; i < mesh.Positions.Count; i++)
                    contour.Extend(mesh.Positions[i]);
            }

            return contour;
        }

        /// <summary>
        /// Break all the references of the object with others.
        /// </summary>
        public override void Unreference(bool inManageUndoRedo)
        {
            // The mesh reference is released first, with the same undo/redo choice, before the
            // base class breaks its own references.
            SetMesh(null, inManageUndoRedo);

            base.Unreference(inManageUndoRedo);
        }

        /// <summary>
        /// Find faces on mesh.
        /// </summary>
        public bool FindFaces(int inMinVertsPerPlane, float inMinimumPlaneSize, bool inColorFaces)
        {
            // The browser array is rebuilt on every call, so triangle groups from an earlier
            // search are discarded even when this search finds nothing.
            browsers = new MeshBrowser[1];
            browsers[0] = new MeshBrowser();

            var meshReader = new MeshFReader(mesh);

            // The plane finder is always given at least 2 vertices per plane, whatever the caller
            // passes.
            int vertsPerPlane = Math.Max(2, inMinVertsPerPlane);

            var planeFinder = new PlaneFinding()
            {
                MinVertsPerPlane = vertsPerPlane,
                MinimumPlaneSize = inMinimumPlaneSize,
            };

            var planeDataList = planeFinder.SearchPlanes(meshReader);

            // Returns false with the new empty browser and the face list left as it was.
            if (planeDataList == null || planeDataList.Count == 0)
                return false;

            // Resets the color sequence so that Color.Next() hands out face colors from the start
            // of its sequence on each search.
            Color.Reset();

            // This counter rises only when a face is added, so it always equals faces.Count;
            // browser group i therefore belongs to face i, which the texture pass relies on when
            // it looks groups up by face index.
            int browserindex = 0;

            var faces = new List<Face>(planeDataList.Count);

            List<List<int>> indicesList = PlaneFinding.FindTriangleIndices(0, meshReader, planeDataList);

            for (int i = 0; i < planeDataList.Count; ++i)
            {
                var pd = planeDataList[i];

                if (pd == null)
                    continue;                

                // indicesList is read in step with planeDataList, so entry i holds the triangles
                // of plane i.
                int[] indices = indicesList[i].ToArray();

                // A plane with no triangles gets neither a face nor a browser group, keeping faces
                // and groups aligned.
                if (indices.Length == 0)
                    continue;

                browsers[0].AddTriangles(browserindex++, indices);

                Plane plane;
                VectorF localCenter;

                pd.GetPlaneEquationData(out plane, out localCenter);

                UnitVectorF n = plane.normal;
                // With the plane taken as n·x + distance = 0, -n * distance lies on it; for n =
                // (0,0,1) and distance = -5 the frame origin is (0,0,5).
                VectorF p = -n * plane.distance;

                var frameRef = new BasicFrameRef(new Frame(new Point(new PointF(p.X, p.Y, p.Z)), new UnitVector(n)));
                var surface = new PlanarSurface(false, frameRef) { };

                var face = new SurfaceFace(surface);

                if (inColorFaces)
                    face.SetColorRaw(Color.Next());

                faces.Add(face);
            }

            // The new face list is set without undo/redo, so a search cannot be undone step by
            // step.
            SetFaceList(faces, false);
            // Must follow SetFaceList, because the texture pass reads FaceList and the browser
            // groups built above.
            ComputeTextureCoordinatesFromFacesColor();

            return true;
        }

        /// <summary>
        /// Return items referenced by this object.
        /// </summary>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (var item in base.GetReferencedItems())
                yield return item;

            // The mesh is reported as a referenced item only when one is set.
            if (mesh != null)
                yield return mesh;
        }

        private void ComputeTextureCoordinatesFromFacesColor()
        {
            if (FaceList == null || browsers == null)
                return;

            var red = Color != null ? Color : Color.White;

            // Vertices that belong to no detected face keep PointF2D.P0.
            var textureCoordinates = new List<PointF2D>(mesh.Positions.Count);

            for (int i = 0; i < mesh.Positions.Count; ++i)
                textureCoordinates.Add(PointF2D.P0);

            for (int i = 0; i < FaceList.Count; ++i)
            {
                int[] indexArray;

                // Faces that have no triangle group in the browser are skipped and keep the
                // default coordinate.
                if (!browsers[0].TryGetFaceTrianglesIndicesByFaceIndex(i, out indexArray))
                    continue;

                var face = FaceList[i];
                var color = face.Color;

                for (int j = 0; j < indexArray.Length; ++j)
                {
                    // TriangleIndices is a flat list with three vertex indices per triangle, so
                    // triangle 4 uses entries 12, 13 and 14.
                    int k = indexArray[j] * 3;

                    int p0 = mesh.TriangleIndices[k];
                    int p1 = mesh.TriangleIndices[k + 1];
                    int p2 = mesh.TriangleIndices[k + 2];

                    // A face without a color takes the shape color, or white when the shape has
                    // none.
                    PointF2D c = GetTextureCoordinates(color != null ? color : red);

                    // A vertex shared by several faces keeps the coordinate of the last face that
                    // wrote it.
                    textureCoordinates[p0] = c;
                    textureCoordinates[p1] = c;
                    textureCoordinates[p2] = c;
                }
            }

            // The coordinates are assigned straight onto the mesh, without undo/redo or a property
            // change notification.
            mesh.TextureCoordinates = textureCoordinates;
        }

        /// <summary>
        /// Gets the shape as a writable mesh or null if not a mesh.
        /// </summary>
        public IWritableMeshF WritableMesh
        {
            get { return mesh; }
        }

        /// <summary>
        /// Gets the shape as a readable mesh or null if not a mesh.
        /// </summary>
        public IReadableMeshF ReadableMesh
        {
            get { return mesh; }
        }

        public override IStreamableSceneObject Streamable
        {
            get { return mesh; }
        }

        /// <summary>
        /// Creates a mesh maker for this shape.
        /// </summary>
        public override IMeshMaker CreateMeshMaker(MeshMakerParameter inParameters, ISceneObject inOwner)
        {
            // Triangulation for display is handled by a separate maker that is given this shape.
            return new HybridMeshMaker(inParameters, inOwner, this);
        }
        
        /// <summary>
        /// Returns a boolean indicating if this object is similar to the other one.
        /// </summary>
        public override bool IsSimilar(object inOther)
        {
            HybridShape other = inOther as HybridShape;

            if (other == null)
                return false;

            // Unlike Equals, this compares the meshes by similarity rather than by reference.
            if (!Editable.AreSimilar(mesh, other.mesh))
                return false;

            return base.IsSimilar(other);
        }

        #region IEquatable<Hybrid> Members

        public bool Equals(HybridShape other)
        {
            if (other == null)
                return false;

            // The meshes are compared by reference, so two shapes holding separate but identical
            // meshes are not equal.
            if (mesh != other.mesh) return false;

            return base.Equals(other);
        }

        /// <summary>
        /// Equalises the specified object with this one. 
        /// It means that if this object has some references with others, 
        /// after the assignment it will have the same ones as the specified object.
        /// </summary>
        public override bool Equalise(Object inOther)
        {
            HybridShape other = inOther as HybridShape;

            if (other == null)
                return false;

            bool hasChanged = false;

            // Mesh

            if (mesh != other.mesh)
            {
                Mesh = other.mesh;

                hasChanged = true;
            }

            // The non-short-circuit | makes sure the base class is equalised even when the mesh
            // already changed.
            return hasChanged | base.Equalise(inOther);
        }

        #endregion

        #region Serialization and co.

        /// <summary>
        /// Gets the known types of this object.
        /// </summary>
        [PreserveAttribute]
        static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Gets an identifier that represents the type id of this object.
        /// </summary>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Gets an object to serialize this one.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => { return new HybridShape(); };
        }

        /// <summary>
        /// Gets an object to serialize this one.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => { return new HybridShape(reader); };
        }

        /// <summary>
        /// Gets all the other IKnownObject that can be encapsulated in this one.
        /// </summary>
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(HybridShape) };
        }

        /// <summary>
        /// Gets a clone of this instance of the Hybrid shape class. The clone
        /// is a deep clone except for the IEditable that are not IReferenceable,
        /// the clone will reference the same resources.
        /// </summary>
        public override Object Clone()
        {
            return new HybridShape(this);
        }

        /// <summary>
        /// Returns a copy of this instance of the Hybrid shape class.
        /// </summary>
        public override object Copy(CopyingInfos inInfos)
        {
            return new HybridShape(this, inInfos);
        }

        /// <summary>
        /// Replaces in the current object the references of the specified one.
        /// </summary>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            HybridShape other = inOther as HybridShape;

            if (null == other) return false;

            return base.Replace(other, inInfos);
        }

        /// <summary>
        /// Replaces a reference by the specified one.
        /// </summary>
        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            bool hasChanged = false;

            // Mesh

            hasChanged |= inInfos.Replace(this, mesh, inOld, inNew, (v, b) => SetMesh(v, b));

            // The non-short-circuit | makes sure the base references are replaced even when the
            // mesh was replaced.
            return hasChanged | base.ReplaceReference(inOld, inNew, inInfos);
        }

        protected override long WriteRaw(IWriter inWriter)
        {
            long length = base.WriteRaw(inWriter);

            // Mesh

            length += inWriter.WriteAddress("Mesh", mesh);

            return length;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            // Mesh

            inReader.ReadAddress<MeshF>("Mesh", this, (r) => mesh = r);
        }

        #endregion
    }
}
