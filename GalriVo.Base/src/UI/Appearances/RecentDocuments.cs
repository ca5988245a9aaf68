/*
 * Keeps an ordered list of document addresses as a saved UI item. It converts between storage
 * files and those strings through the storage service of the current application context. AddFile
 * and RemoveFile turn a file into its absolute URI string before editing the list. GetFiles parses
 * each string back into a Uri, asks the service for the file, and can drop entries it fails to
 * resolve. The list is written and read as plain strings after the inherited identifier, and
 * Clone, Equals and the copy constructor treat it as the only state beyond that identifier.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Storages;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Base.UI.Appearances
{
    /// <summary>
    /// Most-recent-first list of document URIs, stored as absolute URI strings.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class RecentDocuments : 
        ItemAppearance,
        IEquatable<RecentDocuments>
    {
        #region Accessors && Properties

        #region Paths

        /// <summary>
        /// Holds absolute URI strings, newest at index 0 when filled by AddFile; entries read from
        /// storage are kept exactly as they were written.
        /// </summary>
        [DataMember]
        public List<string> Paths { get; set; }

        #endregion

        #endregion

        #region Methods

        #region Ctors

        public RecentDocuments() : base()
        {
            // Starts empty, so GetFiles on a new instance returns an empty list.
            Paths = new List<string>(20);
        }

        #endregion    
        
        #region Readable Ctors

        protected RecentDocuments(IReader inReader) : base(inReader)
        {
            // Read right after the identifier, matching WriteRaw.
            Paths = inReader.ReadStrings("Paths");
        }

        #endregion

        #region Copy Ctors

        /// <summary>
        /// Throws if the source Paths is null; the list is copied, the strings are shared.
        /// </summary>
        public RecentDocuments(RecentDocuments inRecentDocuments) : base(inRecentDocuments)
        {
            Paths = new List<string>(inRecentDocuments.Paths);
        }

        #endregion

        #region Equals

        public override bool Equals(Object obj)
        {
            var other = obj as RecentDocuments;
            if (other == null)
            {
                return false;
            }
            return Equals(other);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion

        #region KnownObject

        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion

        #region Paths

        /// <summary>
        /// Null files are ignored. Removing before inserting moves an existing entry to the front,
        /// so there are no duplicates.
        /// </summary>
        public void AddFile(IStorageFile inFile)
        {
            if (inFile == null)
            {
                return;
            }
            // Same conversion as RemoveFile, so both methods compare strings built the same way.
            var uri = ApplicationContext.Current.StoragesService.GetUri(inFile);
            var serial = uri.AbsoluteUri;
            // Example: Paths [a, b, c] and file b give [a, c] after Remove, then [b, a, c] after
            // Insert; a new file d gives [d, a, b, c].
            Paths.Remove(serial);
            Paths.Insert(0, serial);
        }

        /// <summary>
        /// Unparseable or unresolved paths are skipped, and dropped from Paths when purging; a null
        /// or empty extension filter keeps every file.
        /// </summary>
        public IList<IStorageFile> GetFiles(string[] inKeepExts, bool inPurge)
        {
            var serv = ApplicationContext.Current.StoragesService;
            // Sized to the number of paths, the most the result can hold.
            var fileList = new List<IStorageFile>(Paths.Count);
            for (var i = 0; i < Paths.Count; i++)
            {
                Uri uri;
                try
                {
                    // The Uri constructor throws on null, relative or malformed strings; the catch
                    // turns each of these into a null uri so the entry takes the unresolved
                    // branch.
                    uri = new Uri(Paths[i]);
                }
                catch (Exception)
                {
                    uri = null;
                }
                if (uri != null && serv.TryFindStorageFile(uri, out IStorageFile sf))
                {
                    // Files filtered out by extension stay in Paths even when purging; only
                    // unparsed or unfound entries are removed.
                    if (inKeepExts == null || inKeepExts.Length == 0 || inKeepExts.ContainsExt(sf.Ext))
                    {
                        fileList.Add(sf);
                    }
                }
                else if (inPurge)
                {
                    // Stepping back after RemoveAt keeps the next path from being skipped.
                    Paths.RemoveAt(i);
                    // Example: Paths [a, b, c] with b unresolved: at i 1, b is removed and i drops
                    // to 0, then the loop increment brings it back to 1, which now points at c.
                    i--;
                }
            }
            return fileList;
        }

        /// <summary>
        /// Unlike AddFile, there is no null guard here.
        /// </summary>
        public bool RemoveFile(IStorageFile inFile)
        {
            var uri = ApplicationContext.Current.StoragesService.GetUri(inFile);
            var serial = uri.AbsoluteUri;
            // Returns false when the string is not present; Remove drops only the first match.
            return Paths.Remove(serial);
        }

        #endregion

        #region IEquatable

        public bool Equals(RecentDocuments other)
        {
            if (other == null)
            {
                return false;
            }

            // The path lists are compared before the base identifier.
            if (!Paths.ListEquals(other.Paths))
            {
                return false;
            }

            return base.Equals(other);
        }

        #endregion

        #region IKnownObject

        private static readonly Guid TypeIdentifier = new Guid(0x8B171E93, 0x0E9B, 0x4F18, 0xA1, 0x40, 0x27,
                                                               0xF6, 0xA8, 0xED, 0xB4, 0xBF);

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new RecentDocuments();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new RecentDocuments(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(RecentDocuments) };
        }

        #endregion

        #region ICloneable

        public override object Clone()
        {
            return new RecentDocuments(this);
        }

        #endregion

        #region IWritable

        /// <summary>
        /// Only base and Paths are stored; order must match ReadRaw.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            var sum = base.WriteRaw(inWriter);
            // Strings are written as they are; no URI parsing happens until GetFiles.
            sum += inWriter.WriteStrings("Paths", Paths);
            return sum;
        }

        #endregion

        #region IReadable

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            Paths = inReader.ReadStrings("Paths");
        }

        #endregion

        #endregion
    }
}
