namespace GalriVo.RW.Catia3dXml.v30
{
	using System;
	using System.Xml.Serialization;

	// The representation part of the 3DXML schema (.3DRep documents: XMLRepresentation, the
	// visualization representations and their buffers, graphic attributes, materials, fonts,
	// images, viewpoints). Class names are the schema's type names (the xsi:type values); members
	// are those the reader and mappers use, the rest of each element is skipped on reading.

	/// <summary>Relation between product entities.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class RelationType
	{
	}

	/// <summary>Application-specific extension.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class SpecificExtensionType
	{
	}

	/// <summary>Colour per vertex ("colors" text, RGB or RGBA).</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class ColorBufferType
	{
	}

	/// <summary>Texture coordinates per vertex.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class TextureCoordinatesBufferType
	{
	}

	/// <summary>Positions and normals ("x y z,x y z,...").</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class VertexBufferType
	{
	}

	/// <summary>Closed curves, faces, polylines, points, texts...</summary>
	[Serializable]
	[XmlInclude(typeof(PolylineGPType))]
	[XmlInclude(typeof(FaceGPType))]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public abstract class GraphicPrimitiveType
	{
	}

	/// <summary>A polyline: "vertices" gives its vertex indices.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class PolylineGPType : GraphicPrimitiveType
	{
	}

	/// <summary>A face made of triangles, strips and fans of vertex indices.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class FaceGPType : GraphicPrimitiveType
	{
	}

	/// <summary>Line drawing attributes.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class LineAttributesType : GraphicAttributesType
	{
	}

	/// <summary>A colour.</summary>
	[Serializable]
	[XmlInclude(typeof(RGBAColorType))]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public abstract class ColorType
	{
	}

	/// <summary>A colour with components in 0..1.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class RGBAColorType : ColorType
	{
	}

	/// <summary>Graphic attributes (general, point, line, surface).</summary>
	[Serializable]
	[XmlInclude(typeof(LineAttributesType))]
	[XmlInclude(typeof(PointAttributesType))]
	[XmlInclude(typeof(SurfaceAttributesType))]
	[XmlInclude(typeof(v42.GeneralAttributesType))]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public abstract class GraphicAttributesType
	{
	}

	/// <summary>Point drawing attributes.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class PointAttributesType : GraphicAttributesType
	{
	}

	/// <summary>Surface attributes: a colour or a material application.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class SurfaceAttributesType : GraphicAttributesType
	{
	}

	/// <summary>Material application.</summary>
	[Serializable]
	[XmlInclude(typeof(TextureMaterialApplicationType))]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class MaterialApplicationType
	{
	}

	/// <summary>Graphic material.</summary>
	[Serializable]
	[XmlInclude(typeof(BasicMaterialType))]
	[XmlInclude(typeof(TextureMaterialType))]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public abstract class GraphicMaterialType
	{
	}

	/// <summary>Basic material.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class BasicMaterialType : GraphicMaterialType
	{
	}

	/// <summary>Texture material.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class TextureMaterialType : BasicMaterialType
	{
	}

	/// <summary>Texture material application.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class TextureMaterialApplicationType : MaterialApplicationType
	{
	}

	/// <summary>Texture mapping operator.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class MappingOperatorType
	{
	}

	/// <summary>Axis system.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class AxisSystemType
	{
	}

	/// <summary>Parent of all primitive sets.</summary>
	[Serializable]
	[XmlInclude(typeof(PolylineSetType))]
	[XmlInclude(typeof(FaceSetType))]
	[XmlInclude(typeof(IndexedPrimitiveSetType))]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public abstract class GraphicPrimitiveSetType
	{
	}

	/// <summary>Polylines (the Edges of a PolygonalRep).</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class PolylineSetType : GraphicPrimitiveSetType
	{
	}

	/// <summary>Parent of all indexed primitive sets.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public abstract class IndexedPrimitiveSetType : GraphicPrimitiveSetType
	{
	}

