/*
 * A serializable list of typed header properties that can be saved to and loaded from a binary
 * stream or byte array. Lookups scan the list in order by identifier, using an ordinal comparison,
 * and act on the first match. Load and Save go through Editable's binary serializer. FileHeader
 * registers a reader-based factory so the known-object system can rebuild it from a stream. The
 * list is written and read under the name produced by nameof(List), so the property's name is part
 * of the stored format.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.RW
{
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public sealed class FileHeader : Editable, GalriVo.Core.RW.IFileHeader
    {
        #region Constructors
        /// <summary>
        /// Capacity 10 only presizes the list; any number of properties can be added.
        /// </summary>
        public FileHeader()
            :base()
        {
            List = new List<IRWFileHeaderProperty>(10);
        }

        public FileHeader(int inCapacity)
            : base()
        {
            List = new List<IRWFileHeaderProperty>(inCapacity);
        }

        /// <summary>
        /// Private; reached only through the reader factory registered below.
        /// </summary>
        private FileHeader(IReader inReader)
            :base(inReader)
        {
            List = inReader.ReadReadableList<IRWFileHeaderProperty>(nameof(List));
        }

        public FileHeader(FileHeader inFileHeader)
            : this(inFileHeader, null)
        { }

        public FileHeader(FileHeader inFileHeader, CopyingInfos inInfos)
            : base(inFileHeader, inInfos)
        {
            // The copy gets its own list, built through the Clone extension, instead of sharing
            // the original instance.
            List = inFileHeader.List.Clone();
        }
        #endregion

        #region IFileHeader Members
        /// <summary>
        /// Returns the live list, not a snapshot, so later changes to List are visible through it.
        /// </summary>
        public IEnumerable<GalriVo.Core.RW.IFileHeaderProperty> Properties
        {
            get
            {
                return List;
            }
        }

        /// <summary>
        /// Returns the first property whose identifier matches exactly, case-sensitive. Later
        /// properties with the same identifier are never reached.
        /// </summary>
        public bool TryGetByIdentifier(string inIdentifier, out GalriVo.Core.RW.IFileHeaderProperty outFileHeaderProperty)
        {
            outFileHeaderProperty = null;
            for (int i = 0; i < List.Count; ++i)
            {
                GalriVo.Core.RW.IFileHeaderProperty tFileHeaderProperty = List[i];

                if (String.Equals(tFileHeaderProperty.Identifier, inIdentifier, StringComparison.Ordinal))
                {
                    outFileHeaderProperty = tFileHeaderProperty;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Stops at the first identifier match even when that property is not a TProperty. The cast
        /// then yields null and the result is false, and later properties are not examined. For
        /// example, with ("Date", DoubleFileHeaderProperty) before ("Date",
        /// DateTimeFileHeaderProperty), asking for DateTimeFileHeaderProperty returns false.
        /// </summary>
        public bool TryGetByIdentifier<TProperty>(string inIdentifier, out TProperty outFileHeaderProperty) where TProperty : class, GalriVo.Core.RW.IFileHeaderProperty
        {
            outFileHeaderProperty = null;
            for (int i = 0; i < List.Count; ++i)
            {
                GalriVo.Core.RW.IFileHeaderProperty tFileHeaderProperty = List[i];

                if (String.Equals(tFileHeaderProperty.Identifier, inIdentifier, StringComparison.Ordinal))
                {
                    outFileHeaderProperty = tFileHeaderProperty as TProperty;
                    break;
                }
            }

            return outFileHeaderProperty != null;
        }

        public static FileHeader Load(byte[] inBuffer)
        {
            return Load(inBuffer, CancellationToken.None, null);
        }

        public static FileHeader Load(byte[] inBuffer, CancellationToken inCancellationToken, IProgress<GalriVo.Core.Types.ProgressValue> inProgress)
        {
            // The buffer is wrapped in a MemoryStream that is disposed once loading returns. It
            // must hold the binary format Save produces.
            using (System.IO.MemoryStream tMemStream = new System.IO.MemoryStream(inBuffer))
            {
                return Editable.Load<FileHeader>(tMemStream, SerializerType.Binary, inCancellationToken, inProgress);
            }
        }

        public static FileHeader Load(System.IO.Stream inStream)
        {
            return Load(inStream, CancellationToken.None, null);
        }

        public static FileHeader Load(System.IO.Stream inStream, CancellationToken inCancellationToken, IProgress<GalriVo.Core.Types.ProgressValue> inProgress)
        {
            return Editable.Load<FileHeader>(inStream, SerializerType.Binary, inCancellationToken, inProgress);
        }

        /// <summary>
        /// Returns the serialized bytes, or null when the stream Save reports failure, so callers
        /// must check for null.
        /// </summary>
        public byte[] Save(CancellationToken inCancellationToken, IProgress<GalriVo.Core.Types.ProgressValue> inProgress)
        {
            using (System.IO.MemoryStream tMemStream = new System.IO.MemoryStream())
            {
                if (Save(tMemStream, inCancellationToken, inProgress))
                {
                    return tMemStream.ToArray();
                }
                return null;
            }
        }

        public byte[] Save(CancellationToken inCancellationToken)
        {
            return Save(inCancellationToken, null);
        }

        public bool Save(System.IO.Stream inStream, CancellationToken inCancellationToken, IProgress<GalriVo.Core.Types.ProgressValue> inProgress)
        {
            // Always uses the binary serializer with no writer options, which is the format every
            // Load overload reads.
            SerializableEditable tSerializable = new SerializableEditable(this);
            return tSerializable.Save(inStream, SerializerType.Binary, WriterOptions.None, inCancellationToken, inProgress);
        }
        #endregion

        #region Class Methods
        /// <summary>
        /// Only the property lists are compared, via ListEquals; Editable base state plays no part.
        /// </summary>
        public bool Equals(FileHeader other)
        {
            if (other == null)
                return false;

            if (!List.ListEquals(other.List))
                return false;

            return true;
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion

        #region IKnownObject Members
        private static readonly Guid TypeIdentifier = new Guid("280EF4E7-7288-4D07-9768-E4ACFFEC692D");

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return new InstanciateKnownObjectDelegate(() =>
            {
                return new FileHeader();
            });
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return new InstanciateWithReaderKnownObjectDelegate((IReader reader) =>
            {
                return new FileHeader(reader);
            });
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(FileHeader) };
        }
        #endregion

        #region ICloneable Members
        public override object Clone()
        {
            return new FileHeader(this);
        }
        #endregion

        #region IEditable Members
        public override object Copy(CopyingInfos inInfos)
        {
            return new FileHeader(this, inInfos);
        }
        #endregion

        #region ISerializable Members
        protected override long WriteRaw(IWriter inWriter)
        {
            long tCount = base.WriteRaw(inWriter);

            // Written under the List property's name, and ReadRaw and the reader constructor read
            // the same name.
            tCount += inWriter.WriteWritables(nameof(List), List);

            return tCount;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            // Replaces the whole list rather than merging into the existing one.
            List = inReader.ReadReadableList<IRWFileHeaderProperty>(nameof(List));
        }
        #endregion


        /// <summary>
        /// Settable, so callers and ReadRaw can swap in a new list; Properties and the lookups then
        /// use the new instance.
        /// </summary>
        public List<GalriVo.Base.RW.IRWFileHeaderProperty> List { get; set; }
    }
}
