// Stand-in for the Autodesk FBX SDK's SWIG bindings (Autodesk.Fbx): scene nodes, meshes, their layers and
// layer elements, and surface materials. Plain holders of what a scene holds; the stand-in's importer never
// fills a scene, so a scene only has its root node.
using System;
using System.Collections.Generic;

namespace Autodesk.Fbx
{
    /// <summary>
    /// A node of the scene tree: local transform, children, mesh and materials.
    /// </summary>
    public class FbxNode : FbxObject
    {
        public enum EPivotSet
        {
            eSourcePivot
        }

        private readonly List<FbxNode> children = new List<FbxNode>();
        private readonly List<FbxSurfaceMaterial> materials = new List<FbxSurfaceMaterial>();
        private FbxMesh mesh;

        internal FbxNode(string inName) : base(inName)
        {
        }

        public FbxPropertyDouble3 LclTranslation { get; } = new FbxPropertyDouble3(new FbxDouble3(0.0, 0.0, 0.0));

        public FbxPropertyDouble3 LclRotation { get; } = new FbxPropertyDouble3(new FbxDouble3(0.0, 0.0, 0.0));

        public FbxPropertyDouble3 LclScaling { get; } = new FbxPropertyDouble3(new FbxDouble3(1.0, 1.0, 1.0));

        public int GetChildCount()
        {
            return this.children.Count;
        }

        /// <summary>
        /// The child at pIndex, or null when there is none.
        /// </summary>
        public FbxNode GetChild(int pIndex)
        {
            return pIndex >= 0 && pIndex < this.children.Count ? this.children[pIndex] : null;
        }

        // The stand-in's nodes carry no pivots, offsets, pre- or post-rotations: zero, as for a new node in the SDK.
        public FbxVector4 GetPreRotation(EPivotSet pPivotSet) => new FbxVector4(0.0, 0.0, 0.0, 0.0);
        public FbxVector4 GetPostRotation(EPivotSet pPivotSet) => new FbxVector4(0.0, 0.0, 0.0, 0.0);
        public FbxVector4 GetRotationOffset(EPivotSet pPivotSet) => new FbxVector4(0.0, 0.0, 0.0, 0.0);
        public FbxVector4 GetRotationPivot(EPivotSet pPivotSet) => new FbxVector4(0.0, 0.0, 0.0, 0.0);
        public FbxVector4 GetScalingOffset(EPivotSet pPivotSet) => new FbxVector4(0.0, 0.0, 0.0, 0.0);
        public FbxVector4 GetScalingPivot(EPivotSet pPivotSet) => new FbxVector4(0.0, 0.0, 0.0, 0.0);

        /// <summary>
        /// The node's mesh, or null when it has none.
        /// </summary>
        public FbxMesh GetMesh()
        {
            return this.mesh;
        }

        public int GetMaterialCount()
        {
            return this.materials.Count;
        }

        /// <summary>
        /// The material at pIndex, or null when there is none.
        /// </summary>
        public FbxSurfaceMaterial GetMaterial(int pIndex)
        {
            return pIndex >= 0 && pIndex < this.materials.Count ? this.materials[pIndex] : null;
        }

        /// <summary>
        /// This node and its descendants.
        /// </summary>
        internal int CountNodes()
        {
            int count = 1;
            foreach (FbxNode child in this.children)
                count += child.CountNodes();
            return count;
        }

        /// <summary>
        /// Destroys the node, its descendants, its mesh and its materials.
        /// </summary>
        public override void Destroy()
        {
            foreach (FbxNode child in this.children)
                child.Destroy();
            foreach (FbxSurfaceMaterial material in this.materials)
                material.Destroy();
            this.mesh?.Destroy();
            base.Destroy();
        }
    }

