/*
 * Base for editable descriptions of how to reach a repository, identified by a connector Guid.
 * Subclasses supply the repository type and build the storage connector configuration. This class
 * handles the identifier, copying, equality and persistence. Saving and loading use the Newtonsoft
 * JSON serializer, to and from a stream or a byte array. Equality looks only at the connector
 * identifier, so connections of different subclasses with the same identifier compare equal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Storages;
using GalriVo.Base.Types;
using GalriVo.Core.Types;

namespace GalriVo.Base.Repositories
{
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public abstract class RepositoryConnection : Editable, IRepositoryConnection, IEquatable<RepositoryConnection>
    {
        #region Member variables

        /// <summary>
        /// Guid.Empty when the parameterless constructor is used.
        /// </summary>
        private Guid connectorIdentifier;

        #endregion
        #region Properties
        
        /// <inheritdoc />
        public abstract Type RepositoryType { get; }

        /// <inheritdoc />
        public abstract IStorageConnectorConfiguration CreateStorageConnectorConfiguration();

        /// <inheritdoc />
        [DataMember]
        public Guid ConnectorIdentifier
        {
            get => connectorIdentifier;
            // The new identifier is stored inside SetValue's callback, which also raises
            // PropertyChanged as a data modification.
            set => this.SetValue(connectorIdentifier, value, b =>
                {
                    connectorIdentifier = b;
                    OnPropertyChanged(nameof(ConnectorIdentifier), PropertyModifications.Data);
                }, nameof(ConnectorIdentifier), true);
        }

        #endregion
        #region Constructors

        /// <inheritdoc />
        protected RepositoryConnection()
        {
            this.connectorIdentifier = Guid.Empty;
        }

        /// <inheritdoc />
        protected RepositoryConnection(Guid inConnectorIdentifier)
        {
            this.connectorIdentifier = inConnectorIdentifier;
        }

        /// <inheritdoc />
        protected RepositoryConnection(IReader inReader)
            : base(inReader)
        {
            // Read under the same name that WriteRaw writes it.
            this.connectorIdentifier = inReader.ReadGuid(nameof(ConnectorIdentifier));
        }

        /// <inheritdoc />
        protected RepositoryConnection(RepositoryConnection inRepositoryConnection)
            : this(inRepositoryConnection, null)
        {
        }

        /// <inheritdoc />
        protected RepositoryConnection(RepositoryConnection inRepositoryConnection, CopyingInfos inInfos)
            : base(inRepositoryConnection, inInfos)
        {
            // The copy keeps the source's identifier, so it compares equal to the source.
            this.connectorIdentifier = inRepositoryConnection.connectorIdentifier;
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return obj is RepositoryConnection ? this.Equals(obj as RepositoryConnection) : false;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // The hash follows the connector identifier, matching what Equals compares.
            return this.connectorIdentifier.GetHashCode();
        }

        /// <inheritdoc />
        public virtual IRepositoryConnection Copy()
        {
            // Depends on Clone returning an IRepositoryConnection; any other result makes the cast
            // throw.
            return (IRepositoryConnection)this.Clone();
        }

        /// <inheritdoc />
        public static IRepositoryConnection Load(byte[] inBuffer, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            using (MemoryStream memoryStream = new MemoryStream(inBuffer))
            {
                // The buffer is read as Newtonsoft JSON, the format the byte-array Save writes, so
                // the two overloads round-trip.
                return Load<IRepositoryConnection>(memoryStream, SerializerType.NewtonsoftJson, inCancellationToken, inProgress);
            }
        }

        /// <inheritdoc />
        public static IRepositoryConnection Load(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            return Load<IRepositoryConnection>(inStream, SerializerType.NewtonsoftJson, inCancellationToken, inProgress);
        }

        /// <inheritdoc />
        public byte[] Save(CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                this.Save(memoryStream, SerializerType.NewtonsoftJson, WriterOptions.None, inCancellationToken, inProgress);

                // The bool from Save is not checked; the array holds whatever the serializer wrote
                // to the stream.
                return memoryStream.ToArray();
            }
        }

        /// <inheritdoc />
        public bool Save(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            return this.Save(inStream, SerializerType.NewtonsoftJson, WriterOptions.None, inCancellationToken, inProgress);
        }

        /// <inheritdoc />
        public bool Equals(RepositoryConnection other)
        {
            if (other == null)
                return false;

            // Only the identifier decides; any other state from Editable or a subclass is ignored.
            if (this.connectorIdentifier != other.connectorIdentifier)
                return false;

            return true;
        }

        /// <summary>
        /// Gets the types that are registered as known due to the application context.
        /// </summary>
        /// <returns>IEnumerable&lt;Type&gt;.</returns>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Named by the KnownType attribute; the types come from the current application
            // context's factory.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(RepositoryConnection) };
        }

        protected override long WriteRaw(IWriter inWriter)
        {
            long count = base.WriteRaw(inWriter);
            // The identifier is passed by ref, and count adds up the amounts reported by the base
            // and this write.
            count += inWriter.WriteGuid(nameof(ConnectorIdentifier), ref this.connectorIdentifier);

            return count;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // Read after the base state, matching the order used by WriteRaw.
            this.connectorIdentifier = inReader.ReadGuid(nameof(ConnectorIdentifier));
        }
        #endregion
    }
}
