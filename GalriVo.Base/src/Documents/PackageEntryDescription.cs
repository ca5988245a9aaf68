/*
 * Describes one file listed in a package manifest: the path it had on disk, its path relative to
 * the package root, and an optional version. The constructors and property setters turn
 * backslashes in paths into forward slashes, so entries from different platforms compare alike.
 * Instances serialize either through the data-contract and XML attributes or through the
 * IWriter/IReader pair. The known-object members let the factory create an instance either blank
 * or from a reader. Equality compares all four fields, and cloning copies all four.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Comparers;
using GalriVo.Base.Context;
using GalriVo.Base.Types;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Serializers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GalriVo.Base.Extensions;
using System.Runtime.CompilerServices;

namespace GalriVo.Base.Documents
{
    /// <summary>
    /// A package entry description is declared in the package manifest (related to ISO Open Packaging Convention).
    /// <br />The within package relative path is unique for each entry.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public class PackageEntryDescription
        : IPackageEntryDescription,
          IKnownObject,
          GalriVo.Base.Types.ICloneable,
          IWritable,
          IReadable,
          IEquatable<PackageEntryDescription>
    {
        #region Private fields

        /// <summary>
        /// Paths hold forward slashes when assigned by setter or public constructor, but the two
        /// reader paths store the strings exactly as read.
        /// </summary>
        private string originalAbsolutePath;
        private string relativePath;

        /// <summary>
        /// The flag is kept apart from version and is written and compared on its own, so a null
        /// version with the flag true can be represented.
        /// </summary>
        private bool haveVersion;
        private SemVersion version;

        #endregion


        #region Public properties

        [DataMember]
        [XmlAttribute("OriginalAbsolutePath")]
        public string OriginalAbsolutePath
        {
            get { return originalAbsolutePath; }
            // Normalization keeps null as null, and for example "C:\Proj\tex\a.png" becomes
            // "C:/Proj/tex/a.png".
            set { originalAbsolutePath = CrossPlatformNormalization(value); }
        }


        [DataMember]
        [XmlAttribute("RelativePath")]
        public string RelativePath
        {
            get { return relativePath; }
            set { relativePath = CrossPlatformNormalization(value); }
        }

        [DataMember]
        [XmlAttribute("HaveVersion")]
        public bool HaveVersion
        {
            get { return haveVersion; }
            set { haveVersion = value; }
        }
        [IgnoreDataMember]
        [XmlIgnore]
        public SemVersion Version
        {
            get { return version; }
            set { version = value; }
        }
        /// <summary>
        /// Text form of Version, because Version itself is excluded from both serializers. Null or
        /// empty text clears the version, any other text goes through SemVersion.Parse, and a null
        /// version writes null.
        /// </summary>
        [DataMember]
        [XmlAttribute("Version")]
        public string VersionToString { get => version != null ? version.ToString() : null; set => version = !String.IsNullOrEmpty(value) ? SemVersion.Parse(value) : null; }

        #endregion


        #region public Contructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PackageEntryDescription()
        {
            originalAbsolutePath = null;
            relativePath = null;

            haveVersion = false;
            version = null;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="inOriginalAbsolutePath">Original/Absolute path of a file</param>
        /// <param name="inRelativePath">Path of a file relative to another file. Uniq within a package.</param>
        public PackageEntryDescription(string inOriginalAbsolutePath, string inRelativePath)
        {
            // Both paths pass through the same backslash normalization as the property setters.
            this.originalAbsolutePath = CrossPlatformNormalization(inOriginalAbsolutePath);
            this.relativePath = CrossPlatformNormalization(inRelativePath);

            haveVersion = false;
            version = null;
        }

        /// <summary>
        /// Constructor for deserialisation by a reader.
        /// </summary>
        /// <param name="inReader"></param>
        private PackageEntryDescription(IReader inReader)
        {
            // Reads the four fields under the names and in the order that WriteRaw uses, without
            // applying the backslash normalization to the strings.
            originalAbsolutePath = inReader.ReadString("OriginalAbsolutePath");
            relativePath = inReader.ReadString("RelativePath");
            haveVersion = inReader.ReadBool("HaveVersion");
            version = inReader.ReadFileVersion("Version");
        }

        public PackageEntryDescription(PackageEntryDescription inPackageEntryDescription)
        {
            originalAbsolutePath = inPackageEntryDescription.originalAbsolutePath;
            relativePath = inPackageEntryDescription.relativePath;

            haveVersion = inPackageEntryDescription.haveVersion;
            // The version is copied into a new SemVersion so the clone holds its own instance,
            // while the immutable strings are shared.
            version = inPackageEntryDescription.version != null ? new SemVersion(inPackageEntryDescription.version) : null;
        }

        #endregion

        #region Public override Methods

        public override bool Equals(object obj)
        {
            return Equals(obj as PackageEntryDescription);
        }

        /// <summary>
        /// Combines the two paths and the flag but not the version; entries that are equal under
        /// Equals still hash alike, because every hashed field is also compared there. With both
        /// paths null and the flag false, the steps are 17*31 = 527, then 527*31 = 16337, then
        /// 16337*31 + 0 = 506447.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + (originalAbsolutePath != null ? originalAbsolutePath.GetHashCode() : 0);
                hash = hash * 31 + (relativePath != null ? relativePath.GetHashCode() : 0);
                hash = hash * 31 + haveVersion.GetHashCode();
                return hash;
            }
        }

        #endregion


        #region Known types

        /// <summary>
        /// Private reserved method, used to obtain all the known types.
        /// <br />This saves us having to manually call the three other methods every time.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Hands every type registered with the application's known-object factory to the
            // data-contract serializer, through the KnownType attribute that names this method.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion


        #region Private static methods

        private static string CrossPlatformNormalization(string inPath)
        {
            return inPath?.Replace("\\", "/");
        }

        #endregion


        #region IEquatable<PackageEntryDescription> implementation

        /// <summary>
        /// Compares the stored paths with ordinal string equality, and because setters normalize
        /// them, "a\b" and "a/b" set through setters count as equal.
        /// </summary>
        public bool Equals(PackageEntryDescription other)
        {
            if (other == null)
            {
                return false;
            }

            if (!String.Equals(originalAbsolutePath, other.originalAbsolutePath))
            {
                return false;
            }
            if (!String.Equals(relativePath, other.relativePath))
            {
                return false;
            }

            if (haveVersion != other.haveVersion)
            {
                return false;
            }

            // object.Equals treats two null versions as equal and otherwise defers to SemVersion's
            // own Equals.
            if (!object.Equals(version, other.version))
            {
                return false;
            }

            return true;
        }

        #endregion


        #region IKnownObject members

        /// <summary>
        /// Fixed identifier that GetTypeIdentifier returns to the known-object factory.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("4782CA1A-7A9E-444F-B9B9-B872D093C688");

        public virtual Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public virtual InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => { return new PackageEntryDescription(); };
        }

        /// <summary>
        /// The reader delegate reaches the private reader constructor, so the factory builds a
        /// filled instance in one call instead of creating one and then calling Read.
        /// </summary>
        public virtual InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (IReader reader) => { return new PackageEntryDescription(reader); };
        }

        public virtual Type[] GetKnownTypes()
        {
            return new Type[] { typeof(PackageEntryDescription) };
        }
        #endregion


        #region ICloneable Members

        public virtual object Clone()
        {
            return new PackageEntryDescription(this);
        }

        #endregion


        #region IWritable members

        public long Write(IWriter inWriter)
        {
            return WriteRaw(inWriter);
        }

        /// <summary>
        /// Adds up the sizes reported by each write, and the field names and order must stay in
        /// step with ReadRaw and the reader constructor.
        /// </summary>
        protected virtual long WriteRaw(IWriter inWriter)
        {
            long lSize = 0;

            lSize += inWriter.WriteString("OriginalAbsolutePath", ref originalAbsolutePath);
            lSize += inWriter.WriteString("RelativePath", ref relativePath);

            lSize += inWriter.WriteBool("HaveVersion", haveVersion);
            lSize += inWriter.WriteFileVersion("Version", version);

            return lSize;
        }

        #endregion


        #region IReadable members

        public void Read(IReader inReader)
        {
            ReadRaw(inReader);
        }

        /// <summary>
        /// Overwrites all four fields in place with the same names and order as the reader
        /// constructor, again without path normalization.
        /// </summary>
        protected virtual void ReadRaw(IReader inReader)
        {
            originalAbsolutePath = inReader.ReadString("OriginalAbsolutePath");
            relativePath = inReader.ReadString("RelativePath");

            haveVersion = inReader.ReadBool("HaveVersion");
            version = inReader.ReadFileVersion("Version");
        }

        /// <summary>
        /// Empty hook called after a read, which derived classes can override.
        /// </summary>
        public virtual void AfterRead(IReader inReader)
        {

        }

        #endregion
    }
}
