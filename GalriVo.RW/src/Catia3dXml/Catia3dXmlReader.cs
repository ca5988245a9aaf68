using GalriVo.Base;
using GalriVo.Core.Types;
using GalriVo.RW.Catia3dXml.v30;
using GalriVo.RW.Catia3dXml.v42;
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

namespace GalriVo.RW.Catia3dXml
{
    /// <summary>
    /// Reads one archive per call and keeps the binder built for the last read, so an instance
    /// carries state between reads and is not meant to be shared across concurrent reads.
    /// </summary>
    internal class Catia3dXmlReader
    {
        private readonly Catia3dXmlFileReaderOptions options;

        /// <summary>
        /// Fixed at V3 by the constructor and never changed here: the mappers are registered under
        /// V3 (AddMappers in RW.Geometry), while the root is deserialized with the v42 model types.
        /// </summary>
        private Catia3dXmlShemaVersion version;
        private ICatia3dXmlBinder binder;

        public Catia3dXmlReader()
            : this(null)
        {
        }

        public Catia3dXmlReader(Catia3dXmlFileReaderOptions inOptions)
        {
            options = inOptions;
            // Selects which per-version Mapping supplies the root mapper; a version with no mapper
            // for the root syntax makes Read return a file with no items.
            version = Catia3dXmlShemaVersion.V3;
            binder = null;
        }

        /// <summary>
        /// Returns null when the manifest is missing, names zero or several roots, names an empty
        /// root, names an entry that does not exist, or when the root fails to deserialize. A file
        /// is returned even when no mapper matches, just with Solids empty. The cancellation token
        /// is accepted but not checked in this method.
        /// </summary>
        public Catia3dXmlFile Read(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // https://docs.microsoft.com/en-us/dotnet/standard/io/how-to-read-and-write-to-a-newly-created-data-file
            // https://docs.microsoft.com/en-us/dotnet/standard/io/compression
            // https://docs.microsoft.com/en-us/dotnet/api/system.io.compression.ziparchive?view=netframework-4.8
            using (ZipArchive archive = new ZipArchive(inStream, ZipArchiveMode.Read))
            {
                // The entry lookup uses the exact full path, so the manifest only counts when it
                // sits at the archive root under this exact name.
                ZipArchiveEntry manifestEntry = archive.GetEntry("Manifest.xml");
                if (manifestEntry == null)
                {
                    return null;
                }

                string rootEntryName = null;

                using (Stream manifestEntryStream = manifestEntry.Open())
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    // With no resolver, external DTDs and entities named in the manifest are not
                    // fetched while loading.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(manifestEntryStream);
                    XmlNodeList rootList = xmlDoc.GetElementsByTagName("Root");
                    // Exactly one Root element is required; with two or more there is no way to
                    // tell which document is the model, so the read gives up instead of guessing.
                    if (rootList == null || rootList.Count != 1)
                    {
                        return null;
                    }
                    rootEntryName = rootList[0].InnerText;
                }

                if (string.IsNullOrEmpty(rootEntryName))
                {
                    return null;
                }

                // Matches on the entry's file name only, ignoring folders, and compares ordinally.
                // If several entries in different folders share that name, the first one in
                // archive order wins.
                ZipArchiveEntry fileEntry = archive.Entries.FirstOrDefault(e => string.Equals(e.Name, rootEntryName));
                if (fileEntry == null)
                {
                    return null;
                }

                Catia3dXmlFile file = new Catia3dXmlFile();

                v42.Model_3dxml model3dxml = null;
                using (Stream fileEntryStream = fileEntry.Open())
                {
                    // The entry stream is closed right after deserializing, so the model must be
                    // complete in memory before the archive is used again by the mapper.
                    model3dxml = DeserializeModel3dxml(fileEntryStream);
                }
                if (model3dxml == null)
                {
                    return null;
                }

                // Created per read, so progress reporting and options reach the mapper through
                // this binder only.
                binder = new Catia3dXmlBinder(version, options, inProgress);
                // The CLR type name of the deserialized root is the lookup key, so renaming the
                // model class changes which mapper is found.
                string syntax = model3dxml.GetType().Name;
                ICatia3dXmlItemMapper mapper = Catia3dXmlItemMapperStore.Current.GetItemMapperFromSyntax(version, syntax);
                if (mapper != null)
                {
                    object item = mapper.InstanciateAndReadItemFrom(archive, file, binder, model3dxml);
                    if (item != null)
                    {
                        // Only a non-null item is added, so Solids holds at most one entry here
                        // and HasRootItem is true only when mapping succeeded.
                        file.Solids.Add(item);
                    }
                }

                return file;
            }
        }

