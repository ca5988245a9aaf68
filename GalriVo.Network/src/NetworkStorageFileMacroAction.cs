/*
 * Captures a file of a network storage as a macro action that can be stored and later turned back
 * into a NetworkStorageFile through CreateStorageFile. Besides the base state it keeps the server
 * item's connector id and path, and these two values travel through every constructor, the copy
 * methods, equality and the named-field binary IO. WriteRaw, ReadRaw and the reader constructor
 * must all handle base state first, then FileConnectorId, then FilePath. The known-object members
 * supply a fixed type identifier and factory delegates so a reader can pick and build this class.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Storages;
using GalriVo.Base.Types;

namespace GalriVo.Network
{
    /// <summary>
    /// Records a file of a network storage so that a macro can rebuild it later: the network connector id
    /// (base), and the connector id and path of the file on the server.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class NetworkStorageFileMacroAction : StorageFileMacroAction, IEquatable<NetworkStorageFileMacroAction>
    {
        #region Private Members

        /// <summary>
        /// Both stay at Guid.Empty and null after the parameterless constructor until set or read.
        /// </summary>
        private Guid fileConnectorId;
        private string filePath;

        #endregion
        #region Public Properties

        [DataMember]
        public Guid FileConnectorId
        {
            get { return fileConnectorId; }
            set { fileConnectorId = value; }
        }

        [DataMember]
        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }

        #endregion
        #region Constructor

        public NetworkStorageFileMacroAction()
        {
            this.fileConnectorId = Guid.Empty;
            this.filePath = null;
        }

        public NetworkStorageFileMacroAction(NetworkStorageFile inNetworkStorageFile)
            : base(inNetworkStorageFile)
        {
            // The base constructor has already taken its part of inNetworkStorageFile; these two
            // values come from its ServerStorageItem.
            this.fileConnectorId = inNetworkStorageFile.ServerStorageItem.ConnectorId;
            this.filePath = inNetworkStorageFile.ServerStorageItem.Path;
        }

        #endregion
        #region IO Constructors

        /// <summary>
        /// The base constructor reads the base fields first, so the field order here must match WriteRaw.
        /// </summary>
        private NetworkStorageFileMacroAction(IReader inReader)
            : base(inReader)
        {
            this.fileConnectorId = inReader.ReadGuid("FileConnectorId");
            this.filePath = inReader.ReadString("FilePath");
        }

        #endregion
        #region Copy Constructors

        public NetworkStorageFileMacroAction(NetworkStorageFileMacroAction inNetworkStorageFileMacroAction)
            : this(inNetworkStorageFileMacroAction, null)
        {
        }

        public NetworkStorageFileMacroAction(NetworkStorageFileMacroAction inNetworkStorageFileMacroAction, CopyingInfos inInfos)
            : base(inNetworkStorageFileMacroAction, inInfos)
        {
            // Fields are copied directly; inInfos is only passed on to the base copy constructor.
            this.fileConnectorId = inNetworkStorageFileMacroAction.fileConnectorId;
            this.filePath = inNetworkStorageFileMacroAction.filePath;
        }

        #endregion
        #region Overrides of Object

        public override string ToString()
        {
            return "NetworkStorageFileMacroAction";
        }

        public override bool Equals(Object obj)
        {
            return Equals(obj as NetworkStorageFileMacroAction);
        }

        public override int GetHashCode()
        {
            // Uses the identity hash, so two instances that Equals reports equal will usually hash
            // differently.
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion
        #region Overrides of StorageFileMacroAction

        public override IStorageFile CreateStorageFile()
        {
            return new NetworkStorageFile(this);
        }

        #endregion
        #region Implementation of IKnownObject

        /// <summary>
        /// Named by the KnownType attribute and found by reflection only, so its name must match;
        /// it returns every type the known-object factory holds.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion
        #region Implementation of IEquatable<NetworkStorageFileMacroAction>

        public bool Equals(NetworkStorageFileMacroAction other)
        {
            if (other == null)
                return false;

            // Own fields are checked before the base comparison; string.Equals treats two null
            // paths as equal.
            if (this.fileConnectorId != other.fileConnectorId)
                return false;

            if (!string.Equals(this.filePath, other.filePath))
                return false;

            // Base state is checked last, so equal connector id and path alone do not make two
            // actions equal.
            return base.Equals(other);
        }

        #endregion
        #region Implementation of IKnownObject.

        /// <summary>
        /// Persisted type identifier used to pick this class when reading.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("5C2E9B47-0A8D-4F13-9E6B-D4A17C38F250");
        /// <summary>
        /// Stored with the data to pick this class when reading; changing it would stop saved
        /// actions from being matched.
        /// </summary>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new NetworkStorageFileMacroAction();
        }
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Builds through the private reader constructor, which reads base state and then the
            // two fields.
            return reader => new NetworkStorageFileMacroAction(reader);
        }
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(NetworkStorageFileMacroAction) };
        }

        #endregion
        #region Implementation of ICopyable.

        public override object Clone()
        {
            return new NetworkStorageFileMacroAction(this);
        }
        public override object Copy(CopyingInfos inInfos)
        {
            return new NetworkStorageFileMacroAction(this, inInfos);
        }

        #endregion

        #region IO Methodes

        protected override Int64 WriteRaw(IWriter inWriter)
        {
            // Base part is written first and its size starts the running total.
            Int64 bytesWritten = base.WriteRaw(inWriter);

            // Each write returns its size, which is added to the total; the field names must match
            // those read back.
            bytesWritten += inWriter.WriteGuid("FileConnectorId", ref this.fileConnectorId);
            bytesWritten += inWriter.WriteString("FilePath", ref this.filePath);

            return bytesWritten;
        }
        protected override void ReadRaw(IReader inReader)
        {
            // Reads in the same order WriteRaw writes; reordering either side shifts every
            // following value.
            base.ReadRaw(inReader);

            this.fileConnectorId = inReader.ReadGuid("FileConnectorId");
            this.filePath = inReader.ReadString("FilePath");
        }

        #endregion
    }
}