    /// <summary>
    /// A polygon mesh: control points, polygons as lists of control point indices, and layers.
    /// </summary>
    public class FbxMesh : FbxObject
    {
        private readonly List<FbxVector4> controlPoints = new List<FbxVector4>();
        private readonly List<int[]> polygons = new List<int[]>();
        private readonly List<FbxLayer> layers = new List<FbxLayer>();

        internal FbxMesh(string inName) : base(inName)
        {
        }

        public int GetControlPointsCount()
        {
            return this.controlPoints.Count;
        }

        public FbxVector4 GetControlPointAt(int pIndex)
        {
            return this.controlPoints[pIndex];
        }

        public int GetPolygonCount()
        {
            return this.polygons.Count;
        }

        /// <summary>
        /// The number of corners of polygon pPolygonIndex, or -1 when there is no such polygon.
        /// </summary>
        public int GetPolygonSize(int pPolygonIndex)
        {
            return pPolygonIndex >= 0 && pPolygonIndex < this.polygons.Count ? this.polygons[pPolygonIndex].Length : -1;
        }

        /// <summary>
        /// The control point index at corner pPositionInPolygon of polygon pPolygonIndex, or -1 when there is none.
        /// </summary>
        public int GetPolygonVertex(int pPolygonIndex, int pPositionInPolygon)
        {
            if (pPolygonIndex < 0 || pPolygonIndex >= this.polygons.Count)
                return -1;
            int[] polygon = this.polygons[pPolygonIndex];
            return pPositionInPolygon >= 0 && pPositionInPolygon < polygon.Length ? polygon[pPositionInPolygon] : -1;
        }

        /// <summary>
        /// The number of polygon corners in the mesh.
        /// </summary>
        public int GetPolygonVertexCount()
        {
            int count = 0;
            foreach (int[] polygon in this.polygons)
                count += polygon.Length;
            return count;
        }

        public int GetLayerCount()
        {
            return this.layers.Count;
        }

        /// <summary>
        /// The layer at pIndex, or null when there is none.
        /// </summary>
        public FbxLayer GetLayer(int pIndex)
        {
            return pIndex >= 0 && pIndex < this.layers.Count ? this.layers[pIndex] : null;
        }
    }

    /// <summary>
    /// One layer of a mesh: its normals, materials and UV sets, each possibly absent (null).
    /// </summary>
    public class FbxLayer
    {
        private FbxLayerElementNormal normals;
        private FbxLayerElementMaterial materials;
        private readonly Dictionary<FbxLayerElement.EType, FbxLayerElementUV> uvs = new Dictionary<FbxLayerElement.EType, FbxLayerElementUV>();

        public FbxLayerElementNormal GetNormals()
        {
            return this.normals;
        }

        public FbxLayerElementMaterial GetMaterials()
        {
            return this.materials;
        }

        /// <summary>
        /// The UV set of texture channel pTypeIdentifier (diffuse by default), or null.
        /// </summary>
        public FbxLayerElementUV GetUVs(FbxLayerElement.EType pTypeIdentifier = FbxLayerElement.EType.eTextureDiffuse)
        {
            return this.uvs.TryGetValue(pTypeIdentifier, out FbxLayerElementUV uv) ? uv : null;
        }
    }

    /// <summary>
    /// A per-mesh data set (normals, materials, UVs): how its values map onto the mesh and how they are
    /// referenced (directly or through an index array).
    /// </summary>
    public class FbxLayerElement
    {
        public enum EMappingMode
        {
            eNone = 0,
            eByControlPoint = 1,
            eByPolygonVertex = 2,
            eByPolygon = 3,
            eAllSame = 5
        }

        public enum EReferenceMode
        {
            eDirect = 0,
            eIndexToDirect = 2
        }

        /// <summary>
        /// The kind of a layer element; the texture channels (diffuse first) run from 16 to 30.
        /// </summary>
        public enum EType
        {
            eTextureDiffuse = 16
        }