        /// <summary>
        /// Any exception, including malformed XML, is logged and turned into null so that Read
        /// reports failure with a null result instead of throwing.
        /// </summary>
        private static v42.Model_3dxml DeserializeModel3dxml(Stream inStream)
        {
            StreamReader sr = null;
            StringReader reader = null;
            try
            {
                sr = new StreamReader(inStream);
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(v42.Model_3dxml));
                return (v42.Model_3dxml)xmlSerializer.Deserialize(sr);
            }
            catch (Exception e)
            {
                LogHelper.Exception(nameof(v42.Model_3dxml) + "." + nameof(DeserializeModel3dxml), e);
                return null;
            }
            finally
            {
                sr?.Dispose();
                reader?.Dispose();
            }
        }

        /// <summary>
        /// Reads the whole stream into a string first so that an empty entry can be turned into
        /// null without the serializer throwing on missing root data.
        /// </summary>
        private static XMLRepresentationType DeserializeRepresentation(Stream inStream)
        {
            StreamReader sr = null;
            StringReader reader = null;
            try
            {
                sr = new StreamReader(inStream);
                string s = sr.ReadToEnd();
                if (string.IsNullOrEmpty(s))
                {
                    return null;
                }
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(XMLRepresentationType));
                reader = new StringReader(s);
                return (XMLRepresentationType)xmlSerializer.Deserialize(reader);
            }
            catch (Exception e)
            {
                LogHelper.Exception(nameof(XMLRepresentationType) + "." + nameof(DeserializeModel3dxml), e);
                return null;
            }
            finally
            {
                sr?.Dispose();
                reader?.Dispose();
            }
        }

        private static readonly Type[] v30Types = new Type[]
        {
            typeof(Model_3dxml), // XMLRepresentationType // Model_3dxml represents the root element of each 3dxml file.
            typeof(HeaderType), // XMLRepresentationType // Header
            typeof(RelationType), // XMLRepresentationType // Relation
            typeof(SpecificExtensionType),// XMLRepresentationType // Specific extension
            typeof(ColorBufferType),// XMLRepresentationType // Color Buffer
            typeof(TextureCoordinatesBufferType), // XMLRepresentationType // Buffer of texture coordinates
            typeof(VertexBufferType), // XMLRepresentationType // Vertex & Normal Buffer
            typeof(GraphicPrimitiveType), // XMLRepresentationType // Abstract representation of closed curves, faces, polylines, points, texts, etc.
            typeof(PolylineGPType), // XMLRepresentationType // Parent class of all polyline items
            typeof(LineAttributesType), // XMLRepresentationType // Line drawing attributes
            typeof(ColorType), // XMLRepresentationType // Color
            typeof(RGBAColorType), // XMLRepresentationType // RGBA color
            typeof(GraphicAttributesType), // XMLRepresentationType // Graphic attributes
            typeof(GeneralAttributesType), // XMLRepresentationType // General graphic properties
            typeof(PointAttributesType), // XMLRepresentationType // Point drawing attributes
            typeof(SurfaceAttributesType), // XMLRepresentationType // Surface attributes
            typeof(MaterialApplicationType), // XMLRepresentationType // Material application
            typeof(GraphicMaterialType), // XMLRepresentationType // GraphicMaterial
            typeof(BasicMaterialType), // XMLRepresentationType // Basic material
            typeof(TextureMaterialType), // XMLRepresentationType // Texture material
            typeof(TextureMaterialApplicationType),// XMLRepresentationType // Texture material application
            typeof(MappingOperatorType), // XMLRepresentationType // Texture mapping operator
            typeof(AxisSystemType), // XMLRepresentationType // AxisSystem
            typeof(FaceGPType), // XMLRepresentationType // Faces
            typeof(GraphicPrimitiveSetType), // XMLRepresentationType // Parent class of all primitive sets
            typeof(PolylineSetType), // XMLRepresentationType // Parent class of all polyline sets
            typeof(IndexedPrimitiveSetType), // XMLRepresentationType // Parent class of all indexed primitive sets
            typeof(FaceSetType), // XMLRepresentationType // Faces
            typeof(PolygonalLODType), // XMLRepresentationType // PolygonalLOD
            typeof(XMLRepresentationType),
            typeof(VisualizationRepType), // XMLRepresentationType // Visualization representation
            typeof(BagRepType), // XMLRepresentationType // Bag representation
            typeof(PolygonalRepType), // XMLRepresentationType // PolygonalRep
            typeof(SVGRepType), // XMLRepresentationType // SVG representation
            typeof(GeometricRepresentationType), // XMLRepresentationType // Geometric representation
            typeof(FontFaceNameType), // XMLRepresentationType // Font Face name
            typeof(FontFaceType), // XMLRepresentationType // Font Face
            typeof(FontType), // XMLRepresentationType // Font
            typeof(PixelImageType), // XMLRepresentationType // Pixel image
            typeof(ImageType), // XMLRepresentationType // Image
            typeof(ImageSetType), // XMLRepresentationType // ImageSet
            typeof(OccurencePropertyType), // XMLRepresentationType // Graphic properties of an instance of a 3DXML reference either in CATProduct or in a CATPart document
            typeof(DefaultViewPropertyType), // XMLRepresentationType // Default view used during the visualization of a reference
            typeof(GraphicPropertiesType), // XMLRepresentationType // Graphic properties
            typeof(ViewpointType), // XMLRepresentationType // Viewpoint
            typeof(Viewpoint3DType), // XMLRepresentationType // 3D Viewpoint
            typeof(ProjectionViewpointType), // XMLRepresentationType // Projection viewpoint
            typeof(ParallelViewpointType), // XMLRepresentationType // Parallel viewpoint
            typeof(PerspectiveViewpointType), // XMLRepresentationType // Perspective viewpoint
            typeof(CustomViewpoint3DType), // XMLRepresentationType // Custom viewpoint
            typeof(Viewpoint2DType), // XMLRepresentationType // 2D viewpoint
            typeof(DefaultViewType), // XMLRepresentationType // Default viewpoint
            typeof(AspectType), // XMLRepresentationType // Aspect of a representation
            typeof(GraphicPropertiesAspectType), // XMLRepresentationType // Graphic properties for each individual aspect
            typeof(ExtensionType), // XMLRepresentationType // Extensions
            typeof(InstanceRepExtensionType), // XMLRepresentationType // InstanceRepExtensions
            typeof(ReferenceRepExtensionType), // XMLRepresentationType // ReferenceRepExtensions
            typeof(Instance3DExtensionType), // XMLRepresentationType // Instance3DExtension
            typeof(PCSResourceExtensionType), // XMLRepresentationType // PCSResourceExtension
            typeof(PCSContextExtensionType), // XMLRepresentationType // PCSContextExtension
            typeof(PCSProductExtensionType), // XMLRepresentationType // PCSProductExtension
            typeof(Reference3DExtensionType), // XMLRepresentationType // Reference3DExtension
            typeof(PCSEnvironmentExtensionType), // XMLRepresentationType // PCSEnvironmentExtension
            typeof(EntityType), // XMLRepresentationType // Abstract class
            typeof(InstanceType), // XMLRepresentationType // Abstract class
            typeof(InstanceRepType), // XMLRepresentationType // Representation included by and instance
            typeof(Instance3DType), // XMLRepresentationType // Instance3D
            typeof(ReferenceType), // XMLRepresentationType // Reference
            typeof(ReferenceRepType), // XMLRepresentationType // Reference representation
            typeof(Reference3DType), // XMLRepresentationType // Reference3D
            typeof(ProductStructureType), // XMLRepresentationType // ProductStructure
            typeof(LightSourceType), // XMLRepresentationType // Abstract light source
            typeof(DirectionalLightSourceType), // XMLRepresentationType // Directional light source (or infinite light source)
            typeof(PointLightSourceType), // XMLRepresentationType // Point light source
            typeof(SpotLightSourceType), // XMLRepresentationType // Spot light source
            typeof(NeonLightSourceType), // XMLRepresentationType // Neon light source
            typeof(SessionPropertiesType), // XMLRepresentationType // ViewPort properties stored in a Collaboration
            typeof(SessionPropertiesTypeBackgroundColor)
        };
    }
}
