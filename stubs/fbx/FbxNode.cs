// Stand-in for the Autodesk FBX SDK's SWIG bindings (Autodesk.Fbx): scene nodes, meshes, their layers and
// layer elements, and surface materials, each filled by FbxImporter from its record of the file (FbxParser):
// Model, Geometry "Mesh" and its LayerElementNormal/UV/Material, Material.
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
        private readonly FbxVector4 preRotation, postRotation, rotationOffset, rotationPivot, scalingOffset, scalingPivot;

        internal FbxNode(string inName) : base(inName)
        {
        }

        /// <summary>
        /// The node of a Model record: its local transform, pivots and offsets from its Properties70; those it
        /// lacks keep their defaults.
        /// </summary>
        internal FbxNode(string inName, FbxRecord inModel) : base(inName)
        {
            FbxVector4 Vector(string inProperty) => inModel.Double3(inProperty) is FbxDouble3 v ? new FbxVector4(v.X, v.Y, v.Z, 0.0) : new FbxVector4(0.0, 0.0, 0.0, 0.0);
            FbxPropertyDouble3 Property(string inProperty, FbxPropertyDouble3 inDefault) => inModel.Double3(inProperty) is FbxDouble3 v ? new FbxPropertyDouble3(v) : inDefault;
            this.LclTranslation = Property("Lcl Translation", this.LclTranslation);
            this.LclRotation = Property("Lcl Rotation", this.LclRotation);
            this.LclScaling = Property("Lcl Scaling", this.LclScaling);
            this.preRotation = Vector("PreRotation");
            this.postRotation = Vector("PostRotation");
            this.rotationOffset = Vector("RotationOffset");
            this.rotationPivot = Vector("RotationPivot");
            this.scalingOffset = Vector("ScalingOffset");
            this.scalingPivot = Vector("ScalingPivot");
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

        // The file's pivots, offsets, pre- and post-rotations (zero when it has none; the stand-in keeps one pivot set).
        public FbxVector4 GetPreRotation(EPivotSet pPivotSet) => this.preRotation;
        public FbxVector4 GetPostRotation(EPivotSet pPivotSet) => this.postRotation;
        public FbxVector4 GetRotationOffset(EPivotSet pPivotSet) => this.rotationOffset;
        public FbxVector4 GetRotationPivot(EPivotSet pPivotSet) => this.rotationPivot;
        public FbxVector4 GetScalingOffset(EPivotSet pPivotSet) => this.scalingOffset;
        public FbxVector4 GetScalingPivot(EPivotSet pPivotSet) => this.scalingPivot;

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
        /// Links inChild to this node as an "OO" connection of the file does: a node as a child, a mesh as the
        /// node's mesh, a material as its next material.
        /// </summary>
        internal void Connect(FbxObject inChild)
        {
            if (inChild is FbxNode node)
                this.children.Add(node);
            else if (inChild is FbxMesh fbxMesh)
                this.mesh = fbxMesh;
            else if (inChild is FbxSurfaceMaterial material)
                this.materials.Add(material);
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

        /// <summary>
        /// The mesh of a Geometry record: Vertices as control points, PolygonVertexIndex as polygons (a negative
        /// index -i-1 closes its polygon), and each LayerElementNormal, UV and Material in the layer of its index.
        /// </summary>
        internal FbxMesh(string inName, FbxRecord inGeometry) : base(inName)
        {
            double[] vertices = inGeometry.Doubles("Vertices");
            for (int i = 0; i + 2 < vertices.Length; i += 3)
                this.controlPoints.Add(new FbxVector4(vertices[i], vertices[i + 1], vertices[i + 2], 0.0));
            List<int> polygon = new List<int>();
            foreach (double index in inGeometry.Doubles("PolygonVertexIndex"))
            {
                polygon.Add(index < 0 ? -(int)index - 1 : (int)index);
                if (index < 0)
                {
                    this.polygons.Add(polygon.ToArray());
                    polygon.Clear();
                }
            }
            foreach (FbxRecord element in inGeometry.Children)
            {
                if (element.Name != "LayerElementNormal" && element.Name != "LayerElementUV" && element.Name != "LayerElementMaterial")
                    continue;
                int layerIndex = Convert.ToInt32(element.Properties[0]);
                while (this.layers.Count <= layerIndex)
                    this.layers.Add(new FbxLayer());
                this.layers[layerIndex].Add(element);
            }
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

        /// <summary>
        /// Sets the layer's normals, UVs or materials from their LayerElement record.
        /// </summary>
        internal void Add(FbxRecord inElement)
        {
            if (inElement.Name == "LayerElementNormal")
                this.normals = new FbxLayerElementNormal(inElement);
            else if (inElement.Name == "LayerElementUV")
                this.uvs[FbxLayerElement.EType.eTextureDiffuse] = new FbxLayerElementUV(inElement);
            else
                this.materials = new FbxLayerElementMaterial(inElement);
        }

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

        /// <summary>
        /// The mapping (MappingInformationType), reference (ReferenceInformationType) and index array (the array
        /// inIndexName) of a LayerElement record.
        /// </summary>
        internal FbxLayerElement(FbxRecord inElement, string inIndexName)
        {
            switch (inElement.Value("MappingInformationType") as string)
            {
                case "ByVertice":
                case "ByControlPoint":
                    this.mappingMode = EMappingMode.eByControlPoint;
                    break;
                case "ByPolygonVertex":
                    this.mappingMode = EMappingMode.eByPolygonVertex;
                    break;
                case "ByPolygon":
                    this.mappingMode = EMappingMode.eByPolygon;
                    break;
                case "AllSame":
                    this.mappingMode = EMappingMode.eAllSame;
                    break;
            }
            string reference = inElement.Value("ReferenceInformationType") as string;
            this.referenceMode = reference == "IndexToDirect" || reference == "Index" ? EReferenceMode.eIndexToDirect : EReferenceMode.eDirect;
            foreach (double index in inElement.Doubles(inIndexName))
                this.indexArray.items.Add((int)index);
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

        internal FbxLayerElementNormal(FbxRecord inElement) : base(inElement, "NormalsIndex")
        {
            double[] values = inElement.Doubles("Normals");
            for (int i = 0; i + 2 < values.Length; i += 3)
                this.directArray.items.Add(new FbxVector4(values[i], values[i + 1], values[i + 2], 0.0));
        }

        public FbxLayerElementArrayTemplateFbxVector4 GetDirectArray()
        {
            return this.directArray;
        }
    }

    public class FbxLayerElementUV : FbxLayerElement
    {
        private readonly FbxLayerElementArrayTemplateFbxVector2 directArray = new FbxLayerElementArrayTemplateFbxVector2();

        internal FbxLayerElementUV(FbxRecord inElement) : base(inElement, "UVIndex")
        {
            double[] values = inElement.Doubles("UV");
            for (int i = 0; i + 1 < values.Length; i += 2)
                this.directArray.items.Add(new FbxVector2 { X = values[i], Y = values[i + 1] });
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
        /// <summary>
        /// The record's Materials array is its index array.
        /// </summary>
        internal FbxLayerElementMaterial(FbxRecord inElement) : base(inElement, "Materials")
        {
        }
    }

    public class FbxLayerElementArrayTemplateInt
    {
        internal readonly List<int> items = new List<int>();

        public int GetCount() => this.items.Count;

        public int GetAt(int pIndex) => this.items[pIndex];
    }

    public class FbxLayerElementArrayTemplateFbxVector4
    {
        internal readonly List<FbxVector4> items = new List<FbxVector4>();

        public int GetCount() => this.items.Count;

        public FbxVector4 GetAt(int pIndex) => this.items[pIndex];
    }

    public class FbxLayerElementArrayTemplateFbxVector2
    {
        internal readonly List<FbxVector2> items = new List<FbxVector2>();

        public int GetCount() => this.items.Count;

        public FbxVector2 GetAt(int pIndex) => this.items[pIndex];
    }

    /// <summary>
    /// A surface material.
    /// </summary>
    public class FbxSurfaceMaterial : FbxObject
    {
        internal FbxSurfaceMaterial(string inName) : base(inName)
        {
        }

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

        /// <summary>
        /// The material of a Material record (Lambert or Phong alike): DiffuseColor and TransparencyFactor from its
        /// Properties70, each invalid when the record lacks it.
        /// </summary>
        internal FbxSurfaceLambert(string inName, FbxRecord inMaterial) : base(inName)
        {
            List<object> transparencyFactor = inMaterial.Property70("TransparencyFactor");
            this.Diffuse = inMaterial.Double3("DiffuseColor") is FbxDouble3 diffuse ? new FbxPropertyDouble3(diffuse) : new FbxPropertyDouble3();
            this.TransparencyFactor = transparencyFactor != null ? new FbxPropertyDouble(Convert.ToDouble(transparencyFactor[0])) : new FbxPropertyDouble();
        }

        public FbxPropertyDouble3 Diffuse { get; }

        public FbxPropertyDouble TransparencyFactor { get; }
    }
}
