/*
 * An abstract macro action that stores which storage connector a file belongs to, as a Guid, and
 * leaves building the actual file object to subclasses through CreateStorageFile. The id can come
 * from a file, from a reader or from another action. The reader constructor, WriteRaw and ReadRaw
 * all handle it under the key "ConnectorId", after the base class's data. Equality adds the id to
 * the base comparison.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Macros;
using GalriVo.Base.Properties;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;

namespace GalriVo.Base.Storages
{
    [DataContract]
    [KnownType("GetKnownType")]
    public abstract class StorageFileMacroAction : MacroAction, IStorageFileMacroAction, IEquatable<StorageFileMacroAction>
    {
        #region Members
        /// <summary>
        /// Guid.Empty until a file, reader or source action supplies the connector id.
        /// </summary>
        private Guid connectorId;
        #endregion

        #region Properties

        [DataMember]
        public Guid ConnectorId
        {
            get
            {
                return this.connectorId;
            }
            set
            {
                this.connectorId = value;
            }
        }
        #endregion
        #region Constructors

        protected StorageFileMacroAction()
            : base()
        {
            this.connectorId = Guid.Empty;
        }

        protected StorageFileMacroAction(IStorageFile inStorageFile)
        {
            // inStorageFile is dereferenced without a check, so it must not be null. The base part
            // comes from the parameterless base constructor.
            this.connectorId = inStorageFile.ConnectorId;
        }

        protected StorageFileMacroAction(IReader inReader)
            : base(inReader)
        {
            // Read after base(inReader) has consumed its own fields, so the key order matches
            // WriteRaw: base data first, then ConnectorId.
            this.connectorId = inReader.ReadGuid("ConnectorId");
        }

        protected StorageFileMacroAction(StorageFileMacroAction inStorageFileMacroAction)
            : this(inStorageFileMacroAction, null)
        {
        }

        protected StorageFileMacroAction(StorageFileMacroAction inStorageFileMacroAction, CopyingInfos inInfos)
            : base(inStorageFileMacroAction, inInfos)
        {
            // Guid is a value type, so the copy holds its own id and later changes to either
            // action don't affect the other.
            this.connectorId = inStorageFileMacroAction.connectorId;
        }
        #endregion
        #region Methods
        public abstract IStorageFile CreateStorageFile();

        public override string ToString()
        {
            return "StorageFileMacroAction";
        }
        public override bool Equals(object obj)
        {
            return this.Equals(obj as StorageFileMacroAction);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public bool Equals(StorageFileMacroAction other)
        {
            if (other == null)
                return false;

            // Two actions with equal base state but different connectors compare unequal. The Guid
            // check runs before the base comparison.
            if (!this.connectorId.Equals(other.connectorId))
                return false;

            return base.Equals(other);
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(StorageFileMacroAction) };
        }
        protected override long WriteRaw(IWriter inWriter)
        {
            var bytes = base.WriteRaw(inWriter);

            // The byte count for the id is added to the base count, so the return value is the
            // total written for this object.
            bytes += inWriter.WriteGuid("ConnectorId", ref this.connectorId);

            return bytes;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // Must stay in the same order and use the same key as WriteRaw, or a round trip would
            // read the wrong field.
            this.connectorId = inReader.ReadGuid("ConnectorId");
        }
        #endregion
    }
}
