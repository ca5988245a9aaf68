/*
 * Wraps an editable object graph (a root plus the items it references) with a file version, a
 * product name and optional header properties, so the whole graph can be saved to a stream and
 * loaded back. Save picks a serializer. Four generic serializers go through the application's
 * serialization helper and rely on the DataContract attributes. The GalriVo JSON and binary
 * writers call Write instead, which emits the version, product name, header properties, Refs and
 * then Root. Loading runs the reader constructor or Read in that same order. It then attaches each
 * ref to the root document, hands it the header properties and runs AfterRead for files older than
 * a threshold version.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Serialization;

using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Types;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Serializers;

using GalriVo.Core.RW;
using GalriVo.Core.Types;

using BinaryReader = GalriVo.Base.RW.Serializers.BinaryReader;
using BinaryWriter = GalriVo.Base.RW.Serializers.BinaryWriter;

namespace GalriVo.Base.Editables
{
    /// <summary>
    /// KnownType names GetKnownType so the DataContract serializers can resolve the concrete types
    /// behind the interface-typed members from whatever the application's known object factory
    /// lists.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class SerializableEditable : IWritable, IReadable
    {
        /// <summary>
        /// Type identifier written by the GalriVo readers and writers to pick this class; changing
        /// it stops existing files from loading as this type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("D4A5025A-2EB5-4BDE-9D9D-49863025A753");

        /// <summary>
        /// Kept out of every attribute-driven serializer; on the generic path the version travels
        /// only as FileVersionString.
        /// </summary>
        [IgnoreEntityFramework]
        [XmlIgnore]
        [IgnoreDataMember]
        public SemVersion FileVersion { get; private set; }

        [DataMember(Order = 0, Name = "FileVersion")]
        public string FileVersionString
        {
            get { return FileVersion.ToString(); }
            set
            {
                // Deserializers set this string, and this setter is the only way FileVersion is
                // restored on the generic path.
                FileVersion = SemVersion.Parse(value, false);
            }
        }

        [DataMember(Order = 1)]
        public string ProductName { get; set; }

        [DataMember(Order = 2)]
        public List<IRWFileHeaderProperty> FileHeaderPropertyList { get; set; }

        /// <summary>
        /// Order 4 puts Root after Refs (Order 3) in DataContract output, matching the order Write
        /// uses.
        /// </summary>
        [DataMember(Order = 4)]
        public IEditable Root { get; set; }

        [DataMember(Order = 3)]
        public List<IEditable> Refs { get; set; }

        /// <summary>
        /// Used by the generic deserializers and by the known-object delegate; everything but
        /// ProductName stays null until a reader or deserializer fills it.
        /// </summary>
        public SerializableEditable()
        {
            FileVersion = null;
            ProductName = ApplicationContext.Current.ProductName;
            FileHeaderPropertyList = null;
            Root = null;
            Refs = null;
        }

        /// <summary>
        /// Stamps the graph with CurrentVersions.FileVersion.
        /// </summary>
        public SerializableEditable(IEditable inEditable) : this(inEditable, CurrentVersions.FileVersion)
        {
        }

        public SerializableEditable(IEditable inEditable, SemVersion inFileVersion)
        {
            FileVersion = inFileVersion;
            ProductName = ApplicationContext.Current.ProductName;
            Root = inEditable;
            FileHeaderPropertyList = null;
            
            // Only a document root contributes header properties; any other root leaves
            // FileHeaderPropertyList null, and Write passes that null list to WriteWritables.
            IDocument document = Root as IDocument;

            if (document != null)
            {
                FileHeaderPropertyList = new List<IRWFileHeaderProperty>(10);
                document.PropertiesToWrite(FileHeaderPropertyList);
            }

            // The referenced set is copied into a list and reversed, so Refs is written in the
            // reverse of the set's enumeration order, and readers rebuild it in that written
            // order.
            HashSet<IEditable> itemSet = Root.GetReferencedItemsRecursively();
            Refs = new List<IEditable>(itemSet);
            Refs.Reverse();
        }

        /// <summary>
        /// Reading constructor used by the GalriVo readers through the delegate below; it must stay
        /// step for step the same as Read.
        /// </summary>
        public SerializableEditable(IReader inReader)
        {
            FileVersion = inReader.ReadFileVersion("FileVersion");
            ProductName = inReader.ReadString("ProductName");
            // Files before 1.0.26 carry no header property list, so nothing is read for it and the
            // next read is Refs; the test uses the reader's FileVersion, not the value just read.
            if (inReader.FileVersion.IsBefore(1, 0, 26))
            {
                FileHeaderPropertyList = null;    
            }
            else
            {
                FileHeaderPropertyList = inReader.ReadReadableList<IRWFileHeaderProperty>("FileHeaderPropertyList");
            }

            // In header-only reading Refs and Root stay null, so GetFileHeader works but there is
            // no graph to return.
            if (inReader.OnlyHeader)
                return;

            // Refs are read before Root, the same order Write uses; swapping them breaks every
            // existing file.
            Refs = inReader.ReadReadableList<IEditable>("Refs");
            Root = inReader.ReadReadable<IEditable>("Root");

            IDocument document = Root as IDocument;

            if (document != null)
            {
                // Each ref gets the root document through SetDocumentRaw; when Root is not a
                // document this block, including the AfterRead pass, is skipped.
                for (int i = 0; i < Refs.Count; i++)
                {
                    Refs[i].SetDocumentRaw(document);
                }

                if (FileHeaderPropertyList != null)
                {
                    document.PropertiesFromRead(FileHeaderPropertyList);
                }

                //Compatibility with version before this one
                if (inReader.FileVersion.IsBefore(CurrentVersions.NeedAfterReadFileVersion))
                {
                    // Only files older than NeedAfterReadFileVersion get this pass: the document
                    // first, then every ref in list order.
                    document.AfterRead(inReader);

                    for (int i = 0; i < Refs.Count; i++)
                    {
                        Refs[i].AfterRead(inReader);
                    }
                }
            }
        }

        /// <summary>
        /// Reached only by reflection through the name given in the KnownType attribute, so
        /// renaming it breaks the generic serializers.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Used by readers that create the object first and then call Read.
            return () => new SerializableEditable();
        }

        public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Used by readers that build the object straight from the stream through the reader
            // constructor.
            return (reader) => new SerializableEditable(reader);
        }

        public Type[] GetKnownTypes()
        {
            return new[]
            {
                typeof(SerializableEditable)
            };
        }

        /// <summary>
        /// Returns the sum of the byte counts of each field write; the field order here must match
        /// the reader constructor and Read. ProductName is copied to a local because WriteString
        /// takes a ref argument and a property cannot be passed by ref.
        /// </summary>
        public long Write(IWriter inWriter)
        {
            string prodname = ProductName;
            long total = inWriter.WriteFileVersion("FileVersion", FileVersion);
            total += inWriter.WriteString("ProductName", ref prodname);
            total += inWriter.WriteWritables("FileHeaderPropertyList", FileHeaderPropertyList);
            total += inWriter.WriteWritables("Refs", Refs);
            total += inWriter.WriteWritable("Root", Root);
            return total;
        }

        /// <summary>
        /// Same steps as the reader constructor, for an instance made by the parameterless
        /// delegate.
        /// </summary>
        public void Read(IReader inReader)
        {
            FileVersion = inReader.ReadFileVersion("FileVersion");
            ProductName = inReader.ReadString("ProductName");
            if (inReader.FileVersion.IsBefore(1, 0, 26))
            {
                FileHeaderPropertyList = null;
            }
            else
            {
                FileHeaderPropertyList = inReader.ReadReadableList<IRWFileHeaderProperty>("FileHeaderPropertyList");
            }

            if (inReader.OnlyHeader)
                return;

            Refs = inReader.ReadReadableList<IEditable>("Refs");
            Root = inReader.ReadReadable<IEditable>("Root");

            IDocument document = Root as IDocument;

            if (document != null)
            {
                for (int i = 0; i < Refs.Count; i++)
                {
                    Refs[i].SetDocumentRaw(document);
                }

                if (FileHeaderPropertyList != null)
                {
                    document.PropertiesFromRead(FileHeaderPropertyList);
                }

                //Compatibility with version before this one
                if (inReader.FileVersion.IsBefore(CurrentVersions.NeedAfterReadFileVersion))
                {
                    document.AfterRead(inReader);

                    for (int i = 0; i < Refs.Count; i++)
                    {
                        Refs[i].AfterRead(inReader);
                    }
                }
            }
        }

        /// <summary>
        /// Nothing to do here, since the read path already runs AfterRead on the document and refs
        /// when the file version needs it.
        /// </summary>
        public void AfterRead(IReader inReader)
        {
        }

        public IFileHeader GetFileHeader()
        {
            // Capacity is the property count plus 2 for the version and product name entries; for
            // example, 3 document properties gives 5. The version comes first, then the product
            // name, then the document properties in list order.
            FileHeader header = new FileHeader(((FileHeaderPropertyList != null) ? FileHeaderPropertyList.Count : 0) + 2);
            header.List.Add(new SemVersionFileHeaderProperty("FileVersion", FileVersion));
            header.List.Add(new StringFileHeaderProperty("ProductName", ProductName));
            if (FileHeaderPropertyList != null)
            {
                header.List.AddRange(FileHeaderPropertyList);
            }
            return header;
        }

        public Boolean Save(Stream inStream, SerializerType inSerializerType)
        {
            // No cancellation, no progress reporting and WriterOptions.None.
            return Save(inStream, inSerializerType, CancellationToken.None, null);
        }

        public bool Save(Stream inStream, SerializerType inSerializerType, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            return Save(inStream, inSerializerType, WriterOptions.None, inCancellationToken,inProgress);
        }

        /// <summary>
        /// Returns false only when a GalriVo writer reports 0 bytes written. The generic
        /// serializers and any unlisted serializer type always give true, and for those the token,
        /// progress and options are not used.
        /// </summary>
        public bool Save(Stream inStream, SerializerType inSerializerType, WriterOptions inOptions, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            bool isok = true;
            switch (inSerializerType)
            {
                case SerializerType.XmlSerializer:
                case SerializerType.DataContractXml:
                case SerializerType.DataContractJson:
                case SerializerType.NewtonsoftJson:
                    ApplicationContext.Current.SerializationHelper.Serialize(inSerializerType, this, inStream);
                break;
                case SerializerType.GalriVoJson:
                    JsonWriter jsonWriter = new JsonWriter(inStream)
                    {
                        Options = inOptions
                    };
                    isok = jsonWriter.Write(this, inCancellationToken, inProgress) > 0;
                break;
                case SerializerType.GalriVoBinary:
                    // GalriVo binary output is always Gzip compressed, and Load and LoadHeader
                    // read it back with the same method.
                    BinaryWriter writer = new BinaryWriter(inStream, CompressionMethod.Gzip)
                    {
                        Options = inOptions
                    };
                    isok = writer.Write(this, inCancellationToken, inProgress) > 0;
                break;
            }

            return isok;
        }

        /// <summary>
        /// Always writes GalriVo binary with Gzip through the given socket; returns false when the
        /// writer reports 0 bytes.
        /// </summary>
        public Boolean Save(Stream inStream, IBinaryWriterSocket inSocket, WriterOptions inOptions, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            BinaryWriter writer = new BinaryWriter(inStream, CompressionMethod.Gzip, inSocket)
            {
                Options = inOptions
            };

            return writer.Write(this, inCancellationToken, inProgress) > 0;
        }

        public static IEditable Load(Stream inStream, SerializerType inSerializerType)
        {
            return Load(inStream, inSerializerType, CancellationToken.None, null);
        }

        /// <summary>
        /// Returns the unwrapped Root, not the wrapper. The result is null when deserialization
        /// gives null or the serializer type is not listed in the switch.
        /// </summary>
        public static IEditable Load(Stream inStream, SerializerType inSerializerType, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            SerializableEditable editable = null;
            switch (inSerializerType)
            {
                case SerializerType.XmlSerializer:
                case SerializerType.DataContractXml:
                case SerializerType.DataContractJson:
                case SerializerType.NewtonsoftJson:
                    editable = ApplicationContext.Current.SerializationHelper.Deserialize<SerializableEditable>(inSerializerType, inStream);    
                    break;
                case SerializerType.GalriVoJson:
                    JsonReader jsonReader = new JsonReader(inStream);
                    editable = jsonReader.Read<SerializableEditable>(inCancellationToken, inProgress);
                    break;
                case SerializerType.GalriVoBinary:
                    BinaryReader reader = new BinaryReader(inStream, CompressionMethod.Gzip);
                    // Read through this reader without the extra flag that LoadHeader passes, so
                    // the full graph is loaded.
                    editable = reader.Read<SerializableEditable>(inCancellationToken, inProgress);
                    break;
            }

            return editable == null ? null : editable.Root;
        }

        /// <summary>
        /// Only GalriVo binary produces a header here; every other serializer type leaves editable
        /// null, and the method returns null.
        /// </summary>
        public static IFileHeader LoadHeader(Stream inStream, SerializerType inSerializerType, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            SerializableEditable editable = null;
            switch (inSerializerType)
            {
                case SerializerType.XmlSerializer:
                case SerializerType.DataContractXml:
                case SerializerType.DataContractJson:
                case SerializerType.NewtonsoftJson:
                    
                    break;
                case SerializerType.GalriVoJson:
                    
                    break;
                case SerializerType.GalriVoBinary:
                    // The extra true argument is the only difference from the reader Load uses.
                    BinaryReader reader = new BinaryReader(inStream, CompressionMethod.Gzip, true);
                    editable = reader.Read<SerializableEditable>(inCancellationToken, inProgress);
                    break;
            }

            return editable == null ? null : editable.GetFileHeader();
        }
    }
}