        private readonly EMappingMode mappingMode;
        private readonly EReferenceMode referenceMode;
        private readonly FbxLayerElementArrayTemplateInt indexArray = new FbxLayerElementArrayTemplateInt();

        internal FbxLayerElement(EMappingMode inMappingMode, EReferenceMode inReferenceMode)
        {
            this.mappingMode = inMappingMode;
            this.referenceMode = inReferenceMode;
        }

        public EMappingMode GetMappingMode()
        {
            return this.mappingMode;
        }

        public EReferenceMode GetReferenceMode()
        {
            return this.referenceMode;
        }

        public FbxLayerElementArrayTemplateInt GetIndexArray()
        {
            return this.indexArray;
        }
    }

    public class FbxLayerElementNormal : FbxLayerElement
    {
        private readonly FbxLayerElementArrayTemplateFbxVector4 directArray = new FbxLayerElementArrayTemplateFbxVector4();

        internal FbxLayerElementNormal(EMappingMode inMappingMode, EReferenceMode inReferenceMode) : base(inMappingMode, inReferenceMode)
        {
        }

        public FbxLayerElementArrayTemplateFbxVector4 GetDirectArray()
        {
            return this.directArray;
        }
    }

    public class FbxLayerElementUV : FbxLayerElement
    {
        private readonly FbxLayerElementArrayTemplateFbxVector2 directArray = new FbxLayerElementArrayTemplateFbxVector2();

        internal FbxLayerElementUV(EMappingMode inMappingMode, EReferenceMode inReferenceMode) : base(inMappingMode, inReferenceMode)
        {
        }

        public FbxLayerElementArrayTemplateFbxVector2 GetDirectArray()
        {
            return this.directArray;
        }
    }

    /// <summary>
    /// Material indices per polygon (or one for all), into the node's materials.
    /// </summary>
    public class FbxLayerElementMaterial : FbxLayerElement
    {
        internal FbxLayerElementMaterial(EMappingMode inMappingMode, EReferenceMode inReferenceMode) : base(inMappingMode, inReferenceMode)
        {
        }
    }

    public class FbxLayerElementArrayTemplateInt
    {
        private readonly List<int> items = new List<int>();

        public int GetCount() => this.items.Count;

        public int GetAt(int pIndex) => this.items[pIndex];
    }

    public class FbxLayerElementArrayTemplateFbxVector4
    {
        private readonly List<FbxVector4> items = new List<FbxVector4>();

        public int GetCount() => this.items.Count;

        public FbxVector4 GetAt(int pIndex) => this.items[pIndex];
    }

    public class FbxLayerElementArrayTemplateFbxVector2
    {
        private readonly List<FbxVector2> items = new List<FbxVector2>();

        public int GetCount() => this.items.Count;

        public FbxVector2 GetAt(int pIndex) => this.items[pIndex];
    }

    /// <summary>
    /// A surface material.
    /// </summary>
    public class FbxSurfaceMaterial : FbxObject
    {
        internal FbxSurfaceMaterial(IntPtr inHandle, bool inMemoryOwn) : base(inHandle, inMemoryOwn)
        {
        }
    }

    /// <summary>
    /// A Lambert material: diffuse colour and transparency factor.
    /// </summary>
    public class FbxSurfaceLambert : FbxSurfaceMaterial
    {
        /// <summary>
        /// A wrapper over the material that cPtr addresses; its properties are invalid when that material is
        /// not a Lambert one.
        /// </summary>
        internal FbxSurfaceLambert(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
            FbxSurfaceLambert lambert = NativeMethods.Target(cPtr) as FbxSurfaceLambert;
            this.Diffuse = lambert != null ? lambert.Diffuse : new FbxPropertyDouble3();
            this.TransparencyFactor = lambert != null ? lambert.TransparencyFactor : new FbxPropertyDouble();
        }

        public FbxPropertyDouble3 Diffuse { get; }

        public FbxPropertyDouble TransparencyFactor { get; }
    }
}