	/// <summary>Faces (the Faces of a PolygonalRep or of a level of detail).</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class FaceSetType : GraphicPrimitiveSetType
	{
	}

	/// <summary>A level of detail of a PolygonalRep.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class PolygonalLODType
	{
	}

	/// <summary>Root element of a representation (.3DRep) document.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	[XmlRoot("XMLRepresentation", Namespace = "http://www.3ds.com/xsd/3DXML", IsNullable = false)]
	public class XMLRepresentationType
	{
	}

	/// <summary>Visualization representation.</summary>
	[Serializable]
	[XmlInclude(typeof(BagRepType))]
	[XmlInclude(typeof(PolygonalRepType))]
	[XmlInclude(typeof(SVGRepType))]
	[XmlInclude(typeof(GeometricRepresentationType))]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public abstract class VisualizationRepType
	{
	}

	/// <summary>A bag of representations ("Rep" children).</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class BagRepType : VisualizationRepType
	{
	}

	/// <summary>Tessellated representation: faces, edges and the vertex buffer.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class PolygonalRepType : VisualizationRepType
	{
	}

	/// <summary>SVG representation.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class SVGRepType : VisualizationRepType
	{
	}

	/// <summary>Geometric (exact) representation.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class GeometricRepresentationType : VisualizationRepType
	{
	}

	/// <summary>Font face name.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class FontFaceNameType
	{
	}

	/// <summary>Font face.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class FontFaceType
	{
	}

	/// <summary>Font.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class FontType
	{
	}

	/// <summary>Pixel image.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class PixelImageType : ImageType
	{
	}

	/// <summary>Image.</summary>
	[Serializable]
	[XmlInclude(typeof(PixelImageType))]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class ImageType
	{
	}

	/// <summary>Image set.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class ImageSetType
	{
	}

	/// <summary>Graphic properties of an occurrence of a reference.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class OccurencePropertyType
	{
	}

	/// <summary>Graphic properties: general, surface, line and point attributes.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class GraphicPropertiesType
	{
		public v42.GeneralAttributesType GeneralAttributes { get; set; }
	}

	/// <summary>Viewpoint.</summary>
	[Serializable]
	[XmlInclude(typeof(Viewpoint3DType))]
	[XmlInclude(typeof(Viewpoint2DType))]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public abstract class ViewpointType
	{
	}

	/// <summary>3D viewpoint.</summary>
	[Serializable]
	[XmlInclude(typeof(ProjectionViewpointType))]
	[XmlInclude(typeof(CustomViewpoint3DType))]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public abstract class Viewpoint3DType : ViewpointType
	{
	}

	/// <summary>Projection viewpoint.</summary>
	[Serializable]
	[XmlInclude(typeof(ParallelViewpointType))]
	[XmlInclude(typeof(PerspectiveViewpointType))]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public abstract class ProjectionViewpointType : Viewpoint3DType
	{
	}

	/// <summary>Parallel viewpoint.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class ParallelViewpointType : ProjectionViewpointType
	{
	}

	/// <summary>Perspective viewpoint.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class PerspectiveViewpointType : ProjectionViewpointType
	{
	}

	/// <summary>Custom viewpoint.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class CustomViewpoint3DType : Viewpoint3DType
	{
	}

	/// <summary>2D viewpoint.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class Viewpoint2DType : ViewpointType
	{
	}

	/// <summary>Aspect of a representation.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class AspectType
	{
	}

	/// <summary>Graphic properties of one aspect.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class GraphicPropertiesAspectType
	{
	}

	/// <summary>Viewpoint style of a session.</summary>
	[Serializable]
	[XmlType(AnonymousType = true, Namespace = "http://www.3ds.com/xsd/3DXML")]
	public enum SessionPropertiesTypeViewpointStyle
	{
		PARALLEL,
		PERSPECTIVE,
	}

	/// <summary>Rendering style of a session.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public enum RenderingStyleType
	{
		SHADING,
		SHADING_WITH_EDGES,
		WIREFRAME,
	}
}
