/*
 * Lists the files of a package together with the package format version, and also serves as the
 * loaded file object for a package. The constructor taking a root document builds the list in a
 * set order. The root file comes first, then a screenshot named after it with ".png" appended if
 * one exists on disk, then each external file the document reports, with duplicates skipped. The
 * IFile members expose the entries as items and treat the first entry as the root. Serialization
 * goes either through the data-contract and XML attributes or through WriteRaw/ReadRaw, which
 * store "Version" and "Entries".
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Comparers;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.Types;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Serializers;
using GalriVo.Core.Geometry;
using GalriVo.Core.RW;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace GalriVo.Base.Documents
{
    /// <summary>
    /// Interface of a manifest of a package (packagea, e.g. a project file and others files, interdependant).
    /// </summary>
    /// <remarks>Related with ISO : "Open Packaging Convention : Part 2 : Packaging directory structure"</remarks>
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public class PackageManifest
        : IPackageManifest, IKnownObject, GalriVo.Base.Types.ICloneable, IWritable, IReadable, IFile, IEquatable<PackageManifest>
    {
        #region Private fields

        // Configuration version.
        private SemVersion version;

        #endregion

        #region IFile Members

        /// <summary>
        /// A manifest never reports itself as corrupt.
        /// </summary>
        public bool IsCorrupt => false;

        /// <summary>
        /// No coordinate system is stored here: the out value is set to XY_Z only because an out
        /// parameter must be assigned, and returning false tells callers not to use it.
        /// </summary>
        public bool TryGetCoordinateSystem(out CoordinateSystem outCoordinateSystem)
        {
            outCoordinateSystem = CoordinateSystem.XY_Z;
            return false;
        }

        public bool HasRootItem => true;

        /// <summary>
        /// Relies on the root-first order set by the root-document constructor. An empty Entries
        /// list makes this throw ArgumentOutOfRangeException, and a null list throws
        /// NullReferenceException.
        /// </summary>
        public object GetRootItem()
        {
            // The root document is always the first entry.
            return Entries[0];
        }

        public IEnumerable<object> GetItems()
        {
            return Entries;
        }

        /// <summary>
        /// Matches the exact runtime type only, so entries of subclasses of inType are not
        /// returned, and null entries are skipped.
        /// </summary>
        public IEnumerable<object> GetItems(Type inType)
        {
            for (int i = 0; i < Entries.Count; i++)
            {
                var lItem = Entries[i];

                if (lItem != null && lItem.GetType() == inType)
                {
                    yield return lItem;
                }
            }
        }

        /// <summary>
        /// Unlike the Type overload, the as cast also returns subclasses and interface
        /// implementations of TItem.
        /// </summary>
        public IEnumerable<TItem> GetItems<TItem>() where TItem : class
        {
            for (int i = 0; i < Entries.Count; i++)
            {
                var lItem = Entries[i] as TItem;

                if (null != lItem)
                {
                    yield return lItem;
                }
            }
        }

        public void GetItems<TItem1>(out HashSet<TItem1> outItems1)
           where TItem1 : class
        {
            // The as cast includes subclasses of TItem1 and skips null entries.
            outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());

            for (int i = 0; i < Entries.Count; i++)
            {
                var lItem = Entries[i] as TItem1;

                if (null != lItem)
                {
                    outItems1.Add(lItem);
                }
            }
        }

        /// <summary>
        /// Each set is filled by its own pass over Entries, so an entry that matches several of the
        /// requested types lands in each of those sets.
        /// </summary>
        public void GetItems<TItem1, TItem2>(out HashSet<TItem1> outItems1,
                                             out HashSet<TItem2> outItems2)
            where TItem1 : class
            where TItem2 : class
        {
            outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());
            outItems2 = new HashSet<TItem2>(new ReferenceEqualityComparer<TItem2>());

            for (int i = 0; i < Entries.Count; i++)
            {
                var lItem = Entries[i] as TItem1;

                if (null != lItem)
                {
                    outItems1.Add(lItem);
                    continue;
                }
            }

            for (int i = 0; i < Entries.Count; i++)
            {
                var lItem = Entries[i] as TItem2;

                if (null != lItem)
                {
                    outItems2.Add(lItem);
                    continue;
                }
            }
        }

        /// <summary>
        /// Same pattern as the two-type overload, with one pass over Entries per requested type.
        /// </summary>
        public void GetItems<TItem1, TItem2, TItem3>(out HashSet<TItem1> outItems1,
                                                     out HashSet<TItem2> outItems2,
                                                     out HashSet<TItem3> outItems3)
            where TItem1 : class
            where TItem2 : class
            where TItem3 : class
        {
            outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());
            outItems2 = new HashSet<TItem2>(new ReferenceEqualityComparer<TItem2>());
            outItems3 = new HashSet<TItem3>(new ReferenceEqualityComparer<TItem3>());

            for (int i = 0; i < Entries.Count; i++)
            {
                var lItem = Entries[i] as TItem1;

                if (null != lItem)
                {
                    outItems1.Add(lItem);
                    continue;
                }
            }

            for (int i = 0; i < Entries.Count; i++)
            {
                var lItem = Entries[i] as TItem2;

                if (null != lItem)
                {
                    outItems2.Add(lItem);
                    continue;
                }
            }

            for (int i = 0; i < Entries.Count; i++)
            {
                var lItem = Entries[i] as TItem3;

                if (null != lItem)
                {
                    outItems3.Add(lItem);
                    continue;
                }
            }
        }


        /// <summary>
        /// Makes four full passes over Entries, so the work grows with the entry count times the
        /// number of requested types.
        /// </summary>
        public void GetItems<TItem1, TItem2, TItem3, TItem4>(out HashSet<TItem1> outItems1,
                                                              out HashSet<TItem2> outItems2,
                                                              out HashSet<TItem3> outItems3,
                                                              out HashSet<TItem4> outItems4)
            where TItem1 : class
            where TItem2 : class
            where TItem3 : class
            where TItem4 : class
        {
            outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());
            outItems2 = new HashSet<TItem2>(new ReferenceEqualityComparer<TItem2>());
            outItems3 = new HashSet<TItem3>(new ReferenceEqualityComparer<TItem3>());
            outItems4 = new HashSet<TItem4>(new ReferenceEqualityComparer<TItem4>());

            for (int i = 0; i < Entries.Count; i++)
            {
                var lItem = Entries[i] as TItem1;

                if (null != lItem)
                {
                    outItems1.Add(lItem);
                    continue;
                }
            }

            for (int i = 0; i < Entries.Count; i++)
            {
                var lItem = Entries[i] as TItem2;

                if (null != lItem)
                {
                    outItems2.Add(lItem);
                    continue;
                }
            }

            for (int i = 0; i < Entries.Count; i++)
            {
                var lItem = Entries[i] as TItem3;

                if (null != lItem)
                {
                    outItems3.Add(lItem);
                    continue;
                }
            }

            for (int i = 0; i < Entries.Count; i++)
            {
                var lItem = Entries[i] as TItem4;

                if (null != lItem)
                {
                    outItems4.Add(lItem);
                    continue;
                }
            }
        }

        #endregion


        #region Public properties

        /// <summary>
        /// Version of the file or of a config of the solution.
        /// </summary>
        [IgnoreDataMember]
        [XmlIgnore]
        public SemVersion Version
        {
            get { return version; }
            set { version = value; }
        }

        /// <summary>
        /// Only for serialisation/deserialisation.
        /// </summary>
        [DataMember]
        [XmlAttribute("Version")]
        public string VersionToString { get => version != null ? version.ToString() : null; set => version = !String.IsNullOrEmpty(value) ? SemVersion.Parse(value) : null; }

        /// <summary>
        /// Entry order matters, because GetRootItem reads index 0 as the root document.
        /// </summary>
        [DataMember]
        [XmlArrayItem("Entry", typeof(PackageEntryDescription))]
        public List<PackageEntryDescription> Entries { get; set; }

        #endregion


        #region Public Constructors

        /// <summary>
        /// Constructor of config file manifest.
        /// </summary>
        public PackageManifest()
        {
            // A new manifest starts with the current package format version and an empty entry
            // list with room for 20 entries.
            version = new SemVersion(CurrentVersions.PackageVersion);

            Entries = new List<PackageEntryDescription>(20);
        }

        /// <summary>
        /// Used by the part of the application which knows the relations between various files.
        /// <br/>Generally, the application knows the active files and can link them together.
        /// </summary>
        /// <param name="inRootDocument"></param>
        public PackageManifest(IDocument inRootDocument)
        {
            // Manifests built from a document are also stamped with the current package format
            // version.
            version = new SemVersion(CurrentVersions.PackageVersion);

            // Path of the root GalriVo document.
            string lRootGalriVoDocumentDirectoryPath = String.IsNullOrEmpty(inRootDocument.Filename) ? null : Path.GetDirectoryName(inRootDocument.Filename);

            // The document fills this list with its external files, and the starting capacity of
            // 10 only reserves room.
            var lExternalFiles = new List<ExternalFileInformations>(10);
            inRootDocument.GetExternalFiles(lExternalFiles);


            // The screenshot is looked for beside the root file by appending ".png" to its full
            // name, so "C:/Proj/a.prj" gives "C:/Proj/a.prj.png".
            string lRootGalriVoDocumentScreenshotPath = inRootDocument.Filename + ".png";
            bool lRootGalriVoDocumentScreenshotHasToBeAdded = ApplicationContext.Current.FileHelper.FileExists(lRootGalriVoDocumentScreenshotPath);

            // Capacity is the external file count plus one for the root, plus one more when the
            // screenshot exists, so 3 external files with a screenshot reserve 5 slots.
            List<PackageEntryDescription> lEntries = new List<PackageEntryDescription>(lRootGalriVoDocumentScreenshotHasToBeAdded ? lExternalFiles.Count + 2 : lExternalFiles.Count + 1);

            // Root document is necessarly added first.
            lEntries.Add(new PackageEntryDescription(inRootDocument.Filename, lRootGalriVoDocumentDirectoryPath.GetRelativePath(inRootDocument.Filename)));

            // Add screenshot if there is one.
            if (lRootGalriVoDocumentScreenshotHasToBeAdded)
            {
                // The screenshot follows the root directly, so whenever it is present it sits at
                // index 1.
                lEntries.Add(new PackageEntryDescription(lRootGalriVoDocumentScreenshotPath, lRootGalriVoDocumentDirectoryPath.GetRelativePath(lRootGalriVoDocumentScreenshotPath)));
            }


            // Duplicates among external files are judged by this comparer, not by
            // PackageEntryDescription.Equals. The root and screenshot entries are added without
            // this check but still count when later files are checked.
            PackageEntryDescriptionEqualityComparer lPackageEntryDescriptionEqualityComparer = new PackageEntryDescriptionEqualityComparer();

            // Add external files.
            for (int i = 0; i < lExternalFiles.Count; i++)
            {
                var lExternalFile = lExternalFiles[i];

                // Setting the paths through the properties applies the backslash normalization.
                var lPackageEntryDescription = new PackageEntryDescription()
                {
                    OriginalAbsolutePath = lExternalFile.Path,
                    RelativePath = lRootGalriVoDocumentDirectoryPath.GetRelativePath(lExternalFile.Path),

                    HaveVersion = lExternalFile.HaveVersion,
                    Version = lExternalFile.Version
                };

                // Contains scans the list built so far, so each check is linear and the whole loop
                // grows with the square of the file count.
                if (!lEntries.Contains(lPackageEntryDescription, lPackageEntryDescriptionEqualityComparer))
                {
                    lEntries.Add(lPackageEntryDescription);
                }
            }
            // Entries is assigned only once the whole list is built.
            Entries = lEntries;
        }

        /// <summary>
        /// Internal constructor for deserialisation by a reader.
        /// </summary>
        /// <param name="inReader"></param>
        private PackageManifest(IReader inReader)
        {
            // Reads the same two fields, under the same names, that WriteRaw writes.
            version = inReader.ReadFileVersion("Version");
            Entries = inReader.ReadReadableList<PackageEntryDescription>("Entries");
        }

        /// <summary>
        /// Internal constructor for clone.
        /// </summary>
        /// <param name="inPackageManifest"></param>
        public PackageManifest(PackageManifest inPackageManifest)
        {
            // A null version stays null in the copy instead of being replaced by the current
            // version.
            version = inPackageManifest.version != null ? new SemVersion(inPackageManifest.version) : null;

            // A null source list becomes an empty list, and any other list is copied through the
            // Clone extension.
            Entries = inPackageManifest.Entries != null ? inPackageManifest.Entries.Clone() : new List<PackageEntryDescription>(20);
        }

        #endregion


        #region Public override Methods
        public override bool Equals(object obj)
        {
            return Equals(obj as PackageManifest);
        }

        /// <summary>
        /// Hashes by object identity through RuntimeHelpers.GetHashCode, not by the version or the
        /// entries.
        /// </summary>
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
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
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion


        #region IEquatable<PackageManifest> implementation

        /// <summary>
        /// Two manifests are equal when their versions match by object.Equals, where two nulls
        /// match, and their entry lists match under ListEquals.
        /// </summary>
        public bool Equals(PackageManifest other)
        {
            if (other == null)
            {
                return false;
            }

            if (!object.Equals(version, other.version))
            {
                return false;
            }

            if (!Entries.ListEquals(other.Entries))
            {
                return false;
            }

            return true;
        }

        #endregion


        #region IKnownObject members

        /// <summary>
        /// Fixed identifier that GetTypeIdentifier returns to the known-object factory, separate
        /// from the one PackageEntryDescription uses.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("23D7D1B0-FB1A-49E0-8950-43AA17B22873");

        public virtual Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public virtual InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => { return new PackageManifest(); };
        }

        /// <summary>
        /// Sends the factory's reader delegate to the private reader constructor.
        /// </summary>
        public virtual InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (IReader reader) => { return new PackageManifest(reader); };
        }

        public virtual Type[] GetKnownTypes()
        {
            return new Type[] { typeof(PackageManifest) };
        }
        #endregion


        #region ICloneable Members

        public virtual object Clone()
        {
            return new PackageManifest(this);
        }

        #endregion


        #region IWritable members

        public long Write(IWriter inWriter)
        {
            return WriteRaw(inWriter);
        }

        /// <summary>
        /// Writes the version and then the entries, and ReadRaw and the reader constructor read
        /// them back under the same names.
        /// </summary>
        protected virtual long WriteRaw(IWriter inWriter)
        {
            long lSize = 0;

            lSize += inWriter.WriteFileVersion("Version", version);
            lSize += inWriter.WriteWritables("Entries", Entries);

            return lSize;
        }

        #endregion


        #region IReadable members

        public void Read(IReader inReader)
        {
            ReadRaw(inReader);
        }

        /// <summary>
        /// Replaces both fields, so whatever Entries held before is dropped rather than merged.
        /// </summary>
        protected virtual void ReadRaw(IReader inReader)
        {
            version = inReader.ReadFileVersion("Version");
            Entries = inReader.ReadReadableList<PackageEntryDescription>("Entries");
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
