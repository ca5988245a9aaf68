using GalriVo.Base.Comparers;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Properties;
using GalriVo.Base.Types;
using GalriVo.Core.Logs;
using GalriVo.Core.Types;
using Unity.IL2CPP.CompilerServices;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Threading;

namespace GalriVo.Base.RW.Serializers
{
    /// <summary>
    /// Reads the binary form field by field through a 4096-byte look-ahead buffer. Lists use an int
    /// count prefix where -1 means null. Objects start with a type Guid where an empty Guid means
    /// null. Links to other objects are 4-byte ids, resolved now or when the id is later
    /// registered. An instance holds one stream and is meant for a single Read call, because that
    /// call disposes the decompression stream.
    /// </summary>
    public sealed class BinaryReader : IReader
    {
        public static readonly Guid LogArea = new Guid("BDA5C408-B922-464D-9EE9-AAEEAA7DB2E3");
        public static readonly string LogAreaFriendlyName = Resources.BinaryReader_Log;

        /// <summary>
        /// A ReadReferenceableStore class instance.
        /// </summary>
        private sealed class ReadReferenceableStore : IReferenceableStore
        {
            /// <summary>
            /// Objects already read, keyed by the id each one declared through ReadId. An id may be
            /// registered only once, because Dictionary.Add throws on a duplicate.
            /// </summary>
            private readonly Dictionary<int, IReferenceable> objectByRefId;
            /// <summary>
            /// Pending requests for ids not yet read, which are forward links to objects later in
            /// the stream. Each id maps to every place waiting for it, in arrival order.
            /// </summary>
            private readonly Dictionary<int, List<ToSolveBase>> toResolve;

            /// <summary>
            /// A ReadReferenceableStore class constructor.
            /// </summary>
            public ReadReferenceableStore()
            {
                // The initial capacity of 1000 is only a sizing hint; both maps grow as needed.
                this.objectByRefId = new Dictionary<int, IReferenceable>(1000);
                this.toResolve = new Dictionary<int, List<ToSolveBase>>(1000);
            }

            /// <summary>
            /// Resolve a reference
            /// </summary>
            /// <param name="inEditable">The container of the reference.</param>
            /// <param name="inRefId">The referenced object Id.</param>
            /// <param name="inMethod">The method to call to set the reference.</param>
            /// <param name="inPropertyName">Name of the property.</param>
            /// <param name="inNotifications">The reference modification status (undoable by default).</param>
            public void Resolve(IEditable inEditable, int inRefId, Action<IReferenceable> inMethod, string inPropertyName, PropertyModifications inNotifications)
            {
                // Immediate path: the target was read earlier, so the back link and the setter run
                // now. Otherwise the request waits for Add.
                IReferenceable reference;
                if (this.objectByRefId.TryGetValue(inRefId, out reference))
                {
                    // The back link is recorded on the target before the setter runs, so the
                    // setter already sees which owner and property point to it.
                    reference.SetBackReferenceRaw(new BackReference(inEditable, inPropertyName, inNotifications));
                    inMethod(reference);
                }
                else
                {
                    // Deferred path: the owner, property name and setter are stored and replayed
                    // by Add once the id appears.
                    ReferenceToSolve toSolve = new ReferenceToSolve(inEditable, inPropertyName, inNotifications, inMethod);

                    List<ToSolveBase> toSolveList;
                    if (this.toResolve.TryGetValue(inRefId, out toSolveList))
                    {
                        toSolveList.Add(toSolve);
                    }
                    else
                    {
                        // Small initial capacity because most ids are waited on by only a few
                        // places.
                        this.toResolve.Add(inRefId, new List<ToSolveBase>(3) { toSolve });
                    }
                }
            }

            /// <summary>
            /// Resolve a list of references located in a list. 
            /// </summary>
            /// <param name="inEditable">The container of the reference.</param>
            /// <param name="inRefIds">The referenced list object Id.</param>
            /// <param name="inMethod">The method to call to set the reference.</param>
            /// <param name="inPropertyName">Name of the property.</param>
            /// <param name="inNotifications">The reference modification status (undoable by default).</param>
            public void ResolveList(IEditable inEditable, int[] inRefIds, Action<int, IReferenceable> inMethod, string inPropertyName, PropertyModifications inNotifications)
            {
                // Each element is resolved on its own by index, so some entries can be filled now
                // and others later. The callback puts each result at its original index.
                int length = inRefIds.Length;
                for (int i = 0; i < length; i++)
                {
                    int refId = inRefIds[i];
                    IReferenceable reference;
                    if (this.objectByRefId.TryGetValue(refId, out reference))
                    {
                        reference.SetBackReferenceRaw(new BackReference(inEditable, inPropertyName, inNotifications));
                        inMethod(i, reference);
                    }
                    else
                    {
                        // Keeps the index i so the deferred setter writes into the same slot the
                        // caller reserved.
                        ReferenceToSolveInList toSolve = new ReferenceToSolveInList(inEditable, inPropertyName, inNotifications, i, inMethod);

                        List<ToSolveBase> toSolveList;
                        if (this.toResolve.TryGetValue(refId, out toSolveList))
                        {
                            toSolveList.Add(toSolve);
                        }
                        else
                        {
                            this.toResolve.Add(refId, new List<ToSolveBase>(3) { toSolve });
                        }
                    }
                }
            }

            /// <summary>
            /// Resolve a list of list of references.
            /// </summary>
            /// <param name="inEditable">The container of the reference.</param>
            /// <param name="inRefListIds"> The referenced list of list object Id.</param>
            /// <param name="inMethod">The method to call to set the reference.</param>
            /// <param name="inPropertyName">Name of the property.</param>
            /// <param name="inNotifications">The reference modification status (undoable by default).</param>
            public void ResolveListList(IEditable inEditable, int[][] inRefListIds, Action<int, int, IReferenceable> inMethod, string inPropertyName, PropertyModifications inNotifications)
            {
                // Outer index i and inner index j address one slot of a two-level list.
                int length = inRefListIds.Length;
                for (int i = 0; i < length; i++)
                {
                    int[] refIds = inRefListIds[i];
                    // A null inner array stands for a null inner list and has nothing to resolve.
                    // An empty one simply skips the inner loop.
                    if (refIds != null)
                    {
                        int lengthInner = refIds.Length;
                        for (int j = 0; j < lengthInner; j++)
                        {
                            int refId = refIds[j];
                            IReferenceable reference;
                            if (this.objectByRefId.TryGetValue(refId, out reference))
                            {
                                reference.SetBackReferenceRaw(new BackReference(inEditable, inPropertyName, inNotifications));
                                inMethod(i, j, reference);
                            }
                            else
                            {
                                // Keeps both indexes so the deferred setter can reach the exact
                                // inner slot.
                                ReferenceToSolveInListInList toSolve = new ReferenceToSolveInListInList(inEditable, inPropertyName, inNotifications, i, j, inMethod);

                                List<ToSolveBase> toSolveList;
                                if (this.toResolve.TryGetValue(refId, out toSolveList))
                                {
                                    toSolveList.Add(toSolve);
                                }
                                else
                                {
                                    this.toResolve.Add(refId, new List<ToSolveBase>(3) { toSolve });
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Resolve an address (no notifications and no back references)
            /// </summary>
            /// <param name="inEditable">The container of the reference.</param>
            /// <param name="inRefId">The referenced object Id.</param>
            /// <param name="inMethod">The method to call to set the reference.</param>
            /// <param name="inPropertyName">Name of the property.</param>
            public void ResolveAddress(IEditable inEditable, int inRefId, Action<IReferenceable> inMethod, string inPropertyName)
            {
                // Addresses are plain links: unlike Resolve, no back link is set on the target,
                // and no notification setting is kept.
                IReferenceable reference;
                if (this.objectByRefId.TryGetValue(inRefId, out reference))
                {
                    inMethod(reference);
                }
                else
                {
                    // Deferred address: only the setter is replayed later, through AddressToSolve,
                    // which sets no back link.
                    AddressToSolve toSolve = new AddressToSolve(inEditable, inPropertyName, inMethod);

                    List<ToSolveBase> toSolveList;
                    if (this.toResolve.TryGetValue(inRefId, out toSolveList))
                    {
                        toSolveList.Add(toSolve);
                    }
                    else
                    {
                        this.toResolve.Add(inRefId, new List<ToSolveBase>(3) { toSolve });
                    }
                }
            }

            /// <summary>
            /// Resolve a list of addresses (no notifications and no back references)
            /// </summary>
            /// <param name="inEditable">The container of the reference.</param>
            /// <param name="inRefIds">The referenced list object Id.</param>
            /// <param name="inMethod">The method to call to set the reference.</param>
            /// <param name="inPropertyName">Name of the property.</param>
            public void ResolveAddresses(IEditable inEditable, int[] inRefIds, Action<int, IReferenceable> inMethod, string inPropertyName)
            {
                // Same per-index behaviour as ResolveList, but without back links.
                int length = inRefIds.Length;
                for (int i = 0; i < length; i++)
                {
                    int refId = inRefIds[i];
                    IReferenceable reference;
                    if (this.objectByRefId.TryGetValue(refId, out reference))
                    {
                        inMethod(i, reference);
                    }
                    else
                    {
                        AddressesToSolve toSolve = new AddressesToSolve(inEditable, inPropertyName, i, inMethod);

                        List<ToSolveBase> toSolveList;
                        if (this.toResolve.TryGetValue(refId, out toSolveList))
                        {
                            toSolveList.Add(toSolve);
                        }
                        else
                        {
                            this.toResolve.Add(refId, new List<ToSolveBase>(3) { toSolve });
                        }
                    }
                }
            }

            /// <summary>
            /// Resolve a list of addresses (no notifications and no back references)
            /// </summary>
            /// <param name="inEditable">The container of the reference.</param>
            /// <param name="inRefListIds">The referenced list of list object Id.</param>
            /// <param name="inMethod">The method to call to set the reference.</param>
            /// <param name="inPropertyName">Name of the property.</param>
            public void ResolveAddressesList(IEditable inEditable, int[][] inRefListIds, Action<int, int, IReferenceable> inMethod, string inPropertyName)
            {
                // Same two-level walk as ResolveListList, but without back links. Null inner
                // arrays are skipped.
                int length = inRefListIds.Length;
                for (int i = 0; i < length; i++)
                {
                    int[] refIds = inRefListIds[i];
                    if (refIds != null)
                    {
                        int lengthInner = refIds.Length;
                        for (int j = 0; j < lengthInner; j++)
                        {
                            int refId = refIds[j];
                            IReferenceable reference;
                            if (this.objectByRefId.TryGetValue(refId, out reference))
                            {
                                inMethod(i, j, reference);
                            }
                            else
                            {
                                AddressesListToSolve toSolve = new AddressesListToSolve(inEditable, inPropertyName, i, j, inMethod);

                                List<ToSolveBase> toSolveList;
                                if (this.toResolve.TryGetValue(refId, out toSolveList))
                                {
                                    toSolveList.Add(toSolve);
                                }
                                else
                                {
                                    this.toResolve.Add(refId, new List<ToSolveBase>(3) { toSolve });
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Has no meaning while reading (you don't have to call this method).
            /// </summary>
            /// <typeparam name="TReferenceable">Is a Referenceable.</typeparam>
            /// <param name="inReferenceable">The referenceable.</param>
            /// <returns>Throw a InvalidOperationException.</returns>
            public int GetRefId<TReferenceable>(TReferenceable inReferenceable)
                where TReferenceable : class, IReferenceable
            { throw new InvalidOperationException("ReadReferenceableStore is not design to use GetRefId method!"); }

            /// <summary>
            /// Add a referenceable.
            /// </summary>
            /// <param name="inRefId">The referenceable unique identifier.</param>
            /// <param name="inReferenceable">The referenceable to add.</param>
            public void Add(int inRefId, IReferenceable inReferenceable)
            {
                // Registering first means any link read after this point resolves at once, and the
                // queued links below are then served. A duplicate id throws before any queued
                // request runs.
                this.objectByRefId.Add(inRefId, inReferenceable);

                List<ToSolveBase> toSolveList;
                if (this.toResolve.TryGetValue(inRefId, out toSolveList))
                {
                    // Runs every request that arrived before this object existed, in the order
                    // they were queued, then drops the entry so the same id is never served twice.
                    int length = toSolveList.Count;
                    for (int i = 0; i < length; i++)
                    {
                        toSolveList[i].SetReferenceable(inReferenceable);
                    }
                    // Requests whose id never gets registered stay in toResolve and are never
                    // called. Their slots keep the null placeholders the callers put there.
                    this.toResolve.Remove(inRefId);
                }
            }

            #region ToSolve

            /// <summary>
            /// The ToSolve abstract class.
            /// </summary>
            private abstract class ToSolveBase
            {
                /// <summary>
                /// Gets the editable.
                /// </summary>
                public readonly IEditable Editable;
                /// <summary>
                /// Gets the name of the property.
                /// </summary>
                public readonly string PropertyName;

                /// <summary>
                /// The ToSolve constructor.
                /// </summary>
                /// <param name="inEditable">The container of the reference.</param>
                /// <param name="inPropertyName">Name of the property.</param>
                protected ToSolveBase(IEditable inEditable, string inPropertyName)
                {
                    this.Editable = inEditable;
                    this.PropertyName = inPropertyName;
                }

                /// <summary>
                /// Notify the referenceable.
                /// </summary>
                /// <param name="inReferenceable">The referenceable to notify.</param>
                public abstract void SetReferenceable(IReferenceable inReferenceable);
            }

            /// <summary>
            /// The Address ToSolve.
            /// </summary>
            private class AddressToSolve : ToSolveBase
            {
                /// <summary>
                /// Gets The action to call.
                /// </summary>
                public readonly Action<IReferenceable> Action;

                /// <summary>
                /// The Address ToSolve constructor.
                /// </summary>
                /// <param name="inEditable">The container of the reference.</param>
                /// <param name="inPropertyName">Name of the property.</param>
                /// <param name="inAction">The action to call.</param>
                public AddressToSolve(IEditable inEditable, string inPropertyName, Action<IReferenceable> inAction) : base(inEditable, inPropertyName)
                {
                    this.Action = inAction;
                }

                /// <summary>
                /// Notify the referenceable.
                /// </summary>
                /// <param name="inReferenceable">The referenceable to notify.</param>
                public override void SetReferenceable(IReferenceable inReferenceable)
                {
                    this.Action(inReferenceable);
                }
            }

            /// <summary>
            /// The Addresses ToSolve.
            /// </summary>
            private class AddressesToSolve : ToSolveBase
            {
                /// <summary>
                /// Gets the first Id.
                /// </summary>
                public readonly int Id1;
                /// <summary>
                /// Gets The action to call.
                /// </summary>
                public readonly Action<int, IReferenceable> Action;

                /// <summary>
                /// The Addresses ToSolve constructor.
                /// </summary>
                /// <param name="inEditable">The container of the reference.</param>
                /// <param name="inPropertyName">Name of the property.</param>
                /// <param name="inId1">The first Id.</param>
                /// <param name="inAction">The action to call.</param>
                public AddressesToSolve(IEditable inEditable, string inPropertyName, int inId1, Action<int, IReferenceable> inAction) : base(inEditable, inPropertyName)
                {
                    this.Id1 = inId1;
                    this.Action = inAction;
                }

                /// <summary>
                /// Notify the referenceable.
                /// </summary>
                /// <param name="inReferenceable">The referenceable to notify.</param>
                public override void SetReferenceable(IReferenceable inReferenceable)
                {
                    this.Action(this.Id1, inReferenceable);
                }
            }

            /// <summary>
            /// The Addresses ToSolve.
            /// </summary>
            private class AddressesListToSolve : ToSolveBase
            {
                /// <summary>
                /// Gets the first Id.
                /// </summary>
                public readonly int Id1;
                /// <summary>
                /// Gets the second Id.
                /// </summary>
                public readonly int Id2;
                /// <summary>
                /// Gets The action to call.
                /// </summary>
                public readonly Action<int, int, IReferenceable> Action;

                /// <summary>
                /// The Addresses ToSolve constructor.
                /// </summary>
                /// <param name="inEditable">The container of the reference.</param>
                /// <param name="inPropertyName">Name of the property.</param>
                /// <param name="inId1">The first Id.</param>
                /// <param name="inId2">The second Id.</param>
                /// <param name="inAction">The action to call.</param>
                public AddressesListToSolve(IEditable inEditable, string inPropertyName, int inId1, int inId2, Action<int, int, IReferenceable> inAction) : base(inEditable, inPropertyName)
                {
                    this.Id1 = inId1;
                    this.Id2 = inId2;
                    this.Action = inAction;
                }

                /// <summary>
                /// Notify the referenceable.
                /// </summary>
                /// <param name="inReferenceable">The referenceable to notify.</param>
                public override void SetReferenceable(IReferenceable inReferenceable)
                {
                    this.Action(this.Id1, this.Id2, inReferenceable);
                }
            }

            /// <summary>
            /// The Reference ToSolve base class.
            /// </summary>
            private abstract class ReferenceToSolveBase : ToSolveBase
            {
                /// <summary>
                /// Gets the reference modification status.
                /// </summary>
                public readonly PropertyModifications Notifications;

                /// <summary>
                ///  The Reference ToSolve constructor.
                /// </summary>
                /// <param name="inEditable">The container of the reference.</param>
                /// <param name="inPropertyName">Name of the property.</param>
                /// <param name="inNotifications">The reference modification status (undoable by default).</param>
                protected ReferenceToSolveBase(IEditable inEditable, string inPropertyName, PropertyModifications inNotifications) : base(inEditable, inPropertyName)
                {
                    this.Notifications = inNotifications;
                }

                /// <summary>
                /// Set the referenceable.
                /// </summary>
                /// <param name="inReferenceable">The referenceable.</param>
                public override void SetReferenceable(IReferenceable inReferenceable)
                {
                    // Uses the owner, property name and notification setting captured when the
                    // reference was read, not any state current at Add time.
                    inReferenceable.SetBackReferenceRaw(new BackReference(this.Editable, this.PropertyName, this.Notifications));
                }
            }

            /// <summary>
            /// The Reference ToSolve class.
            /// </summary>
            private class ReferenceToSolve : ReferenceToSolveBase
            {
                /// <summary>
                /// Gets the action to call.
                /// </summary>
                public readonly Action<IReferenceable> Action;

                /// <summary>
                /// The Reference ToSolve constructor.
                /// </summary>
                /// <param name="inEditable">The container of the reference.</param>
                /// <param name="inPropertyName">Name of the property.</param>
                /// <param name="inNotifications">The reference modification status (undoable by default).</param>
                /// <param name="inAction">The code to execute when reference is defined.</param>
                public ReferenceToSolve(IEditable inEditable, string inPropertyName, PropertyModifications inNotifications, Action<IReferenceable> inAction) : base(inEditable, inPropertyName, inNotifications)
                {
                    this.Action = inAction;
                }

                /// <summary>
                /// Set the referenceable.
                /// </summary>
                /// <param name="inReferenceable">The referenceable.</param>
                public override void SetReferenceable(IReferenceable inReferenceable)
                {
                    // The back link must be set before the setter runs, the same order as the
                    // immediate path in Resolve.
                    base.SetReferenceable(inReferenceable);
                    this.Action(inReferenceable);
                }
            }

            /// <summary>
            /// The Reference ToSolve in a list class.
            /// </summary>
            private class ReferenceToSolveInList : ReferenceToSolveBase
            {
                /// <summary>
                /// Gets the first Id: index in list.
                /// </summary>
                public readonly int Id1;
                /// <summary>
                /// Gets the action to call.
                /// </summary>
                public readonly Action<int, IReferenceable> Action;

                /// <summary>
                /// The Reference ToSolve in a list constructor.
                /// </summary>
                /// <param name="inEditable">The container of the reference.</param>
                /// <param name="inPropertyName">Name of the property.</param>
                /// <param name="inNotifications">The reference modification status (undoable by default).</param>
                /// <param name="inId1">The first Id: index in list.</param>
                /// <param name="inAction">The code to execute when reference is defined.</param>
                public ReferenceToSolveInList(IEditable inEditable, string inPropertyName, PropertyModifications inNotifications, int inId1, Action<int, IReferenceable> inAction) : base(inEditable, inPropertyName, inNotifications)
                {
                    this.Id1 = inId1;
                    this.Action = inAction;
                }

                /// <summary>
                /// Set the referenceable.
                /// </summary>
                /// <param name="inReferenceable">The referenceable.</param>
                public override void SetReferenceable(IReferenceable inReferenceable)
                {
                    // Same order as the single reference: back link first, then the indexed
                    // setter.
                    base.SetReferenceable(inReferenceable);
                    this.Action(this.Id1, inReferenceable);
                }
            }

            /// <summary>
            /// The Reference ToSolve in a list in a list class.
            /// </summary>
            private class ReferenceToSolveInListInList : ReferenceToSolveBase
            {
                /// <summary>
                /// Gets the first Id: first index in list.
                /// </summary>
                public readonly int Id1;
                /// <summary>
                /// Gets the first Id: second index in list.
                /// </summary>
                public readonly int Id2;
                /// <summary>
                /// Gets the action to call.
                /// </summary>
                public readonly Action<int, int, IReferenceable> Action;

                /// <summary>
                /// Id1 is the outer list index and Id2 the inner index. Both are passed back
                /// unchanged to the setter.
                /// </summary>
                public ReferenceToSolveInListInList(IEditable inEditable, string inPropertyName, PropertyModifications inNotifications, int inId1, int inId2, Action<int, int, IReferenceable> inAction) : base(inEditable, inPropertyName, inNotifications)
                {
                    this.Id1 = inId1;
                    this.Id2 = inId2;
                    this.Action = inAction;
                }

                /// <summary>
                /// Set the referenceable.
                /// </summary>
                /// <param name="inReferenceable">The referenceable.</param>
                public override void SetReferenceable(IReferenceable inReferenceable)
                {
                    // Back link first, then the two-index setter, as in ResolveListList.
                    base.SetReferenceable(inReferenceable);
                    this.Action(this.Id1, this.Id2, inReferenceable);
                }
            }

            #endregion ToSolve
        }
        private const int BufferSize = 4096;
        private readonly IKnownObjectFactory factory;
        private readonly Stream compressionStream;
        private Stream stream;
        /// <summary>
        /// Bytes pulled from the stream so far, decompressed when a compression layer is used. This
        /// drives progress and the final size check.
        /// </summary>
        private long streamPosition;
        private IReferenceableStore refStore;
        private byte[] buffer;
        /// <summary>
        /// Number of valid bytes in buffer. After a short read it is below BufferSize, and bytes
        /// past it are stale.
        /// </summary>
        private int currentBufferSize; // When < BufferSize : eof of stream readed.
        /// <summary>
        /// Index of the next unread byte in buffer. Every read method advances it by the size it
        /// consumed.
        /// </summary>
        private int offset;
        private IProgress<ProgressValue> progress;
        private double totalProgress;
        private int currentProgress;
        private CancellationToken cancellationToken;
        private long fileSize;

        #region Properties

        /// <summary>
        /// Gets the file version.
        /// </summary>
        public SemVersion FileVersion { get; private set; }

        /// <summary>
        /// Gets a value indicating whether or not to deserialize only the file header.
        /// </summary>
        /// <value>
        ///   <c>true</c> if deserialize only the file header; otherwise, <c>false</c>.
        /// </value>
        public bool OnlyHeader { get; private set; }

        /// <summary>
        /// Gets the file size.
        /// </summary>
        public long FileSize
        {
            get { return this.fileSize; }
            private set
            {
                this.fileSize = value;
                // Precomputes one percent of the file size so Progress can divide once per refill.
                // Example: 4096000 bytes gives 40960 per percent.
                this.totalProgress = value / 100d;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// BinaryReader constructor.
        /// </summary>
        /// <param name="inStream">The stream to deserialize.</param>
        public BinaryReader(Stream inStream)
            : this(inStream, CompressionMethod.None, false)
        { }

        /// <summary>
        /// BinaryReader constructor.
        /// </summary>
        /// <param name="inStream">The stream to deserialize.</param>
        /// <param name="inCompressionMethod">The compression method.</param>
        public BinaryReader(Stream inStream, CompressionMethod inCompressionMethod)
            : this(inStream, inCompressionMethod, false)
        { }

        /// <summary>
        /// BinaryReader constructor.
        /// </summary>
        /// <param name="inStream">The stream to deserialize.</param>
        /// <param name="inCompressionMethod">The compression method.</param>
        /// <param name="inOnlyHeader">if set to <c>true</c> only the header is deserialized.</param>
        public BinaryReader(Stream inStream, CompressionMethod inCompressionMethod, bool inOnlyHeader)
        {
            // Picks the layer that every later read goes through. Both GZip options share one
            // decoder because the level only matters when writing.
            switch (inCompressionMethod)
            {
                case CompressionMethod.DeflateStream:
                    // leaveOpen is true here, so disposing this stream in Read leaves inStream
                    // open for the caller.
                    this.compressionStream = new DeflateStream(inStream, CompressionMode.Decompress, true);
                    this.stream = this.compressionStream;
                    break;
                case CompressionMethod.GZipStream_Fastest:
                case CompressionMethod.GZipStream_Optimal:
                    // No leaveOpen argument, so disposing this stream in Read also closes
                    // inStream.
                    this.compressionStream = new GZipStream(inStream, CompressionMode.Decompress);
                    this.stream = this.compressionStream;
                    break;
                case CompressionMethod.None:
                // Unknown methods fall back to reading the stream as is.
                default:
                    this.compressionStream = null;
                    this.stream = inStream;
                    break;
            }
            // The factory comes from the ambient application context at construction, so that
            // context must be initialised before a reader is created.
            this.factory = ApplicationContext.Current.KnownObjectFactory;
            this.streamPosition = 0;
            this.refStore = new ReadReferenceableStore();
            this.buffer = new byte[BufferSize];
            // Starts as "full buffer, not at end of stream" with offset 0. The first
            // ReadBufferFromStream would then see no room and refill; Read does an explicit fill
            // instead.
            this.currentBufferSize = BufferSize;
            this.offset = 0;

            this.progress = null;
            this.fileSize = 0;
            this.progress = null;
            this.totalProgress = 0d;
            this.currentProgress = 0;
            this.cancellationToken = CancellationToken.None;

            this.OnlyHeader = inOnlyHeader;
        }

        #endregion

        #region Utils

        /// <summary>
        /// Logs the specified title.
        /// </summary>
        /// <param name="inTitle">The title.</param>
        /// <param name="inMessage">The message.</param>
        /// <param name="inType">Type of the message.</param>
        private static void Log(string inTitle, string inMessage, LogType inType)
        {
            ApplicationContext.Current.LogService.Log(LogArea, inTitle, inMessage, inType);
        }

        /// <summary>
        /// Asserts the specified if not check log an error.
        /// </summary>
        /// <param name="inOk">if set to <c>true</c> nothing is done.</param>
        /// <param name="inTitle">The title.</param>
        /// <param name="inMessage">The message.</param>
        private static void Assert(bool inOk, string inTitle, string inMessage)
        {
            if (!inOk)
            {
                ApplicationContext.Current.LogService.Log(LogArea, inTitle, inMessage, LogType.Error);
            }
        }

        /// <summary>
        /// Read a buffer from stream.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [Il2CppSetOption(Option.NullChecks, false)]
        private void ForceReadBufferFromStream()
        {
            // Unlike ReadBufferFromStream, this discards whatever is buffered and fills from index
            // 0. It is only meant for the very first fill, before any byte has been consumed.
            this.currentBufferSize = this.stream.Read(this.buffer, 0, BufferSize);
            this.streamPosition += this.currentBufferSize;
            this.offset = 0;
            this.Progress();
        }

        /// <summary>
        /// Read a buffer from stream.
        /// </summary>
        /// <param name="inSize">Size of the data that will be read.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [Il2CppSetOption(Option.NullChecks, false)]
        private void ReadBufferFromStream(int inSize)
        {
            // The fast path only runs when strictly more than inSize bytes remain. Reaching the
            // exact end of the buffer therefore also triggers a refill. Every caller advances the
            // offset after reading, so this keeps at least one byte buffered after each read.
            if (this.offset + inSize < this.currentBufferSize) return;

            // Moves the unread tail (offset to currentBufferSize) to the front of the buffer so
            // the next read appends after it. Example: with currentBufferSize 4096, offset 4090
            // and inSize 8, six bytes move to indexes 0 to 5 and the stream fills from index 6.
            int begin = 0;
            while (this.offset + begin < this.currentBufferSize)
            {
                this.buffer[begin] = this.buffer[this.offset + begin];
                begin++;
            }

            // Asks the stream only for the space left after the kept bytes. The stream may return
            // fewer bytes than requested, and zero at end of stream.
            // From here on currentBufferSize means "valid bytes in buffer", the kept tail plus the
            // newly read bytes.
            this.currentBufferSize = begin;
            int read;
            do
            {
                read = this.stream.Read(this.buffer, this.currentBufferSize, BufferSize - this.currentBufferSize);
                // Only bytes actually taken from the stream count toward the position used for
                // progress and for the final size check. The moved tail was already counted.
                this.streamPosition += read;
                this.currentBufferSize += read;
            }
            while (read > 0 && this.currentBufferSize < inSize);
            this.offset = 0;
            // Every refill passes through Progress, so cancellation is only observed at buffer
            // boundaries, never in the middle of a value.
            this.Progress();
            // If the kept bytes plus the new bytes still cannot hold the value, the data ended
            // early. Callers get an EndOfStreamException instead of reading stale buffer bytes.
            if (this.currentBufferSize < inSize) throw new EndOfStreamException();
        }

        /// <summary>
        /// Report progress if progress indicator is not null.
        /// </summary>
        private void Progress()
        {
            // Cancellation is checked before the null test, so a cancelled token aborts the read
            // even when no progress sink was supplied.
            this.cancellationToken.ThrowIfCancellationRequested();

            if (this.progress == null) return;

            // totalProgress is FileSize / 100, so this gives a whole percentage. Example: FileSize
            // 200000 gives totalProgress 2000, and streamPosition 50000 gives 25. Before FileSize
            // is read, totalProgress is 0. The double division then yields infinity, and the cast
            // is not meaningful; for that first call currentProgress only guards against repeats.
            int value = (int)(this.streamPosition / this.totalProgress);
            // Reports only when the percentage rises, so the progress sink sees a strictly
            // increasing series and not one call per buffer.
            if (this.currentProgress >= value) return;
            this.currentProgress = value;
            this.progress.Report(new ProgressValue(this.currentProgress));
        }

        /// <summary>
        /// Gets the initial capacity of a collection whose items are read from the stream.
        /// </summary>
        /// <param name="inLength">The length read from the stream.</param>
        /// <returns>The initial capacity.</returns>
        private static int InitialCapacity(int inLength)
        {
            // Length prefixes come from the stream, so a negative value other than the handled -1
            // marker is rejected as corrupt data. Callers test -1 and 0 before calling this.
            if (inLength < 0) throw new InvalidDataException("Invalid length: " + inLength);
            // Caps the preallocation at BufferSize entries. A corrupt or huge length then cannot
            // reserve a large block up front; the list still grows if the items really are there.
            // Example: 1000000 gives 4096, and 10 gives 10.
            return inLength < BufferSize ? inLength : BufferSize;
        }

        #endregion

        #region Implementation of IReader

        /// <summary>
        /// Reads the specified class implemented readable.
        /// </summary>
        /// <typeparam name="TReadable">Is an IReadable.</typeparam>
        /// <param name="inCancellationToken">The cancellation token to cancel the job in progress.</param>
        /// <param name="inProgress">The progress informer (can be null).</param>
        /// <returns>The deserialized object.</returns>
        [Il2CppSetOption(Option.NullChecks, false)]
        public TReadable Read<TReadable>(CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
            where TReadable : class, IReadable
        {
            // Expected layout: an 8-byte total size, then the root object introduced by its type
            // Guid. Any failure inside is logged and turned into a null result, so callers must
            // test for null and not catch exceptions.
            try
            {
                // Progress state is reset per call so a reused instance does not hold back reports
                // after a previous run.
                this.currentProgress = 0;
                this.progress = inProgress;
                this.cancellationToken = inCancellationToken;
                // The constructor leaves currentBufferSize at BufferSize with no data loaded. This
                // first explicit fill must happen before any ReadX call, or they would read zeros.
                this.ForceReadBufferFromStream();

                // Setting FileSize through the property also sets totalProgress. Assigning the
                // field directly would leave percentages undefined.
                this.FileSize = this.ReadLong(nameof(this.FileSize));

                // The root is read with a null property name. The factory builds it and lets it
                // read its own fields and its children recursively from this reader.
                TReadable result = this.ReadReadable<TReadable>(null);

                // With OnlyHeader the readable objects may stop early, so the consumed byte count
                // is expected to be short of the file size and is not checked.
                if (!this.OnlyHeader)
                {
                    // A mismatch is only logged as an error and the result is still returned.
                    // streamPosition counts decompressed bytes read from the stream, including
                    // look-ahead still sitting in the buffer. The check therefore holds only when
                    // the stored size equals the decompressed length.
                    Assert(this.streamPosition == this.fileSize, nameof(BinaryReader) + ".Read",
                        nameof(this.streamPosition) + "=" + this.streamPosition + " vs " + nameof(this.fileSize) + "=" + this.fileSize);
                }

                return result;
            }
            catch (Exception ex)
            {
                // Cancellation also lands here as an OperationCanceledException and is logged as
                // an error like any other failure.
                Log(nameof(BinaryReader) + ".Read", "Exception : " + ex.Message + " - " + ex.StackTrace, LogType.Error);
                return default(TReadable);
            }
            finally
            {
                // Disposing the decompression stream happens on success, failure and cancellation.
                // For DeflateStream the caller's stream stays open because leaveOpen was true.
                // GZipStream was built without leaveOpen, so disposing it also disposes the
                // caller's stream. With no compression nothing is disposed.
                this.compressionStream?.Dispose();

                // A final 100 is always reported, even after an error or cancellation, so a
                // progress display reaches its end state.
                this.progress?.Report(new ProgressValue(100));
            }
        }

        /// <summary>
        /// Reads a file version.
        /// </summary>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <returns>The deserialized value.</returns>
        [Il2CppSetOption(Option.NullChecks, false)]
        public SemVersion ReadFileVersion(string inPropertyName)
        {
            string value = this.ReadString(inPropertyName);

            // An empty or null version string gives a null FileVersion rather than a parse error.
            // Parsing runs with its strict option off.
            this.FileVersion = string.IsNullOrEmpty(value) ? null : SemVersion.Parse(value, false);

            return this.FileVersion;
        }

        #region Struct

        /// <summary>
        /// Reads a bool.
        /// </summary>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <returns>The deserialized value.</returns>
        [Il2CppSetOption(Option.NullChecks, false)]
        public bool ReadBool(string inPropertyName)
        {
            this.ReadBufferFromStream(BinaryUtil.BooleanSize);
            bool value = BinaryUtil.ReadBoolean(ref this.buffer, this.offset);
            this.offset += BinaryUtil.BooleanSize;
            return value;
        }

        /// <summary>
        /// Reads a int.
        /// </summary>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <returns>The deserialized value.</returns>
        [Il2CppSetOption(Option.NullChecks, false)]
        public int ReadInt(string inPropertyName)
        {
            this.ReadBufferFromStream(BinaryUtil.Int32Size);
            int value = BinaryUtil.ReadInt32(ref this.buffer, this.offset);
            this.offset += BinaryUtil.Int32Size;
            return value;
        }

        /// <summary>
        /// Reads a nullable int: a presence flag, then the value only when there is one.
        /// </summary>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <returns>The deserialized value.</returns>
        public int? ReadNullableInt(string inPropertyName)
        {
            if (!this.ReadBool(inPropertyName))
            {
                return null;
            }
            return this.ReadInt(inPropertyName);
        }

        /// <summary>
        /// Reads a list of int.
        /// </summary>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <returns>The deserialized value.</returns>
        [Il2CppSetOption(Option.NullChecks, false)]
        public List<int> ReadIntList(string inPropertyName)
        {
            // Wire form: an int count (-1 gives null, 0 gives an empty list), then count 4-byte
            // values. Each value checks the buffer itself because a list may cross buffer
            // boundaries.
            this.ReadBufferFromStream(BinaryUtil.Int32Size);
            int length = BinaryUtil.ReadInt32(ref this.buffer, this.offset);
            this.offset += BinaryUtil.Int32Size;
            if (length == -1) return null;
            if (length == 0) return new List<int>();
            List<int> result = new List<int>(InitialCapacity(length));
            for (int i = 0; i < length; i++)
            {
                this.ReadBufferFromStream(BinaryUtil.Int32Size);
                result.Add(BinaryUtil.ReadInt32(ref this.buffer, this.offset));
                this.offset += BinaryUtil.Int32Size;
            }
            return result;
        }

        /// <summary>
        /// Reads an array of int.
        /// </summary>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <returns>The deserialized value.</returns>
        [Il2CppSetOption(Option.NullChecks, false)]
        public int[] ReadIntArray(string inPropertyName)
        {
            // Same wire form as ReadIntList. Items are gathered into a capped list and copied to
            // an array, so a bogus length fails with EndOfStreamException and does not trigger an
            // oversized allocation.
            this.ReadBufferFromStream(BinaryUtil.Int32Size);
            int length = BinaryUtil.ReadInt32(ref this.buffer, this.offset);
            this.offset += BinaryUtil.Int32Size;
            if (length == -1) return null;
            if (length == 0) return new int[0];
            List<int> result = new List<int>(InitialCapacity(length));
            for (int i = 0; i < length; i++)
            {
                this.ReadBufferFromStream(BinaryUtil.Int32Size);
                result.Add(BinaryUtil.ReadInt32(ref this.buffer, this.offset));
                this.offset += BinaryUtil.Int32Size;
            }
            return result.ToArray();
        }

        /// <summary>
        /// Reads a long.
        /// </summary>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <returns>The deserialized value.</returns>
        [Il2CppSetOption(Option.NullChecks, false)]
        public long ReadLong(string inPropertyName)
        {
            this.ReadBufferFromStream(BinaryUtil.Int64Size);
            long value = BinaryUtil.ReadInt64(ref this.buffer, this.offset);
            this.offset += BinaryUtil.Int64Size;
            return value;
        }

        /// <summary>
        /// Reads a float.
        /// </summary>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <returns>The deserialized value.</returns>
        [Il2CppSetOption(Option.NullChecks, false)]
        public float ReadFloat(string inPropertyName)
        {
            this.ReadBufferFromStream(BinaryUtil.SingleSize);
            float value = BinaryUtil.ReadSingle(ref this.buffer, this.offset);
            this.offset += BinaryUtil.SingleSize;
            return value;
        }

        /// <summary>
        /// Reads a double.
        /// </summary>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <returns>The deserialized value.</returns>
        [Il2CppSetOption(Option.NullChecks, false)]
        public double ReadDouble(string inPropertyName)
        {
            this.ReadBufferFromStream(BinaryUtil.DoubleSize);
            double value = BinaryUtil.ReadDouble(ref this.buffer, this.offset);
            this.offset += BinaryUtil.DoubleSize;
            return value;
        }

        /// <summary>
        /// Reads a list of double.
        /// </summary>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <returns>The deserialized value.</returns>
        [Il2CppSetOption(Option.NullChecks, false)]
        public List<double> ReadDoubles(string inPropertyName)
        {
            this.ReadBufferFromStream(BinaryUtil.Int32Size);
            int length = BinaryUtil.ReadInt32(ref this.buffer, this.offset);
            this.offset += BinaryUtil.Int32Size;
            if (length == -1) return null;
            if (length == 0) return new List<double>();
            List<double> result = new List<double>(InitialCapacity(length));
            for (int i = 0; i < length; i++)
            {
                this.ReadBufferFromStream(BinaryUtil.DoubleSize);
                result.Add(BinaryUtil.ReadDouble(ref this.buffer, this.offset));
                this.offset += BinaryUtil.DoubleSize;
            }
            return result;
        }

        /// <summary>
        /// Reads a list of list of double.
        /// </summary>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <returns>The deserialized value.</returns>
        [Il2CppSetOption(Option.NullChecks, false)]
        public List<List<double>> ReadDoublesList(string inPropertyName)
        {
            // The outer count follows the usual -1 or 0 rule. Each inner list has its own count,
            // where -1 stores a null entry and 0 an empty list.
            this.ReadBufferFromStream(BinaryUtil.Int32Size);
            int length = BinaryUtil.ReadInt32(ref this.buffer, this.offset);
            this.offset += BinaryUtil.Int32Size;
            if (length == -1) return null;
            if (length == 0) return new List<List<double>>();
            List<List<double>> result = new List<List<double>>(InitialCapacity(length));
            for (int i = 0; i < length; i++)
            {
                this.ReadBufferFromStream(BinaryUtil.Int32Size);
                int lengthInner = BinaryUtil.ReadInt32(ref this.buffer, this.offset);
                this.offset += BinaryUtil.Int32Size;
                List<double> resultInner = null;
                // A negative inner count other than -1 is rejected by InitialCapacity as invalid
                // data.
                if (lengthInner != -1)
                {
                    resultInner = new List<double>(InitialCapacity(lengthInner));
                    for (int j = 0; j < lengthInner; j++)
                    {
                        this.ReadBufferFromStream(BinaryUtil.DoubleSize);
                        resultInner.Add(BinaryUtil.ReadDouble(ref this.buffer, this.offset));
                        this.offset += BinaryUtil.DoubleSize;
                    }
                }
                result.Add(resultInner);
            }
            return result;
        }

        #endregion

        #region String
        /// <summary>
        /// Reads a string.
        /// </summary>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <returns>The deserialized value.</returns>
        [Il2CppSetOption(Option.NullChecks, false)]
        public string ReadString(string inPropertyName)
        {
            // Wire form: a byte count (-1 gives null, 0 gives an empty string), then that many
            // encoded bytes.
            this.ReadBufferFromStream(BinaryUtil.Int32Size);
            int length = BinaryUtil.ReadInt32(ref this.buffer, this.offset);
            this.offset += BinaryUtil.Int32Size;
            if (length == -1) return null;
            if (length == 0) return string.Empty;
            string result;
            // A string shorter than the valid buffer length is decoded in place after at most one
            // refill. Longer ones are assembled across several refills by ReadBytes, because the
            // buffer cannot hold them at once.
            if (length < this.currentBufferSize)
            {
                this.ReadBufferFromStream(length);
                result = BinaryUtil.ReadString(ref this.buffer, this.offset, length);
                this.offset += length;
            }
            else
            {
                byte[] locBuffer = this.ReadBytes(length);
                result = BinaryUtil.ReadString(ref locBuffer, 0, locBuffer.Length);
            }
            return result;
        }

        /// <summary>
        /// Reads a list of string.
        /// </summary>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <returns>The deserialized value.</returns>
        [Il2CppSetOption(Option.NullChecks, false)]
        public List<string> ReadStrings(string inPropertyName)
        {
            this.ReadBufferFromStream(BinaryUtil.Int32Size);
            int length = BinaryUtil.ReadInt32(ref this.buffer, this.offset);
            this.offset += BinaryUtil.Int32Size;
            if (length == -1) return null;
            if (length == 0) return new List<string>();
            List<string> result = new List<string>(InitialCapacity(length));
            for (int i = 0; i < length; i++)
            {
                // Each item carries its own length prefix, so items of any size may follow each
                // other.
                result.Add(this.ReadString(null));
            }
            return result;
        }
        #endregion

        #region Guid

        /// <summary>
        /// Reads a Guid.
        /// </summary>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <returns>The deserialized value.</returns>
        [Il2CppSetOption(Option.NullChecks, false)]
        public Guid ReadGuid(string inPropertyName)
        {
            this.ReadBufferFromStream(BinaryUtil.GuidSize);
            Guid value = BinaryUtil.ReadGuid(ref this.buffer, this.offset);
            this.offset += BinaryUtil.GuidSize;
            return value;
        }
        #endregion

        #region Uri

        /// <summary>
        /// Reads a Uri.
        /// </summary>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <returns>The deserialized value.</returns>
        [Il2CppSetOption(Option.NullChecks, false)]
        public Uri ReadUri(string inPropertyName)
        {
            // Order matters: the absolute or relative flag comes before the text, and it is read
            // even when the text is null.
            bool kind = this.ReadBool(inPropertyName);
            string url = this.ReadString(inPropertyName);
            return url == null ? null : new Uri(url, kind ? UriKind.Absolute : UriKind.Relative);
        }

        /// <summary>
        /// Reads an uri before v57.
        /// </summary>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <returns>The deserialized value.</returns>
        [Obsolete("Use ReadUri")]
        public Uri ReadUriBeforeV57(string inPropertyName)
        {
            // This older form has no flag, and every non-null value is taken as absolute.
            string url = this.ReadString(inPropertyName);
            return url == null ? null : new Uri(url, UriKind.Absolute);
        }
        #endregion

        #region DateTime
        /// <summary>
        /// Reads a date time.
        /// </summary>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <returns>The deserialized value.</returns>
        public DateTime ReadDateTime(string inPropertyName)
        {
            this.ReadBufferFromStream(BinaryUtil.DateTimeSize);
            DateTime value = BinaryUtil.ReadDateTime(ref this.buffer, this.offset);
            this.offset += BinaryUtil.DateTimeSize;
            return value;
        }
        #endregion

        #region Enumeration
        /// <summary>
        /// Reads an enumeration as byte.
        /// </summary>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <returns>The deserialized value.</returns>
        [Il2CppSetOption(Option.NullChecks, false)]
        public byte ReadEnumAsByte(string inPropertyName)
        {
            this.ReadBufferFromStream(BinaryUtil.ByteSize);
            byte value = BinaryUtil.ReadByte(ref this.buffer, this.offset);
            this.offset += BinaryUtil.ByteSize;
            return value;
        }

        /// <summary>
        /// Reads an enumeration as int.
        /// </summary>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <returns>The deserialized value.</returns>
        [Il2CppSetOption(Option.NullChecks, false)]
        public int ReadEnumAsInt(string inPropertyName)
        {
            return this.ReadInt(inPropertyName);
        }
        #endregion

        #region Other
        /// <summary>
        /// Reads a byte.
        /// </summary>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <returns>The deserialized value.</returns>
        [Il2CppSetOption(Option.NullChecks, false)]
        public byte ReadByte(string inPropertyName)
        {
            this.ReadBufferFromStream(BinaryUtil.ByteSize);
            byte value = BinaryUtil.ReadByte(ref this.buffer, this.offset);
            this.offset += BinaryUtil.ByteSize;
            return value;
        }

        /// <summary>
        /// Reads a bytes.
        /// </summary>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <returns>The deserialized value.</returns>
        [Il2CppSetOption(Option.NullChecks, false)]
        public byte[] ReadBytes(string inPropertyName)
        {
            this.ReadBufferFromStream(BinaryUtil.Int32Size);
            int size = BinaryUtil.ReadInt32(ref this.buffer, this.offset);
            this.offset += BinaryUtil.Int32Size;
            if (size == -1) return null;
            if (size == 0) return new byte[0];

            return this.ReadBytes(size);
        }

        /// <summary>
        /// Reads a bytes.
        /// </summary>
        /// <param name="inSize">Size of the bytes.</param>
        /// <returns>The deserialized value.</returns>
        [Il2CppSetOption(Option.NullChecks, false)]
        private byte[] ReadBytes(int inSize)
        {
            // Copies inSize bytes chunk by chunk out of the shared buffer. The result is only as
            // large as the data actually delivered.
            using (MemoryStream result = new MemoryStream(InitialCapacity(inSize)))
            {
                int remaining = inSize;
                while (remaining > 0)
                {
                    int sizeToCopy = remaining;
                    // If the buffer is partly consumed and the remaining bytes run past its end,
                    // first take just the rest of this buffer, without refilling. Example: offset
                    // 4000 of 4096 with 500 wanted copies 96 now.
                    if (this.offset > 0 && this.offset < this.currentBufferSize && this.offset + remaining > this.currentBufferSize)
                    {
                        sizeToCopy = this.currentBufferSize - this.offset;
                    }
                    else
                    {
                        // Otherwise take as much as one buffer can hold, after making sure that
                        // many bytes are loaded.
                        sizeToCopy = remaining < this.currentBufferSize ? remaining : this.currentBufferSize;
                        this.ReadBufferFromStream(sizeToCopy);
                    }
                    // A zero-sized chunk would loop forever, so it is treated as a premature end
                    // of data.
                    if (sizeToCopy <= 0) throw new EndOfStreamException();

                    result.Write(this.buffer, this.offset, sizeToCopy);
                    this.offset += sizeToCopy;
                    remaining -= sizeToCopy;
                }

                return result.ToArray();
            }
        }
        #endregion

        #region Readable

        /// <summary>
        /// Reads a Readable struct.
        /// </summary>
        /// <typeparam name="TReadable">Is a Readable struct.</typeparam>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <returns>The deserialized value.</returns>
        [Il2CppSetOption(Option.NullChecks, false)]
        public TReadable ReadReadableStruct<TReadable>(string inPropertyName)
            where TReadable : struct, IReadable
        {
            // Only the type Guid is stored here. The factory builds the value and reads its fields
            // from this reader. There is no null marker, so an empty Guid goes to the factory as
            // it is.
            this.ReadBufferFromStream(BinaryUtil.GuidSize);
            Guid guid = BinaryUtil.ReadGuid(ref this.buffer, this.offset);
            this.offset += BinaryUtil.GuidSize;

            return (TReadable)this.factory.CreateInstanceFromTypeIdentifier(guid, this);
        }

        /// <summary>
        /// Reads a nullable Readable struct.
        /// </summary>
        /// <typeparam name="TReadable">Is a Readable struct.</typeparam>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <returns>The deserialized value.</returns>
        [Il2CppSetOption(Option.NullChecks, false)]
        public TReadable? ReadReadableNullableStruct<TReadable>(string inPropertyName)
            where TReadable : struct, IReadable
        {
            this.ReadBufferFromStream(BinaryUtil.GuidSize);
            Guid guid = BinaryUtil.ReadGuid(ref this.buffer, this.offset);
            this.offset += BinaryUtil.GuidSize;
            // An empty Guid is the null marker for the nullable form.
            if (Guid.Empty == guid) return null;

            return (TReadable)this.factory.CreateInstanceFromTypeIdentifier(guid, this);
        }

        /// <summary>
        /// Reads a readable list.
        /// </summary>
        /// <typeparam name="TReadable">Is a Readable struct.</typeparam>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <returns>The deserialized value.</returns>
        [Il2CppSetOption(Option.NullChecks, false)]
        public List<TReadable> ReadReadableStructList<TReadable>(string inPropertyName)
            where TReadable : struct, IReadable
        {
            this.ReadBufferFromStream(BinaryUtil.Int32Size);
            int size = BinaryUtil.ReadInt32(ref this.buffer, this.offset);
            this.offset += BinaryUtil.Int32Size;
            if (size == -1) return null;
            if (size == 0) return new List<TReadable>();

            // A single type Guid follows the count and is shared by all items, each of which then
            // reads its own fields.
            this.ReadBufferFromStream(BinaryUtil.GuidSize);
            Guid guid = BinaryUtil.ReadGuid(ref this.buffer, this.offset);
            this.offset += BinaryUtil.GuidSize;
            // With an empty Guid, a non-zero count still yields an empty list, and no item data is
            // read.
            if (Guid.Empty == guid) return new List<TReadable>(InitialCapacity(size));

            List<TReadable> locResult = new List<TReadable>(InitialCapacity(size));
            for (int i = 0; i < size; i++)
            {
                TReadable locReadable = (TReadable)this.factory.CreateInstanceFromTypeIdentifier(guid, this);
                locResult.Add(locReadable);
            }
            return locResult;
        }

        #endregion

        #region ReadableClass

        /// <summary>
        /// Reading a Readable class.
        /// </summary>
        /// <typeparam name="TReadable">Is a Readable class.</typeparam>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <returns>The deserialized value.</returns>
        [Il2CppSetOption(Option.NullChecks, false)]
        public TReadable ReadReadable<TReadable>(string inPropertyName)
            where TReadable : class, IReadable
        {
            // An empty Guid means null and nothing else follows. Otherwise the factory creates the
            // instance and reads it from this reader.
            this.ReadBufferFromStream(BinaryUtil.GuidSize);
            Guid guid = BinaryUtil.ReadGuid(ref this.buffer, this.offset);
            this.offset += BinaryUtil.GuidSize;
            if (Guid.Empty == guid) return null;

            return (TReadable)this.factory.CreateInstanceFromTypeIdentifier(guid, this);
        }

        /// <summary>
        /// Reads an InEditable.
        /// </summary>
        /// <typeparam name="TInEditable">Is an InEditable class.</typeparam>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <param name="inEditable">The editable owner.</param>
        /// <returns>The deserialized value.</returns>
        public TInEditable ReadInEditable<TInEditable>(string inPropertyName, IEditable inEditable)
            where TInEditable : class, IInEditable
        {
            // Owned objects: the factory is called without the reader. The owner is attached
            // before Read, so the object knows its owner while reading its fields.
            this.ReadBufferFromStream(BinaryUtil.GuidSize);
            Guid guid = BinaryUtil.ReadGuid(ref this.buffer, this.offset);
            this.offset += BinaryUtil.GuidSize;
            if (Guid.Empty == guid) return null;
            TInEditable locReadable = (TInEditable)this.factory.CreateInstanceFromTypeIdentifier(guid);
            // The owner is attached before Read runs.
            locReadable.SetEditable(inEditable, false);
            locReadable.Read(this);
            return locReadable;
        }

        /// <summary>
        /// Reads an InEditable list.
        /// </summary>
        /// <typeparam name="TInEditable">Is an InEditable class.</typeparam>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <param name="inEditable">The editable owner.</param>
        /// <returns>The deserialized value.</returns>
        public List<TInEditable> ReadInEditables<TInEditable>(string inPropertyName, IEditable inEditable)
            where TInEditable : class, IInEditable
        {
            this.ReadBufferFromStream(BinaryUtil.Int32Size);
            int size = BinaryUtil.ReadInt32(ref this.buffer, this.offset);
            this.offset += BinaryUtil.Int32Size;
            if (size == -1) return null;
            if (size == 0) return new List<TInEditable>();
            List<TInEditable> result = new List<TInEditable>(InitialCapacity(size));
            for (int i = 0; i < size; i++)
            {
                // Each item has its own type Guid, so items of different concrete types can share
                // one list. An empty Guid keeps a null at that index.
                this.ReadBufferFromStream(BinaryUtil.GuidSize);
                Guid guid = BinaryUtil.ReadGuid(ref this.buffer, this.offset);
                this.offset += BinaryUtil.GuidSize;
                if (Guid.Empty == guid)
                {
                    result.Add(null);
                    continue;
                }

                TInEditable locReadable = (TInEditable)this.factory.CreateInstanceFromTypeIdentifier(guid);
                locReadable.SetEditable(inEditable, false);
                locReadable.Read(this);
                result.Add(locReadable);
            }
            return result;
        }

        /// <summary>
        /// Reads a reference.
        /// </summary>
        /// <typeparam name="TReference">Is an IReference.</typeparam>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <param name="inEditable">The container of the reference.</param>
        /// <param name="inReferenceModifications">The reference modification status (undoable by default).</param>
        /// <returns>The deserialized value.</returns>
        public TReference ReadReference<TReference>(string inPropertyName, IEditable inEditable, PropertyModifications inReferenceModifications)
            where TReference : class, IReference
        {
            this.ReadBufferFromStream(BinaryUtil.GuidSize);
            Guid guid = BinaryUtil.ReadGuid(ref this.buffer, this.offset);
            this.offset += BinaryUtil.GuidSize;
            if (Guid.Empty == guid) return null;

            // Like owned objects, but the property name and notification setting are assigned
            // before Read, so they are available while the reference reads its target link.
            TReference locReadable = (TReference)this.factory.CreateInstanceFromTypeIdentifier(guid);
            locReadable.SetEditable(inEditable, false);
            locReadable.PropertyName = inPropertyName;
            locReadable.ReferenceModifications = inReferenceModifications;
            locReadable.Read(this);
            return locReadable;
        }

        /// <summary>
        /// Reads a references.
        /// </summary>
        /// <typeparam name="TReference">Is an IReference.</typeparam>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <param name="inEditable">The container of the reference.</param>
        /// <param name="inReferenceModifications">The reference modification status (undoable by default).</param>
        /// <returns>The deserialized value.</returns>
        public List<TReference> ReadReferences<TReference>(string inPropertyName, IEditable inEditable, PropertyModifications inReferenceModifications)
            where TReference : class, IReference
        {
            this.ReadBufferFromStream(BinaryUtil.Int32Size);
            int size = BinaryUtil.ReadInt32(ref this.buffer, this.offset);
            this.offset += BinaryUtil.Int32Size;
            if (size == -1) return null;
            if (size == 0) return new List<TReference>();
            List<TReference> result = new List<TReference>(InitialCapacity(size));
            for (int i = 0; i < size; i++)
            {
                this.ReadBufferFromStream(BinaryUtil.GuidSize);
                Guid guid = BinaryUtil.ReadGuid(ref this.buffer, this.offset);
                this.offset += BinaryUtil.GuidSize;
                if (Guid.Empty == guid)
                {
                    result.Add(null);
                    continue;
                }

                // Each item gets the same owner, property name and notification setting as the
                // list it belongs to.
                TReference locReadable = (TReference)this.factory.CreateInstanceFromTypeIdentifier(guid);
                locReadable.SetEditable(inEditable, false);
                locReadable.PropertyName = inPropertyName;
                locReadable.ReferenceModifications = inReferenceModifications;
                locReadable.Read(this);
                result.Add(locReadable);
            }
            return result;
        }

        /// <summary>
        /// Reads a Readable list.
        /// </summary>
        /// <typeparam name="TReadable">Is a Readable class.</typeparam>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <returns>The deserialized value.</returns>
        [Il2CppSetOption(Option.NullChecks, false)]
        public List<TReadable> ReadReadableList<TReadable>(string inPropertyName)
            where TReadable : class, IReadable
        {
            this.ReadBufferFromStream(BinaryUtil.Int32Size);
            int size = BinaryUtil.ReadInt32(ref this.buffer, this.offset);
            this.offset += BinaryUtil.Int32Size;
            if (size == -1) return null;
            if (size == 0) return new List<TReadable>();
            List<TReadable> result = new List<TReadable>(InitialCapacity(size));
            for (int i = 0; i < size; i++)
            {
                // Per-item type Guid, where an empty Guid keeps a null entry so positions match
                // the written list.
                this.ReadBufferFromStream(BinaryUtil.GuidSize);
                Guid guid = BinaryUtil.ReadGuid(ref this.buffer, this.offset);
                this.offset += BinaryUtil.GuidSize;

                if (Guid.Empty == guid)
                {
                    result.Add(null);
                    continue;
                }
                result.Add((TReadable)this.factory.CreateInstanceFromTypeIdentifier(guid, this));
            }
            return result;
        }

        /// <summary>
        /// Reads a Readable array.
        /// </summary>
        /// <typeparam name="TReadable">Is a Readable class.</typeparam>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <returns>The deserialized value.</returns>
        [Il2CppSetOption(Option.NullChecks, false)]
        public TReadable[] ReadReadableArray<TReadable>(string inPropertyName)
            where TReadable : IReadable
        {
            this.ReadBufferFromStream(BinaryUtil.Int32Size);
            int size = BinaryUtil.ReadInt32(ref this.buffer, this.offset);
            this.offset += BinaryUtil.Int32Size;
            if (size == -1) return null;
            if (size == 0) return new TReadable[0];
            List<TReadable> result = new List<TReadable>(InitialCapacity(size));
            for (int i = 0; i < size; i++)
            {
                this.ReadBufferFromStream(BinaryUtil.GuidSize);
                Guid guid = BinaryUtil.ReadGuid(ref this.buffer, this.offset);
                this.offset += BinaryUtil.GuidSize;
                if (Guid.Empty == guid)
                {
                    // For value types an empty Guid yields the default value, not null.
                    result.Add(default(TReadable));
                    continue;
                }
                result.Add((TReadable)this.factory.CreateInstanceFromTypeIdentifier(guid, this));
            }
            return result.ToArray();
        }

        #endregion

        #region Referenceable

        /// <summary>
        /// Reads a referenceable.
        /// </summary>
        /// <typeparam name="TReferenceable">Is a referenceable and a Readable class.</typeparam>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <param name="inOwner">The container of the reference.</param>
        /// <param name="inSetMethod">The method to call to set the reference.</param>
        /// <param name="inNotifications">The reference modification status (undoable by default).</param>
        [Il2CppSetOption(Option.NullChecks, false)]
        public void ReadByReference<TReferenceable>(string inPropertyName, IEditable inOwner, Action<TReferenceable> inSetMethod, PropertyModifications inNotifications)
            where TReferenceable : class, IReferenceable, IReadable
        {
            this.ReadBufferFromStream(BinaryUtil.Int32Size);
            int refId = BinaryUtil.ReadInt32(ref this.buffer, this.offset);
            this.offset += BinaryUtil.Int32Size;
            if (refId == -1)
            {
                // Null is set immediately and never goes through the store, so no back link is
                // created.
                inSetMethod(null);
                return;
            }

            // The cast to TReferenceable happens when the link resolves. A registered object of
            // another type fails at that moment, which may be in a later ReadId.
            this.refStore.Resolve(inOwner, refId, (IReferenceable r) => inSetMethod((TReferenceable)r), inPropertyName, inNotifications);
        }

        /// <summary>
        /// Reads a list of referenceable.
        /// </summary>
        /// <typeparam name="TReferenceable">Is a referenceable and a Readable class.</typeparam>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <param name="inOwner">The container of the reference.</param>
        /// <param name="inSetListMethod">The method to call to set the reference list.</param>
        /// <param name="inSetListItemMethod">The method to call to set each item.</param>
        /// <param name="inNotifications">The reference modification status (undoable by default).</param>
        [Il2CppSetOption(Option.NullChecks, false)]
        public void ReadByReferences<TReferenceable>(string inPropertyName, IEditable inOwner, Action<List<TReferenceable>> inSetListMethod, Action<int, TReferenceable> inSetListItemMethod, PropertyModifications inNotifications)
            where TReferenceable : class, IReferenceable, IReadable
        {
            this.ReadBufferFromStream(BinaryUtil.Int32Size);
            int size = BinaryUtil.ReadInt32(ref this.buffer, this.offset);
            this.offset += BinaryUtil.Int32Size;
            if (size == -1)
            {
                inSetListMethod(null);
                return;
            }
            if (size == 0)
            {
                inSetListMethod(new List<TReferenceable>());
                return;
            }

            List<int> locRefIds = new List<int>(InitialCapacity(size));
            for (int i = 0; i < size; i++)
            {
                this.ReadBufferFromStream(BinaryUtil.Int32Size);
                int locRefId = BinaryUtil.ReadInt32(ref this.buffer, this.offset);
                this.offset += BinaryUtil.Int32Size;
                locRefIds.Add(locRefId);
            }
            // Gives the owner a list with size placeholder slots first. The per-item setter can
            // then assign by index whether an item resolves now or later. Items whose ids are
            // never registered remain as placeholders.
            inSetListMethod(ListExtensions.NewList<TReferenceable>(size));

            // Ids go to the store as one array, each resolved separately by its index.
            this.refStore.ResolveList(inOwner, locRefIds.ToArray(), (int i, IReferenceable r) => inSetListItemMethod(i, (TReferenceable)r), inPropertyName, inNotifications);
        }

        /// <summary>
        /// Reads a set of referenceable.
        /// </summary>
        /// <typeparam name="TReferenceable">Is a referenceable and a Readable class.</typeparam>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <param name="inOwner">The container of the reference.</param>
        /// <param name="inSetListMethod">The method to call to set the reference set.</param>
        /// <param name="inSetListItemMethod">The method to call to set each item.</param>
        /// <param name="inNotifications">The reference modification status (undoable by default).</param>
        /// <param name="inComparer">The comparer to use (can be null to use ReferenceEqualityComparer).</param>
        [Il2CppSetOption(Option.NullChecks, false)]
        public void ReadByReferences<TReferenceable>(string inPropertyName, IEditable inOwner, Action<HashSet<TReferenceable>> inSetListMethod, Action<int, TReferenceable> inSetListItemMethod, PropertyModifications inNotifications, IEqualityComparer<TReferenceable> inComparer)
            where TReferenceable : class, IReferenceable, IReadable
        {
            this.ReadBufferFromStream(BinaryUtil.Int32Size);
            int size = BinaryUtil.ReadInt32(ref this.buffer, this.offset);
            this.offset += BinaryUtil.Int32Size;
            if (size == -1)
            {
                inSetListMethod(null);
                return;
            }
            if (size == 0)
            {
                inSetListMethod(new HashSet<TReferenceable>(inComparer ?? new ReferenceEqualityComparer<TReferenceable>()));
                return;
            }

            // The set is handed over empty before resolution, and the item setter is expected to
            // add into it. Null or duplicate targets collapse according to the comparer, which
            // defaults to reference equality.
            inSetListMethod(new HashSet<TReferenceable>(inComparer ?? new ReferenceEqualityComparer<TReferenceable>()));
            List<int> locRefIds = new List<int>(InitialCapacity(size));
            for (int i = 0; i < size; i++)
            {
                this.ReadBufferFromStream(BinaryUtil.Int32Size);
                int locRefId = BinaryUtil.ReadInt32(ref this.buffer, this.offset);
                this.offset += BinaryUtil.Int32Size;
                locRefIds.Add(locRefId);
            }

            this.refStore.ResolveList(inOwner, locRefIds.ToArray(), (int i, IReferenceable r) => inSetListItemMethod(i, (TReferenceable)r), inPropertyName, inNotifications);
        }

        /// <summary>
        /// Reads a list of list of referenceable.
        /// </summary>
        /// <typeparam name="TReferenceable">Is a referenceable and a Readable class.</typeparam>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <param name="inOwner">The container of the reference.</param>
        /// <param name="inSetListMethod">The method to call to set the reference list of list.</param>
        /// <param name="inSetListItemMethod">The method to call to set each item.</param>
        /// <param name="inNotifications">The reference modification status (undoable by default).</param>
        [Il2CppSetOption(Option.NullChecks, false)]
        public void ReadByReferencesList<TReferenceable>(string inPropertyName, IEditable inOwner, Action<List<List<TReferenceable>>> inSetListMethod, Action<int, int, TReferenceable> inSetListItemMethod, PropertyModifications inNotifications)
            where TReferenceable : class, IReferenceable, IReadable
        {
            this.ReadBufferFromStream(BinaryUtil.Int32Size);
            int size = BinaryUtil.ReadInt32(ref this.buffer, this.offset);
            this.offset += BinaryUtil.Int32Size;
            if (size == -1)
            {
                inSetListMethod(null);
                return;
            }
            if (size == 0)
            {
                inSetListMethod(new List<List<TReferenceable>>());
                return;
            }

            List<List<TReferenceable>> locResult = new List<List<TReferenceable>>(InitialCapacity(size));
            List<int[]> locRefIds = new List<int[]>(InitialCapacity(size));
            for (int i = 0; i < size; i++)
            {
                this.ReadBufferFromStream(BinaryUtil.Int32Size);
                int sizeInner = BinaryUtil.ReadInt32(ref this.buffer, this.offset);
                this.offset += BinaryUtil.Int32Size;
                if (sizeInner == -1)
                {
                    locRefIds.Add(null);
                    locResult.Add(null);
                }
                else if (sizeInner == 0)
                {
                    locRefIds.Add(new int[0]);
                    locResult.Add(new List<TReferenceable>());
                }
                else
                {
                    List<int> locRefIdsInner = new List<int>(InitialCapacity(sizeInner));
                    // Inner lists are pre-filled with nulls, one per id, so the item setter can
                    // assign by [i][j] in any order.
                    List<TReferenceable> locResultInner = new List<TReferenceable>(InitialCapacity(sizeInner));
                    locResult.Add(locResultInner);
                    for (int j = 0; j < sizeInner; j++)
                    {
                        this.ReadBufferFromStream(BinaryUtil.Int32Size);
                        int locRefId = BinaryUtil.ReadInt32(ref this.buffer, this.offset);
                        this.offset += BinaryUtil.Int32Size;
                        locRefIdsInner.Add(locRefId);
                        locResultInner.Add(null);
                    }
                    locRefIds.Add(locRefIdsInner.ToArray());
                }
            }

            // The owner receives the full shaped structure before any link resolves. Already-known
            // targets are then filled in place and the rest on a later ReadId.
            inSetListMethod(locResult);

            this.refStore.ResolveListList(inOwner, locRefIds.ToArray(), (int i, int j, IReferenceable r) => inSetListItemMethod(i, j, (TReferenceable)r), inPropertyName, inNotifications);
        }

        /// <summary>
        /// Reads an address.
        /// </summary>
        /// <typeparam name="TReferenceable">Is a referenceable and a Readable class.</typeparam>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <param name="inOwner">The container of the address.</param>
        /// <param name="inSetMethod">The method to call to set the address.</param>
        [Il2CppSetOption(Option.NullChecks, false)]
        public void ReadAddress<TReferenceable>(string inPropertyName, IEditable inOwner, Action<TReferenceable> inSetMethod)
            where TReferenceable : class, IReferenceable, IReadable
        {
            this.ReadBufferFromStream(BinaryUtil.Int32Size);
            int refId = BinaryUtil.ReadInt32(ref this.buffer, this.offset);
            this.offset += BinaryUtil.Int32Size;
            if (refId == -1)
            {
                inSetMethod(null);
                return;
            }

            this.refStore.ResolveAddress(inOwner, refId, (IReferenceable r) => inSetMethod((TReferenceable)r), inPropertyName);
        }

        /// <summary>
        /// Reads a list of address.
        /// </summary>
        /// <typeparam name="TReferenceable">Is a referenceable and a Readable class.</typeparam>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <param name="inOwner">The container of the reference.</param>
        /// <param name="inSetListMethod">The method to call to set the reference list.</param>
        /// <param name="inSetListItemMethod">The method to call to set each item.</param>
        [Il2CppSetOption(Option.NullChecks, false)]
        public void ReadAddresses<TReferenceable>(string inPropertyName, IEditable inOwner, Action<List<TReferenceable>> inSetListMethod, Action<int, TReferenceable> inSetListItemMethod)
            where TReferenceable : class, IReferenceable, IReadable
        {
            this.ReadBufferFromStream(BinaryUtil.Int32Size);
            int size = BinaryUtil.ReadInt32(ref this.buffer, this.offset);
            this.offset += BinaryUtil.Int32Size;
            if (size == -1)
            {
                inSetListMethod(null);
                return;
            }
            if (size == 0)
            {
                inSetListMethod(new List<TReferenceable>());
                return;
            }

            List<int> locRefIds = new List<int>(InitialCapacity(size));
            for (int i = 0; i < size; i++)
            {
                this.ReadBufferFromStream(BinaryUtil.Int32Size);
                int locRefId = BinaryUtil.ReadInt32(ref this.buffer, this.offset);
                this.offset += BinaryUtil.Int32Size;
                locRefIds.Add(locRefId);
            }
            inSetListMethod(ListExtensions.NewList<TReferenceable>(size));

            this.refStore.ResolveAddresses(inOwner, locRefIds.ToArray(), (int i, IReferenceable r) => inSetListItemMethod(i, (TReferenceable)r), inPropertyName);
        }

        /// <summary>
        /// Reads a list of list of address.
        /// </summary>
        /// <typeparam name="TReferenceable">Is a referenceable and a Readable class.</typeparam>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <param name="inOwner">The container of the reference.</param>
        /// <param name="inSetListMethod">The method to call to set the reference list of list.</param>
        /// <param name="inSetListItemMethod">The method to call to set each item.</param>
        [Il2CppSetOption(Option.NullChecks, false)]
        public void ReadAddressesList<TReferenceable>(string inPropertyName, IEditable inOwner, Action<List<List<TReferenceable>>> inSetListMethod, Action<int, int, TReferenceable> inSetListItemMethod)
            where TReferenceable : class, IReferenceable, IReadable
        {
            this.ReadBufferFromStream(BinaryUtil.Int32Size);
            int size = BinaryUtil.ReadInt32(ref this.buffer, this.offset);
            this.offset += BinaryUtil.Int32Size;
            if (size == -1)
            {
                inSetListMethod(null);
                return;
            }
            if (size == 0)
            {
                inSetListMethod(new List<List<TReferenceable>>());
                return;
            }

            List<List<TReferenceable>> locResult = new List<List<TReferenceable>>(InitialCapacity(size));
            List<int[]> locRefIds = new List<int[]>(InitialCapacity(size));
            for (int i = 0; i < size; i++)
            {
                this.ReadBufferFromStream(BinaryUtil.Int32Size);
                int sizeInner = BinaryUtil.ReadInt32(ref this.buffer, this.offset);
                this.offset += BinaryUtil.Int32Size;
                if (sizeInner == -1)
                {
                    locRefIds.Add(null);
                    locResult.Add(null);
                }
                else if (sizeInner == 0)
                {
                    locRefIds.Add(new int[0]);
                    locResult.Add(new List<TReferenceable>());
                }
                else
                {
                    List<int> locRefIdsInner = new List<int>(InitialCapacity(sizeInner));
                    List<TReferenceable> locResultInner = new List<TReferenceable>(InitialCapacity(sizeInner));
                    locResult.Add(locResultInner);
                    for (int j = 0; j < sizeInner; j++)
                    {
                        this.ReadBufferFromStream(BinaryUtil.Int32Size);
                        int locRefId = BinaryUtil.ReadInt32(ref this.buffer, this.offset);
                        this.offset += BinaryUtil.Int32Size;
                        locRefIdsInner.Add(locRefId);
                        locResultInner.Add(null);
                    }
                    locRefIds.Add(locRefIdsInner.ToArray());
                }
            }

            inSetListMethod(locResult);

            this.refStore.ResolveAddressesList(inOwner, locRefIds.ToArray(), (int i, int j, IReferenceable r) => inSetListItemMethod(i, j, (TReferenceable)r), inPropertyName);
        }

        /// <summary>
        /// Reads an id.
        /// </summary>
        /// <typeparam name="TReferenceable">Is a referenceable</typeparam>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <param name="inReferenceable">The referenceable to reference.</param>
        [Il2CppSetOption(Option.NullChecks, false)]
        public int ReadId<TReferenceable>(string inPropertyName, TReferenceable inReferenceable)
            where TReferenceable : class, IReferenceable
        {
            this.ReadBufferFromStream(BinaryUtil.Int32Size);
            int locRefId = BinaryUtil.ReadInt32(ref this.buffer, this.offset);
            this.offset += BinaryUtil.Int32Size;
            this.refStore.Add(locRefId, inReferenceable);
            return locRefId;
        }

        #endregion

        #endregion
    }
}
