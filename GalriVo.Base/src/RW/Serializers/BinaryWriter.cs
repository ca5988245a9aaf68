/*
 * Serializes an object graph of writables to a binary stream in two passes over the same graph. A
 * Counter first runs every Write* call as size arithmetic only, giving the total byte count. A
 * buffered Writer then emits that count as an 8-byte header followed by the real data, reporting
 * integer percent progress against it and checking cancellation at each flush. The outer class
 * holds a current field pointing at the active pass and forwards each of its Write* overrides
 * there, while nested values inside a pass are handed the pass object itself. Lists are stored as
 * an Int32 count (-1 for null, 0 for empty), by-reference values as sequential integer ids from a
 * per-write store, and the stream can be wrapped in Deflate or GZip compression with an optional
 * socket told about start, flushes and end.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using GalriVo.Base.Comparers;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Properties;
using GalriVo.Base.Types;
using GalriVo.Core.Logs;
using GalriVo.Core.Types;

#endregion

namespace GalriVo.Base.RW.Serializers {

    /// <summary>
    /// Implements IWriter by composition rather than by writing bytes itself. One Writer, made in
    /// the constructor, does the real output, and Write briefly points current at a fresh Counter
    /// before switching back. Every Write* override below forwards to current unchanged. A call
    /// made on this object therefore lands in whichever pass is running, or in the Writer when no
    /// Write is under way.
    /// </summary>
    public sealed class BinaryWriter : BaseBinaryWriter, IWriter {

        #region Static members

        /// <summary>
        /// Log area for size checks, shared by this class and its Checker.
        /// </summary>
        public static readonly Guid LogArea = new Guid("D5DDBEB0-1597-41B4-A0F0-E691DBCAEB34");
        /// <summary>
        /// Display name shown with LogArea. Writer declares its own LogArea and name from the same
        /// resource, so both share a label while their Guids keep size-check errors apart from
        /// caught exceptions.
        /// </summary>
        public static readonly string LogAreaFriendlyName = Resources.BinaryWriter_Log;

        #endregion

        #region Nested types

        /// <summary>
        /// Assigns numeric ids to referenced objects while writing. Only GetRefId is supported; the
        /// resolve and add members belong to the reading side and throw here.
        /// </summary>
        private sealed class WriteReferenceableStore : IReferenceableStore {

            /// <summary>
            /// Next id to give out. It starts at 0 and rises by one for each new object only, so
            /// after n distinct objects the ids in use are exactly 0 to n-1 with no gaps.
            /// </summary>
            private int lastId;
            /// <summary>
            /// Holds the id already given to each object. This is what lets a later mention of the
            /// same object reuse its first id instead of taking a new one.
            /// </summary>
            private readonly Dictionary<IReferenceable, int> refIdByObject;

            public WriteReferenceableStore() {
                // Starting at 0 leaves -1 free for null, which GetRefId returns without touching
                // this counter.
                this.lastId = 0;
                // Keys are compared by reference identity, so two distinct objects that compare
                // equal still get different ids.
                this.refIdByObject = new Dictionary<IReferenceable, int>(new ReferenceEqualityComparer<IReferenceable>());
            }

            /// <summary>
            /// This and the other Resolve members are read-side operations of IReferenceableStore.
            /// Each one throws at once, so passing this store to reading code fails on its first
            /// resolve call.
            /// </summary>
            void IReferenceableStore.ResolveList(IEditable inEditable, int[] inRefIds, Action<int, IReferenceable> inMethod, string inPropertyName, PropertyModifications inNotifications) {
                throw new InvalidOperationException("WriteReferenceableStore is not design to use ResolveList method!");
            }

            void IReferenceableStore.ResolveListList(IEditable inEditable, int[][] inRefListIds, Action<int, int, IReferenceable> inMethod, string inPropertyName, PropertyModifications inNotifications) {
                throw new InvalidOperationException("WriteReferenceableStore is not design to use ResolveListList method!");
            }

            void IReferenceableStore.Resolve(IEditable inEditable, int inRefId, Action<IReferenceable> inMethod, string inPropertyName, PropertyModifications inNotifications) {
                throw new InvalidOperationException("WriteReferenceableStore is not design to use Resolve method!");
            }

            void IReferenceableStore.ResolveAddress(IEditable inEditable, int inRefId, Action<IReferenceable> inMethod, string inPropertyName) {
                throw new InvalidOperationException("WriteReferenceableStore is not design to use ResolveAddress method!");
            }

            void IReferenceableStore.ResolveAddresses(IEditable inEditable, int[] inRefIds, Action<int, IReferenceable> inMethod, string inPropertyName) {
                throw new InvalidOperationException("WriteReferenceableStore is not design to use ResolveAddresses method!");
            }

            void IReferenceableStore.ResolveAddressesList(IEditable inEditable, int[][] inRefListIds, Action<int, int, IReferenceable> inMethod, string inPropertyName) {
                throw new InvalidOperationException("WriteReferenceableStore is not design to use ResolveAddressesList method!");
            }

            /// <summary>
            /// A null object maps to -1. Other objects get sequential ids starting at 0, in the
            /// order they are first met during the write. The same object always gets the same id
            /// within one store. For example, writing A, B, A yields 0, 1, 0.
            /// </summary>
            public int GetRefId<TReferenceable>(TReferenceable inReferenceable) where TReferenceable : class, IReferenceable {
                // Null is handled before the lookup because Dictionary throws on a null key. The
                // -1 returned here is the value that the single-reference and list writers then
                // store for a missing object.
                if (inReferenceable == null) {
                    return -1;
                }

                int refId;
                // A hit returns the earlier id and leaves lastId unchanged. For example, after A
                // got 0 and B got 1, asking for A again returns 0, and the next new object still
                // gets 2.
                if (this.refIdByObject.TryGetValue(inReferenceable, out refId)) {
                    return refId;
                }

                // Ids depend only on the visiting order, so reordering the Write* calls in a
                // writable changes every id that follows.
                refId = this.lastId;
                // Incrementing after the read is what makes the very first object take id 0.
                this.lastId++;

                // Add cannot meet a duplicate here, since TryGetValue just failed for the same key
                // under the same reference comparer.
                this.refIdByObject.Add(inReferenceable, refId);

                return refId;
            }

            /// <summary>
            /// Like the Resolve members, Add is not part of writing. Ids here come only from
            /// GetRefId, and this member throws.
            /// </summary>
            void IReferenceableStore.Add(int inRefId, IReferenceable inReferenceable) {
                throw new InvalidOperationException("WriteReferenceableStore is not design to use Add method!");
            }
        }

        /// <summary>
        /// Runs each write through the base writer and through a private Counter, and logs an error
        /// whenever the two reported sizes differ. It checks that the counting code matches the
        /// writing code value by value.
        /// </summary>
        private sealed class Checker : Writer {

            /// <summary>
            /// The measuring twin that each check compares against. It has its own scratch buffer
            /// and version field, so nothing it does touches the stream or this writer's buffer and
            /// offset.
            /// </summary>
            private Counter counter;

            public Checker(Stream inStream)
                : base(inStream) {
                // Created once per Checker and reused for every call. This works because the
                // Counter's size methods keep no running total between calls.
                this.counter = new Counter();
            }

            public override SemVersion FileVersion {
                get { return null; }
            }

            /// <summary>
            /// Both sides include the 8-byte size header in their result: the base writes its
            /// FileSize and the counter counts a placeholder long. The value returned is the base
            /// writer's size.
            /// </summary>
            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long Write<TWritable>(TWritable inWritable, System.Threading.CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress) {
                // The base writer is called first and the counter second. Calls made back into
                // this object while an element writes itself therefore go through the same pair
                // again, and nested values are also compared.
                long size1 = base.Write(inWritable, inCancellationToken, inProgress);
                // The counter measures the same writable only after the base writer has finished
                // writing it. Its inValue.Write receives the counter, so nested values in this
                // second run are measured but not compared again.
                long size2 = this.counter.Write(inWritable, inCancellationToken, inProgress);
                // Assert only logs. A mismatch here neither throws nor changes the returned size,
                // and the log entry carries empty title and message text.
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteFileVersion(string inPropertyName, SemVersion inValue) {
                // The version is stored on both sides, so each keeps the same value for its own
                // version field.
                long size1 = base.WriteFileVersion(inPropertyName, inValue);
                long size2 = this.counter.WriteFileVersion(inPropertyName, inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteBool(string inPropertyName, bool inValue) {
                // Like every value override in this class, this calls the base first and the
                // counter second, compares the two sizes and returns the base size. The stream
                // content is therefore exactly what a plain Writer would produce.
                long size1 = base.WriteBool(inPropertyName, inValue);
                long size2 = this.counter.WriteBool(inPropertyName, inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteInt(string inPropertyName, int inValue) {
                long size1 = base.WriteInt(inPropertyName, inValue);
                long size2 = this.counter.WriteInt(inPropertyName, inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteNullableInt(string inPropertyName, int? inValue) {
                // Both sides include the presence flag. With a value each reports flag plus Int32,
                // and without one each reports only the flag.
                long size1 = base.WriteNullableInt(inPropertyName, inValue);
                long size2 = this.counter.WriteNullableInt(inPropertyName, inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteInts(string inPropertyName, IList<int> inValue) {
                // A null list and an empty list both give the 4-byte count on each side, so this
                // comparison also covers the -1 and 0 prefixes.
                long size1 = base.WriteInts(inPropertyName, inValue);
                long size2 = this.counter.WriteInts(inPropertyName, inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteLong(string inPropertyName, long inValue) {
                long size1 = base.WriteLong(inPropertyName, inValue);
                long size2 = this.counter.WriteLong(inPropertyName, inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteFloat(string inPropertyName, float inValue) {
                long size1 = base.WriteFloat(inPropertyName, inValue);
                long size2 = this.counter.WriteFloat(inPropertyName, inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteDouble(string inPropertyName, double inValue) {
                long size1 = base.WriteDouble(inPropertyName, inValue);
                long size2 = this.counter.WriteDouble(inPropertyName, inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteDoubles(string inPropertyName, List<double> inValue) {
                long size1 = base.WriteDoubles(inPropertyName, inValue);
                long size2 = this.counter.WriteDoubles(inPropertyName, inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteDoublesList(string inPropertyName, List<List<double>> inValue) {
                // For a nested list both sides add one count per inner list, even when that inner
                // list is null or empty. This keeps the two totals equal for ragged input.
                long size1 = base.WriteDoublesList(inPropertyName, inValue);
                long size2 = this.counter.WriteDoublesList(inPropertyName, inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteString(string inPropertyName, ref string inValue) {
                // The string is passed by ref to both sides. Neither WriteString body assigns it,
                // so the counter measures the same text the base writer encoded.
                long size1 = base.WriteString(inPropertyName, ref inValue);
                long size2 = this.counter.WriteString(inPropertyName, ref inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteStrings(string inPropertyName, List<string> inValue) {
                // The base writer adds each element through an unqualified WriteString call, which
                // dispatches to this Checker's override. Each element is therefore checked on its
                // own before the list total is compared.
                long size1 = base.WriteStrings(inPropertyName, inValue);
                long size2 = this.counter.WriteStrings(inPropertyName, inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteGuid(string inPropertyName, ref Guid inValue) {
                long size1 = base.WriteGuid(inPropertyName, ref inValue);
                long size2 = this.counter.WriteGuid(inPropertyName, ref inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteUri(string inPropertyName, Uri inValue) {
                // The uri layout has a flag byte and a string. Both sides add the flag after the
                // string size, so the totals are equal only when both counted the flag.
                long size1 = base.WriteUri(inPropertyName, inValue);
                long size2 = this.counter.WriteUri(inPropertyName, inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Obsolete("Use WriteUri")]
            public override long WriteUriBeforeV57(string inPropertyName, Uri inValue) {
                // The legacy layout, a bare AbsoluteUri string with no flag, is checked the same
                // way as the current one.
                long size1 = base.WriteUriBeforeV57(inPropertyName, inValue);
                long size2 = this.counter.WriteUriBeforeV57(inPropertyName, inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteDateTime(string inPropertyName, ref DateTime inValue) {
                long size1 = base.WriteDateTime(inPropertyName, ref inValue);
                long size2 = this.counter.WriteDateTime(inPropertyName, ref inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteEnumAsByte<TEnum>(string inPropertyName, byte inValue) {
                // TEnum is given explicitly on both calls because it appears in no parameter and
                // so cannot be inferred.
                long size1 = base.WriteEnumAsByte<TEnum>(inPropertyName, inValue);
                long size2 = this.counter.WriteEnumAsByte<TEnum>(inPropertyName, inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteEnumAsInt<TEnum>(string inPropertyName, int inValue) {
                long size1 = base.WriteEnumAsInt<TEnum>(inPropertyName, inValue);
                long size2 = this.counter.WriteEnumAsInt<TEnum>(inPropertyName, inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteByte(string inPropertyName, byte inValue) {
                long size1 = base.WriteByte(inPropertyName, inValue);
                long size2 = this.counter.WriteByte(inPropertyName, inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteBytes(string inPropertyName, byte[] inValue) {
                // For a byte array the base writes the array straight to the stream after a flush,
                // while the counter only multiplies its length. This also checks the count-only
                // path for null and empty arrays.
                long size1 = base.WriteBytes(inPropertyName, inValue);
                long size2 = this.counter.WriteBytes(inPropertyName, inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteWritableStruct<TWritable>(string inPropertyName, ref TWritable inValue) {
                // The struct is passed by ref to both sides, so each side's struct Write receives
                // the same variable in turn.
                long size1 = base.WriteWritableStruct(inPropertyName, ref inValue);
                long size2 = this.counter.WriteWritableStruct(inPropertyName, ref inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteWritableNullableStruct<TWritable>(string inPropertyName, TWritable? inValue) {
                // The nullable struct is passed by value, so each side works on its own copy. Both
                // count the type-id Guid even when no value is present.
                long size1 = base.WriteWritableNullableStruct(inPropertyName, inValue);
                long size2 = this.counter.WriteWritableNullableStruct(inPropertyName, inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteWritableStructList<TWritable>(string inPropertyName, IList<TWritable> inValue) {
                // Both sides count one type-id Guid per non-empty list, not one per element.
                long size1 = base.WriteWritableStructList(inPropertyName, inValue);
                long size2 = this.counter.WriteWritableStructList(inPropertyName, inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteWritable<TWritable>(string inPropertyName, TWritable inValue) {
                // Each call runs the object's Write twice, once against the base and once against
                // the counter. A nested writable inside it comes through this override again on
                // the base side, so deep graphs are written and measured more than twice.
                long size1 = base.WriteWritable(inPropertyName, inValue);
                long size2 = this.counter.WriteWritable(inPropertyName, inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteWritables<TWritable>(string inPropertyName, IList<TWritable> inValue) {
                long size1 = base.WriteWritables(inPropertyName, inValue);
                long size2 = this.counter.WriteWritables(inPropertyName, inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteInEditable<TInEditable>(string inPropertyName, TInEditable inValue) {
                long size1 = base.WriteInEditable(inPropertyName, inValue);
                long size2 = this.counter.WriteInEditable(inPropertyName, inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteInEditables<TInEditable>(string inPropertyName, IList<TInEditable> inValue) {
                long size1 = base.WriteInEditables(inPropertyName, inValue);
                long size2 = this.counter.WriteInEditables(inPropertyName, inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteReference<TReference>(string inPropertyName, TReference inValue) {
                // References are written inline as full objects on both sides. This compares the
                // whole referenced subtree, not a fixed id size.
                long size1 = base.WriteReference(inPropertyName, inValue);
                long size2 = this.counter.WriteReference(inPropertyName, inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteReferences<TReference>(string inPropertyName, IList<TReference> inValue) {
                long size1 = base.WriteReferences(inPropertyName, inValue);
                long size2 = this.counter.WriteReferences(inPropertyName, inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteByReference<TReferenceable>(string inPropertyName, TReferenceable inValue) {
                // Only the base side takes an id from the Writer's store, while the counter
                // returns a fixed Int32 size. The check covers the width of the id but not its
                // value.
                long size1 = base.WriteByReference(inPropertyName, inValue);
                long size2 = this.counter.WriteByReference(inPropertyName, inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteByReferences<TReferenceable>(string inPropertyName, IList<TReferenceable> inValue) {
                // List ids are compared by total size only: the count prefix plus 4 bytes per
                // element on each side.
                long size1 = base.WriteByReferences(inPropertyName, inValue);
                long size2 = this.counter.WriteByReferences(inPropertyName, inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteByReferences<TReferenceable>(string inPropertyName, HashSet<TReferenceable> inValue) {
                // For a HashSet the base enumerates the set while the counter only reads Count, so
                // enumeration order cannot affect the comparison.
                long size1 = base.WriteByReferences(inPropertyName, inValue);
                long size2 = this.counter.WriteByReferences(inPropertyName, inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteByReferencesList<TReferenceable>(string inPropertyName, List<List<TReferenceable>> inValue) {
                // Outer and inner counts are compared together as one total, with -1 inner lists
                // counted on both sides.
                long size1 = base.WriteByReferencesList(inPropertyName, inValue);
                long size2 = this.counter.WriteByReferencesList(inPropertyName, inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteId<TReferenceable>(string inPropertyName, TReferenceable inValue) {
                // The base side shares the Writer's reference store, so a call here can assign a
                // new id that later by-reference writes will reuse.
                long size1 = base.WriteId(inPropertyName, inValue);
                long size2 = this.counter.WriteId(inPropertyName, inValue);
                Assert(size1 == size2, "", "");
                return size1;
            }
        }

        /// <summary>
        /// A Writer that also tells an external socket about start, every flush with the current
        /// percent, and end. A false result from the base step skips the socket call.
        /// </summary>
        private class CustomWriter : Writer {

            /// <summary>
            /// Set once from the constructor. BinaryWriter creates a CustomWriter only when it was
            /// given a non-null socket, so the calls below do not check for null.
            /// </summary>
            private readonly IBinaryWriterSocket socket;

            public CustomWriter(Stream inStream, IBinaryWriterSocket inSocket)
                : base(inStream) {
                this.socket = inSocket;
            }

            /// <summary>
            /// Runs the base Start before the socket. BinaryWriter passes the size measured by the
            /// Counter, so the socket learns the expected total before any byte is written.
            /// </summary>
            public override bool Start(long inSize) {
                if (!base.Start(inSize)) {
                    return false;
                }
                // The socket's answer becomes the answer of Start as a whole.
                return this.socket.Start(inSize);
            }

            /// <summary>
            /// Called by the Writer after each flush of its buffer, including the forced flush at
            /// the end of Write. The socket's last call therefore normally carries the final
            /// percent.
            /// </summary>
            protected override bool AfterWriteStream() {
                if (!base.AfterWriteStream()) {
                    return false;
                }
                // The socket receives the integer percent after each flush of the buffer. It does
                // not receive the direct string and byte writes, which call Progress without going
                // through AfterWriteStream.
                return this.socket.AfterWriteStream(GetProgress());
            }

            /// <summary>
            /// BinaryWriter calls End on the writer from its finally block. Once the measuring pass
            /// has finished, the socket hears End even when the real pass throws or is cancelled.
            /// </summary>
            public override bool End() {
                if (!base.End()) {
                    return false;
                }
                return this.socket.End();
            }
        }

        /// <summary>
        /// Computes the byte size each Write* call would produce without writing anything. Each
        /// method must give exactly the number of bytes the matching Writer method emits. The
        /// header, the -1 or 0 count prefixes, type ids and string byte counts all have to be
        /// included.
        /// </summary>
        private sealed class Counter : BaseBinaryWriter {

            /// <summary>
            /// Starting size of the scratch array used only to measure encoded strings. Nothing in
            /// it reaches a stream.
            /// </summary>
            private const int BufferSize = 4096;

            private byte[] buffer;
            /// <summary>
            /// Records the last version given to WriteFileVersion. During the measuring pass
            /// BinaryWriter.FileVersion reads it from here, so a version check made mid-write sees
            /// the same value in both passes.
            /// </summary>
            private SemVersion fileVersion;

            public Counter() {
                // One buffer per Counter. BinaryWriter makes a new Counter for each Write, so the
                // buffer starts at this size each time.
                this.buffer = new byte[BufferSize];
            }

            public override SemVersion FileVersion {
                get { return this.fileVersion; }
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long Write<TWritable>(TWritable inWritable, System.Threading.CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress) {
                // Only the size of this header field matters here, since Counter returns Int64Size
                // for any value. The real value is written by Writer.Write.
                long size = WriteLong("FileSize", 1234);
                // Going through WriteWritable also counts the root's type-id Guid. This matches
                // Writer.Write, which likewise writes the root through WriteWritable.
                size += this.WriteWritable(null, inWritable);
                return size;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteFileVersion(string inPropertyName, SemVersion inValue) {
                // A null version is measured as an empty string, so it costs only the 4-byte
                // prefix, the same as the length 0 the Writer stores for it.
                this.fileVersion = inValue;
                string val = inValue == null ? string.Empty : inValue.ToString();
                return WriteString(inPropertyName, ref val);
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteBool(string inPropertyName, bool inValue) {
                // Fixed-width values ignore both the value and the property name; only the type
                // decides the size.
                return BinaryUtil.BooleanSize;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteInt(string inPropertyName, int inValue) {
                return BinaryUtil.Int32Size;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteNullableInt(string inPropertyName, int? inValue) {
                // Counts the presence flag that Writer.WriteNullableInt writes, then the value if any.
                return BinaryUtil.BooleanSize + (inValue.HasValue ? BinaryUtil.Int32Size : 0);
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteInts(string inPropertyName, IList<int> inValue) {
                // Null and empty lists both cost just the count, since the Writer writes -1 or 0
                // and stops. For example, three ints cost 4 + 3 × 4 = 16 bytes.
                return BinaryUtil.Int32Size + (inValue != null ? BinaryUtil.Int32Size * inValue.Count : 0);
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteLong(string inPropertyName, long inValue) {
                return BinaryUtil.Int64Size;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteFloat(string inPropertyName, float inValue) {
                return BinaryUtil.SingleSize;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteDouble(string inPropertyName, double inValue) {
                return BinaryUtil.DoubleSize;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteDoubles(string inPropertyName, List<double> inValue) {
                // For example, two doubles cost 4 + 2 × 8 = 20 bytes, and a null list costs 4.
                return BinaryUtil.Int32Size + (inValue != null ? BinaryUtil.DoubleSize * inValue.Count : 0);
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteDoublesList(string inPropertyName, List<List<double>> inValue) {
                // Same layout as Writer.WriteDoublesList. For example, [[1.0, 2.0], []] takes 4 +
                // (4 + 16) + 4 = 28 bytes.
                long size = BinaryUtil.Int32Size; // The count.
                if (inValue == null || inValue.Count == 0) {
                    // Null and empty outer lists stop after the count, as the Writer does after
                    // writing -1 or 0.
                    return size;
                }

                for (int i = 0; i < inValue.Count; i++) {
                    var val = inValue[i];
                    size += BinaryUtil.Int32Size; // The count.
                    // A null or empty inner list adds only its own count, because the Writer
                    // writes -1 or 0 for it and no doubles.
                    if (val == null || val.Count == 0) {
                        continue;
                    }
                    size += BinaryUtil.DoubleSize * val.Count;
                }
                return size;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteString(string inPropertyName, ref string inValue) {
                // The actual encoded byte count is taken by encoding into a scratch buffer passed
                // by ref, so the helper can replace it with a larger one for long strings. Null
                // and empty strings cost only the 4-byte length prefix, matching
                // Writer.WriteString.
                return BinaryUtil.Int32Size + (inValue == null || inValue.Length == 0 ? 0 : BinaryUtil.WriteString(ref this.buffer, 0, inValue));
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteStrings(string inPropertyName, List<string> inValue) {
                // The outer count is paid once, also for a null list.
                long size = BinaryUtil.Int32Size; // The count.
                if (inValue == null || inValue.Count == 0) {
                    return size;
                }
                for (int i = 0; i < inValue.Count; i++) {
                    var val = inValue[i];
                    // Each element is measured by WriteString. A null element costs 4 bytes for
                    // its -1 prefix, and an empty one costs 4 bytes for its 0.
                    size += WriteString(null, ref val);
                }
                return size;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteGuid(string inPropertyName, ref Guid inValue) {
                // A Guid has a fixed size whatever its value, including the empty Guid used for
                // null writables.
                return BinaryUtil.GuidSize;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteUri(string inPropertyName, Uri inValue) {
                // A null uri gives a null string, which costs the 4-byte prefix plus the flag.
                string val = inValue == null ? null : inValue.OriginalString ;
                // The boolean counts the absolute-uri flag that Writer.WriteUri writes before the
                // string.
                return WriteString(inPropertyName, ref val) + BinaryUtil.BooleanSize;
            }

            [Obsolete("Use WriteUri")]
            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteUriBeforeV57(string inPropertyName, Uri inValue) {
                // Measures AbsoluteUri rather than OriginalString, because that is the text the
                // legacy writer stores, and adds no flag.
                string val = inValue == null ? null : inValue.AbsoluteUri;
                return WriteString(inPropertyName, ref val);
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteDateTime(string inPropertyName, ref DateTime inValue) {
                return BinaryUtil.DateTimeSize;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteEnumAsByte<TEnum>(string inPropertyName, byte inValue) {
                // The caller picks the width, a byte here and an Int32 in WriteEnumAsInt, whatever
                // the enum's underlying type.
                return BinaryUtil.ByteSize;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteEnumAsInt<TEnum>(string inPropertyName, int inValue) {
                return BinaryUtil.Int32Size;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteByte(string inPropertyName, byte inValue) {
                return BinaryUtil.ByteSize;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteBytes(string inPropertyName, byte[] inValue) {
                // Null and empty arrays both cost only the count; otherwise each element costs one
                // byte. For example, a 10-byte array costs 4 + 10 = 14.
                return BinaryUtil.Int32Size + (inValue != null ? BinaryUtil.ByteSize * inValue.Length : 0);
            }

            /// <summary>
            /// The struct's own Write runs against this Counter, so its fields are measured by the
            /// same rules as top-level values.
            /// </summary>
            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteWritableStruct<TWritable>(string inPropertyName, ref TWritable inValue) {
                // The Guid counts the type id that Writer.WriteWritableStruct writes before the
                // value.
                return BinaryUtil.GuidSize + inValue.Write(this);
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteWritableNullableStruct<TWritable>(string inPropertyName, TWritable? inValue) {
                // The type id is counted even when the value is absent, because the writer stores
                // an empty Guid in that case.
                return BinaryUtil.GuidSize + (inValue.HasValue ? ((TWritable)inValue).Write(this) : 0);
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteWritableStructList<TWritable>(string inPropertyName, IList<TWritable> inValue) {
                long size = BinaryUtil.Int32Size; // The count.
                if (inValue == null || inValue.Count == 0) {
                    return size;
                }
                // One TypeId is stored per list.
                size += BinaryUtil.GuidSize;
                for (int i = 0; i < inValue.Count; i++) {
                    var val = inValue[i];
                    // Each element's Write is called on the Counter and summed with no Guid of its
                    // own, matching the single id per list that the Writer stores. For example,
                    // two elements of 12 bytes each cost 4 + 16 + 24 = 44.
                    size += val.Write(this);
                }
                return size;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteWritable<TWritable>(string inPropertyName, TWritable inValue) {
                // The Guid is counted for null values too, since the writer always writes a type
                // id, using an empty Guid for null.
                return BinaryUtil.GuidSize + (inValue != null ? inValue.Write(this) : 0);
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteWritables<TWritable>(string inPropertyName, IList<TWritable> inValue) {
                // A null or empty list costs only the count.
                long size = BinaryUtil.Int32Size; // The count.
                if (inValue == null || inValue.Count == 0) {
                    return size;
                }
                for (int i = 0; i < inValue.Count; i++) {
                    var val = inValue[i];
                    // Each element goes through WriteWritable, so every element, null ones
                    // included, adds its own type-id Guid.
                    size += this.WriteWritable(null, val);
                }
                return size;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteInEditable<TInEditable>(string inPropertyName, TInEditable inValue) {
                // Follows the same path as Writer.WriteInEditable, which also reduces to the
                // writable layout, so both give the same size.
                return this.WriteWritable(inPropertyName, inValue);
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteInEditables<TInEditable>(string inPropertyName, IList<TInEditable> inValue) {
                return this.WriteWritables(inPropertyName, inValue);
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteReference<TReference>(string inPropertyName, TReference inValue) {
                // A reference is measured as a full inline writable, as Writer.WriteReference
                // writes it. Its size grows with the referenced object, unlike WriteByReference.
                return this.WriteInEditable(inPropertyName, inValue);
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteReferences<TReference>(string inPropertyName, IList<TReference> inValue) {
                // The list form likewise reduces to WriteWritables: the count, plus a Guid and the
                // fields for each element.
                return this.WriteInEditables(inPropertyName, inValue);
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteByReference<TReferenceable>(string inPropertyName, TReferenceable inValue) {
                // References are stored as a 4-byte id, so the size does not depend on the
                // referenced object.
                return BinaryUtil.Int32Size;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteByReferences<TReferenceable>(string inPropertyName, IList<TReferenceable> inValue) {
                // The 4-byte count prefix plus one 4-byte id per element. For example, 3 elements
                // take 4 + 3 × 4 = 16 bytes.
                return BinaryUtil.Int32Size + (inValue != null ? BinaryUtil.Int32Size * inValue.Count : 0);
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteByReferences<TReferenceable>(string inPropertyName, HashSet<TReferenceable> inValue) {
                // The set's Count alone decides the size; the order in which the Writer later
                // enumerates it does not matter here.
                return BinaryUtil.Int32Size + (inValue != null ? BinaryUtil.Int32Size * inValue.Count : 0);
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteByReferencesList<TReferenceable>(string inPropertyName, List<List<TReferenceable>> inValue) {
                // Outer count, then for each inner list its own count and its ids. For example,
                // [[a, b], null] takes 4 + (4 + 8) + 4 = 20 bytes.
                long size = BinaryUtil.Int32Size; // The count.
                if (inValue == null || inValue.Count == 0) {
                    return size;
                }
                for (int i = 0; i < inValue.Count; i++) {
                    var val = inValue[i];
                    size += BinaryUtil.Int32Size; // The count.
                    if (val == null || val.Count == 0) {
                        continue;
                    }
                    size += BinaryUtil.Int32Size * val.Count; // All list element (RefId).
                }
                return size;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteAddress<TReferenceable>(string inPropertyName, TReferenceable inValue) {
                // Addresses cost 4 bytes like reference ids. No store is used, so measuring
                // assigns no ids and cannot shift the ids of the real pass.
                return BinaryUtil.Int32Size;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteAddresses<TReferenceable>(string inPropertyName, IList<TReferenceable> inValue) {
                // For example, five addresses cost 4 + 5 × 4 = 24 bytes, and a null list costs 4.
                return BinaryUtil.Int32Size + (inValue != null ? BinaryUtil.Int32Size * inValue.Count : 0);
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteAddressesList<TReferenceable>(string inPropertyName, List<List<TReferenceable>> inValue) {
                // Same formula as WriteByReferencesList. For example, [[], [a]] costs 4 + 4 + (4 +
                // 4) = 16 bytes.
                long size = BinaryUtil.Int32Size; // The count.
                if (inValue == null || inValue.Count == 0) {
                    return size;
                }
                for (int i = 0; i < inValue.Count; i++) {
                    var val = inValue[i];
                    size += BinaryUtil.Int32Size; // The count.
                    if (val == null || val.Count == 0) {
                        continue;
                    }
                    size += BinaryUtil.Int32Size * val.Count; // All list element (RefId).
                }
                return size;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteId<TReferenceable>(string inPropertyName, TReferenceable inValue) {
                // Ids cost 4 bytes, the same width the Writer stores for the value GetRefId
                // returns.
                return BinaryUtil.Int32Size;
            }
        }

        /// <summary>
        /// Buffers primitive values in a 4096-byte array and hands them to the stream in chunks. It
        /// tracks how many bytes have reached the stream, so that it can report progress and check
        /// for cancellation each time it flushes.
        /// </summary>
        private class Writer : BaseBinaryWriter {

            /// <summary>
            /// Separate log area for exceptions caught during the real write.
            /// </summary>
            public static readonly Guid LogArea = new Guid("52A50AF4-AF93-46E3-9A97-962087F61093");
            public static readonly string LogAreaFriendlyName = Resources.BinaryWriter_Log;

            /// <summary>
            /// Capacity of the staging buffer. Values are packed here and flushed when the next one
            /// would fill it. A string whose prefix plus estimated size reaches this limit bypasses
            /// the buffer.
            /// </summary>
            private const int BufferSize = 4096;

            /// <summary>
            /// Maps runtime types to the Guid type ids written in front of writables. A type it
            /// does not know makes the write throw.
            /// </summary>
            private readonly IKnownObjectFactory factory;

            /// <summary>
            /// Where the bytes go: either the caller's stream or the compression stream that
            /// BinaryWriter made around it.
            /// </summary>
            private readonly Stream stream;

            /// <summary>
            /// Bytes handed to the stream so far, not counting bytes still pending in the buffer.
            /// Progress and the final size check in BinaryWriter.Write both read it.
            /// </summary>
            private long streamPosition;

            /// <summary>
            /// Assigns reference ids. It is replaced at the start of every Write, so each document
            /// numbers its objects from 0.
            /// </summary>
            private IReferenceableStore refStore;

            /// <summary>
            /// Staging array. The bytes from index 0 up to offset are waiting to be flushed.
            /// </summary>
            private byte[] buffer;

            /// <summary>
            /// Next free index in the buffer, and so the number of pending bytes. Every flush sets
            /// it back to 0.
            /// </summary>
            private int offset;

            /// <summary>
            /// Percent sink for the current Write. When it is null nothing is reported, but
            /// cancellation is still checked at each flush.
            /// </summary>
            private IProgress<ProgressValue> progress;
            private double totalProgress;
            /// <summary>
            /// Highest percent reported so far in the current write. It is reset to 0 when Write
            /// starts.
            /// </summary>
            private int currentProgress;
            /// <summary>
            /// Token for the current Write. Until Write sets it, it is None, which never requests
            /// cancellation.
            /// </summary>
            private System.Threading.CancellationToken cancellationToken;

            /// <summary>
            /// Total measured by the Counter. It is written as the header long and, through the
            /// setter, sets the divisor for percentages.
            /// </summary>
            private long fileSize;

            /// <summary>
            /// Version recorded by WriteFileVersion, which FileVersion returns.
            /// </summary>
            private SemVersion fileVersion;

            public long FileSize {
                get { return this.fileSize; }
                set {
                    this.fileSize = value;
                    // One percent of the file size, used as the divisor for percentages. For
                    // example, a FileSize of 200000 gives 2000, so 50000 bytes written reads as
                    // 25%.
                    this.totalProgress = value / 100.0;
                }
            }

            public long StreamPosition {
                // Read by BinaryWriter after the real pass to check that every counted byte was
                // handed to the stream.
                get { return this.streamPosition; }
            }

            public Writer(Stream inStream) {
                // The factory is read from the current application context once, here, and kept
                // for the writer's lifetime.
                this.factory = ApplicationContext.Current.KnownObjectFactory;
                this.stream = inStream;
                this.streamPosition = 0;
                // A fresh store is made for each write. The measuring pass does not use it,
                // because Counter returns a fixed size for each reference.
                this.refStore = new WriteReferenceableStore();
                this.buffer = new byte[BufferSize];
                this.offset = 0;
                this.fileSize = 0;
                this.progress = null;
                this.totalProgress = 0;
                this.currentProgress = 0;
                this.cancellationToken = System.Threading.CancellationToken.None;
            }

            /// <summary>
            /// Integer percent of the bytes written so far, derived from FileSize. It is meaningful
            /// only after FileSize has been set from the measuring pass.
            /// </summary>
            protected int GetProgress() {
                // For example, with FileSize 80000 the divisor is 800, so a position of 60000
                // reads as 75. The cast truncates, so 59999 reads as 74.
                return (int)(this.streamPosition / this.totalProgress);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            private void ForceWriteBufferToStream() {
                // Unconditional flush, used before bytes go straight to the stream so that the
                // buffered bytes land first and the order is kept.
                this.stream.Write(this.buffer, 0, this.offset);
                // The position grows only once bytes are handed over, so it never counts what is
                // still in the buffer.
                this.streamPosition += this.offset;
                this.offset = 0;
                // Runs even when offset was 0 and nothing was written, so the final flush in Write
                // still checks cancellation and reports progress.
                AfterWriteStream();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            private void WriteBufferToStream(int inSize) {
                // Flushes only when the next value would reach the end of the buffer. For example,
                // at offset 4090 a 4-byte int gives 4094, which still fits, while an 8-byte long
                // gives 4098 and flushes first. Strict less-than keeps one byte spare.
                if (this.offset + inSize < BufferSize) {
                    return;
                }
                // Only the pending bytes are written. The value that caused the flush then lands
                // at offset 0 of the emptied buffer.
                this.stream.Write(this.buffer, 0, this.offset);
                this.streamPosition += this.offset;
                this.offset = 0;
                // Each flush is a cancellation point. AfterWriteStream calls Progress, which can
                // throw OperationCanceledException out of the Write* call that triggered the
                // flush.
                AfterWriteStream();
            }

            /// <summary>
            /// Called after every flush. A subclass can extend it, but it should call the base
            /// version so that cancellation and progress still run.
            /// </summary>
            protected virtual bool AfterWriteStream() {
                // Give a chance to cancel this stream.
                Progress(); // Send last progress.
                return true;
            }

            private void Progress() {
                // Cancellation is checked only here, after a flush, so it takes effect at buffer
                // boundaries or after large direct writes, not between individual values.
                this.cancellationToken.ThrowIfCancellationRequested();

                // Cancellation was already checked above, so a null sink only skips the reporting.
                if (this.progress == null) {
                    return;
                }

                // Same formula as GetProgress: the position divided by one percent of FileSize,
                // truncated to an integer.
                var value = (int)(this.streamPosition / this.totalProgress);
                // Only increases are reported, so each percent is sent once, however many flushes
                // fall inside it.
                if (this.currentProgress < value) {
                    this.currentProgress = value;
                    // The new percent can jump by more than one when a single flush or direct
                    // write covers several percent.
                    this.progress.Report(new ProgressValue(this.currentProgress));
                }
            }

            public override SemVersion FileVersion {
                get { return this.fileVersion; }
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long Write<TWritable>(TWritable inWritable, System.Threading.CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress) {
                try {
                    // Progress, position and reference state are reset so that a reused writer
                    // reports from zero again and assigns ids as a fresh reader expects.
                    this.currentProgress = 0;
                    this.streamPosition = 0;
                    this.refStore = new WriteReferenceableStore();
                    // Stored in fields so that Progress, called from deep inside nested Write*
                    // calls, can reach the sink and token of this call.
                    this.progress = inProgress;
                    this.cancellationToken = inCancellationToken;
                    // The first field is the total size measured in the first pass. It includes
                    // these 8 header bytes, because Counter.Write counts them too.
                    long size = WriteLong("FileSize", this.fileSize);
                    // The root goes through WriteWritable. The output therefore starts with the 8
                    // header bytes, then the root's type Guid, then its fields.
                    size += this.WriteWritable(null, inWritable);
                    // Pushes the last partial buffer to the stream. Without this, up to 4095 bytes
                    // would stay in memory.
                    ForceWriteBufferToStream();
                    if (this.progress != null) {
                        this.progress.Report(new ProgressValue(100));
                    }
                    // size is the logical byte count including the header. BinaryWriter compares
                    // it with both FileSize and StreamPosition.
                    return size;
                } catch (Exception ex) {
                    // The message and stack trace are logged as an error, and throw; then rethrows
                    // the same exception with its stack intact. A cancellation arrives here as
                    // OperationCanceledException and is logged the same way.
                    ApplicationContext.Current.LogService.Log(LogArea, "BinaryWriter", "Exception : " + ex.Message + " - " + ex.StackTrace, LogType.Error);
                    throw;
                } finally {
                    // Runs on success, failure and cancellation alike, so a sink passed to this
                    // call receives 100 even when the write stopped early.
                    if (this.progress != null) {
                        this.progress.Report(new ProgressValue(100));
                    }
                }
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteFileVersion(string inPropertyName, SemVersion inValue) {
                // Kept so that FileVersion returns it afterwards. A null version is written as an
                // empty string, which means length 0, not the -1 used for a null string.
                this.fileVersion = inValue;
                string val = inValue == null ? string.Empty : inValue.ToString();
                return WriteString(inPropertyName, ref val);
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteBool(string inPropertyName, bool inValue) {
                // Fixed-width values follow one pattern: make room, encode at offset, then advance
                // offset by the byte count the encoder returns.
                WriteBufferToStream(BinaryUtil.BooleanSize);
                this.offset += BinaryUtil.WriteBooleanUnsafe(ref this.buffer, this.offset, inValue);
                return BinaryUtil.BooleanSize;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteInt(string inPropertyName, int inValue) {
                WriteBufferToStream(BinaryUtil.Int32Size);
                this.offset += BinaryUtil.WriteInt32Unsafe(ref this.buffer, this.offset, inValue);
                return BinaryUtil.Int32Size;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteNullableInt(string inPropertyName, int? inValue) {
                // A presence flag, then the value only when there is one.
                long size = WriteBool(inPropertyName, inValue.HasValue);
                if (inValue.HasValue) {
                    size += WriteInt(inPropertyName, inValue.Value);
                }
                return size;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteInts(string inPropertyName, IList<int> inValue) {
                // Reserves room for the count only; each element below reserves its own room.
                WriteBufferToStream(BinaryUtil.Int32Size);
                // Lists are prefixed with their count, where -1 stands for null and 0 for empty.
                // No elements follow in either case.
                this.offset += BinaryUtil.WriteInt32Unsafe(ref this.buffer, this.offset, inValue == null ? -1 : inValue.Count);
                if (inValue == null || inValue.Count == 0) {
                    return BinaryUtil.Int32Size;
                }
                for (int i = 0; i < inValue.Count; i++) {
                    // Room is checked per element, so a long list may flush several times part way
                    // through. Each of those flushes is a progress and cancellation point.
                    WriteBufferToStream(BinaryUtil.Int32Size);
                    this.offset += BinaryUtil.WriteInt32Unsafe(ref this.buffer, this.offset, inValue[i]);
                }
                // For example, [7, 8, 9] gives 4 + 3 × 4 = 16 bytes, the figure Counter.WriteInts
                // returns.
                return BinaryUtil.Int32Size + (BinaryUtil.Int32Size * inValue.Count);
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteLong(string inPropertyName, long inValue) {
                WriteBufferToStream(BinaryUtil.Int64Size);
                this.offset += BinaryUtil.WriteInt64Unsafe(ref this.buffer, this.offset, inValue);
                return BinaryUtil.Int64Size;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteFloat(string inPropertyName, float inValue) {
                WriteBufferToStream(BinaryUtil.SingleSize);
                this.offset += BinaryUtil.WriteSingleUnsafe(ref this.buffer, this.offset, inValue);
                return BinaryUtil.SingleSize;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteDouble(string inPropertyName, double inValue) {
                WriteBufferToStream(BinaryUtil.DoubleSize);
                this.offset += BinaryUtil.WriteDoubleUnsafe(ref this.buffer, this.offset, inValue);
                return BinaryUtil.DoubleSize;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteDoubles(string inPropertyName, List<double> inValue) {
                WriteBufferToStream(BinaryUtil.Int32Size);
                this.offset += BinaryUtil.WriteInt32Unsafe(ref this.buffer, this.offset, inValue == null ? -1 : inValue.Count);
                if (inValue == null || inValue.Count == 0) {
                    return BinaryUtil.Int32Size;
                }
                for (int i = 0; i < inValue.Count; i++) {
                    WriteBufferToStream(BinaryUtil.DoubleSize);
                    this.offset += BinaryUtil.WriteDoubleUnsafe(ref this.buffer, this.offset, inValue[i]);
                }
                // For example, [1.5, 2.5] gives 4 + 2 × 8 = 20 bytes, matching
                // Counter.WriteDoubles.
                return BinaryUtil.Int32Size + (BinaryUtil.DoubleSize * inValue.Count);
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteDoublesList(string inPropertyName, List<List<double>> inValue) {
                // Unlike in WriteDoubles, the size here is summed while writing, because the inner
                // lists vary in length.
                long size = BinaryUtil.Int32Size; // The count.
                WriteBufferToStream(BinaryUtil.Int32Size);
                this.offset += BinaryUtil.WriteInt32Unsafe(ref this.buffer, this.offset, inValue == null ? -1 : inValue.Count);
                if (inValue == null || inValue.Count == 0) {
                    return size;
                }

                for (int i = 0; i < inValue.Count; i++) {
                    var val = inValue[i];
                    WriteBufferToStream(BinaryUtil.Int32Size);
                    // Each inner list gets its own count, -1 for null. The count is written even
                    // when the list contributes no doubles.
                    this.offset += BinaryUtil.WriteInt32Unsafe(ref this.buffer, this.offset, val == null ? -1 : val.Count);
                    size += BinaryUtil.Int32Size; // The count.
                    if (val == null || val.Count == 0) {
                        continue;
                    }

                    // The doubles of an inner list follow straight after its count, with no
                    // separator between lists.
                    for (int j = 0; j < val.Count; j++) {
                        WriteBufferToStream(BinaryUtil.DoubleSize);
                        this.offset += BinaryUtil.WriteDoubleUnsafe(ref this.buffer, this.offset, val[j]);
                        size += BinaryUtil.DoubleSize;
                    }
                }
                return size;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteString(string inPropertyName, ref string inValue) {
                // A null string is stored as the length -1 and an empty one as 0, with no bytes
                // after the length.
                if (inValue == null || inValue.Length == 0) {
                    WriteBufferToStream(BinaryUtil.Int32Size);
                    this.offset += BinaryUtil.WriteInt32Unsafe(ref this.buffer, this.offset, inValue == null ? -1 : 0);
                    return BinaryUtil.Int32Size;
                }

                // The estimate from GetStringSize reserves room. The actual encoded length is
                // written back into the prefix afterwards, so the prefix always matches the bytes
                // that follow.
                var bufferSize = BinaryUtil.GetStringSize(inValue);

                // Reserves room for the prefix plus the estimate. When the sum reaches BufferSize
                // this flushes, so a long string starts with its prefix at offset 0.
                WriteBufferToStream(BinaryUtil.Int32Size + bufferSize);
                // Remembers where the prefix sits, so the real length can be patched in after
                // encoding.
                var start = this.offset;
                // This value is provisional and is overwritten at start once the real size is
                // known.
                this.offset += BinaryUtil.WriteInt32Unsafe(ref this.buffer, this.offset, bufferSize); // The byte count.
                int size;
                // Strings that fit, together with their 4-byte prefix, are encoded straight into
                // the buffer. Larger ones are encoded into their own array, and the buffer holding
                // the prefix is flushed before those bytes so the order stays prefix then data.
                if (BinaryUtil.Int32Size + bufferSize < BufferSize) {
                    // size is the byte count the encoder actually produced, and that is what gets
                    // patched into the prefix at start.
                    size = BinaryUtil.WriteStringUnsafe(ref this.buffer, this.offset, inValue);
                    this.offset += size;
                    BinaryUtil.WriteInt32Unsafe(ref this.buffer, start, size);
                } else {
                    // Write outside of current buffer because the string is biffer that buffer + BufferSize.
                    byte[] buff = new byte[bufferSize];
                    size = BinaryUtil.WriteStringUnsafe(ref buff, 0, inValue);
                    // The prefix is patched while it is still in the buffer, before the forced
                    // flush sends it.
                    BinaryUtil.WriteInt32Unsafe(ref this.buffer, start, size);
                    ForceWriteBufferToStream();
                    // The string bytes bypass the buffer, so streamPosition and Progress are
                    // updated by hand here.
                    this.stream.Write(buff, 0, size);
                    this.streamPosition += size;
                    Progress();
                }
                // The return is the prefix plus the real encoded bytes, the same figure
                // Counter.WriteString obtains by encoding into its scratch buffer.
                return BinaryUtil.Int32Size + size;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteStrings(string inPropertyName, List<string> inValue) {
                WriteBufferToStream(BinaryUtil.Int32Size);

                // A null list gives count -1 and an empty one 0, and nothing follows in either
                // case.
                this.offset += BinaryUtil.WriteInt32Unsafe(ref this.buffer, this.offset, inValue == null ? -1 : inValue.Count);
                if (inValue == null || inValue.Count == 0) {
                    return BinaryUtil.Int32Size;
                }

                long size = BinaryUtil.Int32Size;
                for (int i = 0; i < inValue.Count; i++) {
                    var val = inValue[i];
                    // Each element carries its own length prefix, -1 for a null element, so a null
                    // element stays distinct from an empty one.
                    size += WriteString(null, ref val);
                }
                return size;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteGuid(string inPropertyName, ref Guid inValue) {
                // A Guid has a fixed width whatever its value; the empty Guid used for null
                // writables costs the same.
                WriteBufferToStream(BinaryUtil.GuidSize);
                this.offset += BinaryUtil.WriteGuidUnsafe(ref this.buffer, this.offset, inValue);
                return BinaryUtil.GuidSize;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteUri(string inPropertyName, Uri inValue) {
                // Reserves room for the flag only; WriteString below reserves its own room.
                WriteBufferToStream(BinaryUtil.BooleanSize);
                // A flag comes before the string: true for absolute or null, false for a relative
                // uri. The original text is stored as it was given, not in normalised form.
                this.offset += BinaryUtil.WriteBooleanUnsafe(ref this.buffer, this.offset, inValue == null ? true : inValue.IsAbsoluteUri);

                string val = inValue == null ? null : inValue.OriginalString;
                // The flag's size is added after the string's size. For example, a null uri is
                // stored as flag true, then length -1, for BooleanSize + 4 bytes.
                return WriteString(inPropertyName, ref val) + BinaryUtil.BooleanSize;
            }

            [Obsolete("Use WriteUri")]
            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteUriBeforeV57(string inPropertyName, Uri inValue) {
                // Stores only AbsoluteUri with no flag, so it expects an absolute uri.
                string val = inValue == null ? null : inValue.AbsoluteUri;
                return WriteString(inPropertyName, ref val);
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteDateTime(string inPropertyName, ref DateTime inValue) {
                // Fixed width whatever the value; the value is passed by ref to the encoder.
                WriteBufferToStream(BinaryUtil.DateTimeSize);
                this.offset += BinaryUtil.WriteDateTimeUnsafe(ref this.buffer, this.offset, ref inValue);
                return BinaryUtil.DateTimeSize;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteEnumAsByte<TEnum>(string inPropertyName, byte inValue) {
                WriteBufferToStream(BinaryUtil.ByteSize);
                // Only the byte the caller passes is written; TEnum plays no part in the encoding.
                this.offset += BinaryUtil.WriteByteUnsafe(ref this.buffer, this.offset, inValue);
                return BinaryUtil.ByteSize;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteEnumAsInt<TEnum>(string inPropertyName, int inValue) {
                WriteBufferToStream(BinaryUtil.Int32Size);
                this.offset += BinaryUtil.WriteInt32Unsafe(ref this.buffer, this.offset, inValue);
                return BinaryUtil.Int32Size;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteByte(string inPropertyName, byte inValue) {
                WriteBufferToStream(BinaryUtil.ByteSize);
                this.offset += BinaryUtil.WriteByteUnsafe(ref this.buffer, this.offset, inValue);
                return BinaryUtil.ByteSize;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteBytes(string inPropertyName, byte[] inValue) {
                WriteBufferToStream(BinaryUtil.Int32Size);
                // Null gives -1 and an empty array 0, both with no bytes after.
                this.offset += BinaryUtil.WriteInt32Unsafe(ref this.buffer, this.offset, inValue == null ? -1 : inValue.Length);
                if (inValue == null || inValue.Length == 0) {
                    return BinaryUtil.Int32Size;
                }
                // The byte array skips the buffer. The flush beforehand puts its count prefix on
                // the stream first.
                ForceWriteBufferToStream();
                // The whole array goes out in one call, so large arrays never pass through the
                // 4096-byte buffer.
                this.stream.Write(inValue, 0, inValue.Length);
                // No Progress call follows here. Progress and cancellation for these bytes happen
                // at the next flush.
                this.streamPosition += inValue.Length;
                // For example, a 10-byte array returns 4 + 10 = 14, matching Counter.WriteBytes.
                return BinaryUtil.Int32Size + BinaryUtil.ByteSize * inValue.Length;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteWritableStruct<TWritable>(string inPropertyName, ref TWritable inValue) {
                Guid typeId;
                // The type id comes from the runtime type. A type the factory does not know aborts
                // the write with InvalidOperationException.
                if (!this.factory.TryGetTypeIdentifierFromType(inValue.GetType(), out typeId)) {
                    throw new InvalidOperationException();
                }

                // The id goes through WriteGuid, so it is buffered and flushed like any other
                // value.
                long size = WriteGuid(null, ref typeId);
                // The struct writes its fields through this Writer directly, not through
                // BinaryWriter.
                size += inValue.Write(this);
                return size;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteWritableNullableStruct<TWritable>(string inPropertyName, TWritable? inValue) {
                // When there is no value an empty Guid is stored, so a reader sees an empty type
                // id and expects no value to follow.
                Guid typeId = Guid.Empty;
                // For a nullable with a value, GetType boxes it and returns the struct type
                // itself. The id looked up is therefore that of the struct, not of Nullable.
                if (inValue.HasValue && !this.factory.TryGetTypeIdentifierFromType(inValue.GetType(), out typeId)) {
                    throw new InvalidOperationException();
                }
                
                // When no value is present, typeId keeps its Guid.Empty initial value, because the
                // lookup above was skipped.
                long size = WriteGuid(null, ref typeId);
                if (!inValue.HasValue) {
                    return size;
                }
                size += inValue.Value.Write(this);
                return size;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteWritableStructList<TWritable>(string inPropertyName, IList<TWritable> inValue) {
                WriteBufferToStream(BinaryUtil.Int32Size);
                // The count comes first, -1 for null and 0 for empty, and for those cases no type
                // id is written at all.
                this.offset += BinaryUtil.WriteInt32Unsafe(ref this.buffer, this.offset, inValue == null ? -1 : inValue.Count);
                
                if (inValue == null || inValue.Count == 0) {
                    return BinaryUtil.Int32Size;
                }

                long size = BinaryUtil.Int32Size;

                Guid typeId;
                // A single type id, taken from the declared element type rather than from each
                // element, is written once after the count. The elements follow with no id of
                // their own, so every element must be read as TWritable.
                if (!this.factory.TryGetTypeIdentifierFromType(typeof(TWritable), out typeId)) {
                    throw new InvalidOperationException();
                }
                // The id follows the count, so the order is count, type id, then the elements.
                size += WriteGuid(null, ref typeId);

                for (int i = 0; i < inValue.Count; i++) {
                    TWritable val = inValue[i];
                    size += val.Write(this);
                }

                return size;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteWritable<TWritable>(string inPropertyName, TWritable inValue) {
                // A null writable is stored as an empty Guid with nothing after it. Otherwise the
                // runtime type id precedes the object's own fields.
                Guid typeId = Guid.Empty;
                // GetType gives the runtime type, so an object of a derived type is written with
                // that type's id even when TWritable names a base type.
                if (inValue != null && !this.factory.TryGetTypeIdentifierFromType(inValue.GetType(), out typeId)) {
                    throw new InvalidOperationException();
                }

                long size = WriteGuid(null, ref typeId);
                if (inValue == null) {
                    return size;
                }
                size += inValue.Write(this);
                return size;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteWritables<TWritable>(string inPropertyName, IList<TWritable> inValue) {
                WriteBufferToStream(BinaryUtil.Int32Size);
                // A null list gives -1 and an empty one 0, with no elements after.
                this.offset += BinaryUtil.WriteInt32Unsafe(ref this.buffer, this.offset, inValue == null ? -1 : inValue.Count);
                if (inValue == null || inValue.Count == 0) {
                    return BinaryUtil.Int32Size;
                }

                long size = BinaryUtil.Int32Size;
                for (int i = 0; i < inValue.Count; i++) {
                    // Each element gets its own type id, so elements of mixed runtime types are
                    // supported here, unlike in WriteWritableStructList.
                    size += WriteWritable(null, inValue[i]);
                }
                return size;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteInEditable<TInEditable>(string inPropertyName, TInEditable inValue) {
                // In-editable values use the writable layout: the type Guid, then the fields.
                return WriteWritable(inPropertyName, inValue);
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteInEditables<TInEditable>(string inPropertyName, IList<TInEditable> inValue) {
                return WriteWritables(inPropertyName, inValue);
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteReference<TReference>(string inPropertyName, TReference inValue) {
                // References are written inline as full objects. Only the ByReference, Address and
                // Id methods store numeric ids.
                return WriteInEditable(inPropertyName, inValue);
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteReferences<TReference>(string inPropertyName, IList<TReference> inValue) {
                // Lists of references use the WriteWritables layout, with a type Guid before each
                // element.
                return WriteInEditables(inPropertyName, inValue);
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteByReference<TReferenceable>(string inPropertyName, TReferenceable inValue) {
                // The id is assigned before the buffer can flush, so id order follows call order
                // alone.
                int refId = this.refStore.GetRefId(inValue);
                // Reserves room for the id. The buffer may flush here, after the id has been
                // chosen.
                WriteBufferToStream(BinaryUtil.Int32Size);
                this.offset += BinaryUtil.WriteInt32Unsafe(ref this.buffer, this.offset, refId);
                return BinaryUtil.Int32Size;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteByReferences<TReferenceable>(string inPropertyName, IList<TReferenceable> inValue) {
                WriteBufferToStream(BinaryUtil.Int32Size);
                this.offset += BinaryUtil.WriteInt32Unsafe(ref this.buffer, this.offset, inValue == null ? -1 : inValue.Count);
                if (inValue == null || inValue.Count == 0) {
                    return BinaryUtil.Int32Size;
                }
                for (var i = 0; i < inValue.Count; i++) {
                    // Ids are taken in list order. For example, [A, B, A] with a fresh store
                    // writes the ids 0, 1, 0.
                    int refId = this.refStore.GetRefId(inValue[i]);
                    WriteBufferToStream(BinaryUtil.Int32Size);
                    this.offset += BinaryUtil.WriteInt32Unsafe(ref this.buffer, this.offset, refId);
                }

                return BinaryUtil.Int32Size + (BinaryUtil.Int32Size * inValue.Count);
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteByReferences<TReferenceable>(string inPropertyName, HashSet<TReferenceable> inValue) {
                WriteBufferToStream(BinaryUtil.Int32Size);
                // The set's Count gives the prefix, which matches the number of ids the foreach
                // below writes.
                this.offset += BinaryUtil.WriteInt32Unsafe(ref this.buffer, this.offset, inValue == null ? -1 : inValue.Count);
                if (inValue == null || inValue.Count == 0) {
                    return BinaryUtil.Int32Size;
                }
                // The ids follow the HashSet's enumeration order, so the order of the stored ids
                // depends on that set's iteration.
                foreach(var val in inValue) {
                    int refId = this.refStore.GetRefId(val);
                    WriteBufferToStream(BinaryUtil.Int32Size);
                    this.offset += BinaryUtil.WriteInt32Unsafe(ref this.buffer, this.offset, refId);
                }

                return BinaryUtil.Int32Size + (BinaryUtil.Int32Size * inValue.Count);
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteByReferencesList<TReferenceable>(string inPropertyName, List<List<TReferenceable>> inValue) {
                // Count part.
                WriteBufferToStream(BinaryUtil.Int32Size);
                this.offset += BinaryUtil.WriteInt32Unsafe(ref this.buffer, this.offset, inValue == null ? -1 : inValue.Count);
                if (inValue == null || inValue.Count == 0) {
                    return BinaryUtil.Int32Size;
                }

                // From here on the size is summed while writing, since the inner lists vary in
                // length.
                long size = BinaryUtil.Int32Size;

                for (var i = 0; i < inValue.Count; i++) {
                    var listRef = inValue[i];
                    // List count part.
                    WriteBufferToStream(BinaryUtil.Int32Size);
                    // Each inner list gets its own count, -1 for null, and only non-empty inner
                    // lists are followed by ids.
                    this.offset += BinaryUtil.WriteInt32Unsafe(ref this.buffer, this.offset, listRef == null ? -1 : listRef.Count);
                    size += BinaryUtil.Int32Size;

                    if (listRef == null || listRef.Count == 0) {
                        continue;
                    }

                    // List elements part.
                    for (var j = 0; j < listRef.Count; j++) {
                        // An object met in an earlier list reuses its id. For example, [[A], [A,
                        // B]] with a fresh store writes 2, 1, 0, 2, 0, 1.
                        int refId = this.refStore.GetRefId(listRef[j]);
                        WriteBufferToStream(BinaryUtil.Int32Size);
                        this.offset += BinaryUtil.WriteInt32Unsafe(ref this.buffer, this.offset, refId);
                        size += BinaryUtil.Int32Size;
                    }
                }

                return size;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteAddress<TReferenceable>(string inPropertyName, TReferenceable inValue) {
                // Written exactly like WriteByReference. Addresses share the same id space and
                // store.
                int refId = this.refStore.GetRefId(inValue);
                WriteBufferToStream(BinaryUtil.Int32Size);
                this.offset += BinaryUtil.WriteInt32Unsafe(ref this.buffer, this.offset, refId);
                return BinaryUtil.Int32Size;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteAddresses<TReferenceable>(string inPropertyName, IList<TReferenceable> inValue) {
                WriteBufferToStream(BinaryUtil.Int32Size);
                this.offset += BinaryUtil.WriteInt32Unsafe(ref this.buffer, this.offset, inValue == null ? -1 : inValue.Count);
                if (inValue == null || inValue.Count == 0) {
                    return BinaryUtil.Int32Size;
                }
                for (var i = 0; i < inValue.Count; i++) {
                    // Uses the same store as the by-reference writes, so an object written first
                    // as an address keeps that id everywhere else in the document.
                    int refId = this.refStore.GetRefId(inValue[i]);
                    WriteBufferToStream(BinaryUtil.Int32Size);
                    this.offset += BinaryUtil.WriteInt32Unsafe(ref this.buffer, this.offset, refId);
                }

                return BinaryUtil.Int32Size + (BinaryUtil.Int32Size * inValue.Count);
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteAddressesList<TReferenceable>(string inPropertyName, List<List<TReferenceable>> inValue) {
                // Count part.
                WriteBufferToStream(BinaryUtil.Int32Size);
                this.offset += BinaryUtil.WriteInt32Unsafe(ref this.buffer, this.offset, inValue == null ? -1 : inValue.Count);
                if (inValue == null || inValue.Count == 0) {
                    return BinaryUtil.Int32Size;
                }

                long size = BinaryUtil.Int32Size;

                for (var i = 0; i < inValue.Count; i++) {
                    var listRef = inValue[i];
                    // List count part.
                    WriteBufferToStream(BinaryUtil.Int32Size);
                    // Each inner list gets its own count, -1 for null.
                    this.offset += BinaryUtil.WriteInt32Unsafe(ref this.buffer, this.offset, listRef == null ? -1 : listRef.Count);
                    size += BinaryUtil.Int32Size;

                    if (listRef == null || listRef.Count == 0) {
                        continue;
                    }

                    // List elements part.
                    for (var j = 0; j < listRef.Count; j++) {
                        int refId = this.refStore.GetRefId(listRef[j]);
                        WriteBufferToStream(BinaryUtil.Int32Size);
                        this.offset += BinaryUtil.WriteInt32Unsafe(ref this.buffer, this.offset, refId);
                        size += BinaryUtil.Int32Size;
                    }
                }

                return size;
            }

            [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
            public override long WriteId<TReferenceable>(string inPropertyName, TReferenceable inValue) {
                // Uses the same id sequence as references, so the first object passed here, by
                // reference or by address, decides the id.
                int refId = this.refStore.GetRefId(inValue);
                WriteBufferToStream(BinaryUtil.Int32Size);
                this.offset += BinaryUtil.WriteInt32Unsafe(ref this.buffer, this.offset, refId);
                return BinaryUtil.Int32Size;
            }
        }

        #endregion

        /// <summary>
        /// Null when no compression was chosen. Otherwise it wraps the caller's stream, the Writer
        /// writes into it, and Write disposes it at the end.
        /// </summary>
        private readonly Stream compressionStream;
        /// <summary>
        /// The real-output pass, created once in the constructor and reused. Write sets its
        /// FileSize from the Counter before each real pass.
        /// </summary>
        private readonly Writer writer;
        /// <summary>
        /// The pass that FileVersion and every Write* override forward to. It is the writer outside
        /// Write, and it stays on the Counter if the measuring pass threw.
        /// </summary>
        private BaseBinaryWriter current;
        /// <summary>
        /// Optional hooks. When present, the writer is a CustomWriter that forwards start, flush
        /// and end to it.
        /// </summary>
        private readonly IBinaryWriterSocket socket;
        
        /// <summary>
        /// No compression and no socket.
        /// </summary>
        public BinaryWriter(Stream inStream)
            : this(inStream, CompressionMethod.None) {
            }

        /// <summary>
        /// Compression but no socket.
        /// </summary>
        public BinaryWriter(Stream inStream, CompressionMethod inCompressionMethod)
            : this(inStream, inCompressionMethod, null) {
        }

        public BinaryWriter(Stream inStream, CompressionMethod inCompressionMethod, IBinaryWriterSocket inSocket) {
            this.socket = inSocket;

            // When compression is chosen, the inner writer writes into the compression stream, so
            // every size and position the writer tracks is measured before compression.
            switch (inCompressionMethod) {
                case CompressionMethod.DeflateStream: {
                    // inStream is rebound to the compressor, so the Writer built below writes into
                    // it rather than into the caller's stream.
                    this.compressionStream = new DeflateStream(inStream, CompressionMode.Compress, true);
                    inStream = this.compressionStream;
                    break;
                }
                case CompressionMethod.GZipStream_Optimal: 
                case CompressionMethod.GZipStream_Fastest: {
                    // Both GZip cases share one branch; only the compression level differs.
                    this.compressionStream = new GZipStream(inStream, (inCompressionMethod == CompressionMethod.GZipStream_Optimal ? CompressionLevel.Optimal : CompressionLevel.Fastest), true);
                    inStream = this.compressionStream;
                    break;
                }
                default: {
                    // Any other method, including None, writes to the caller's stream directly.
                    this.compressionStream = null;
                    break;
                }
            }

            // With a socket, the socket's Start, AfterWriteStream and End hooks run after the base
            // writer's own, and only when the base step returned true.
            if (this.socket != null) {
                this.writer = new CustomWriter(inStream, this.socket);
            } else {
                this.writer = new Writer(inStream);
            }
            // The writer takes its Options from this object at construction. OnOptionsChanged
            // keeps them in step afterwards.
            this.writer.Options = this.Options;
            // Until Write runs, current is the writer, so FileVersion and direct Write* calls go
            // straight to real output.
            this.current = this.writer;
        }

        protected override void OnOptionsChanged() {
            // The base handles its own Options change first; the passes then receive the current
            // Options object.
            base.OnOptionsChanged();
            // The null checks cover calls made before the constructor has assigned writer and
            // current.
            if (this.writer != null) {
                this.writer.Options = this.Options;
            }
            if (this.current != null) {
                this.current.Options = this.Options;
            }
        }

        public override SemVersion FileVersion {
            // Follows current. During the measuring pass it returns the Counter's recorded
            // version, and afterwards the Writer's.
            get { return this.current.FileVersion; }
        }

		/// <summary>
		/// Writes the document in two passes over the same object graph. The first pass uses a
		/// Counter to measure the total byte size without touching the stream. The second pass uses
		/// the real writer, so that the header can hold the measured size and progress can be
		/// reported as a percentage of it. Both passes must produce the same layout, so any change
		/// to a Writer method needs the matching change in Counter.
		/// </summary>
		[Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long Write<TWritable>(TWritable inWritable, System.Threading.CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress) {
            try {
                //Check
                this.current = new Counter { Options = this.Options };
                // Start gets 0 here because the size is not known until counting ends.
                this.current.Start(0);
                // No progress sink is passed here: the measuring pass reports nothing, and only
                // the real pass drives progress. Cancellation is still passed on.
                this.writer.FileSize = this.current.Write(inWritable, inCancellationToken, null);
                // End on the counter runs here on normal completion. If counting throws, the
                // finally block calls it instead.
                this.current.End();

                // From here on, every public Write* call that the writable makes on this object is
                // forwarded to the real writer instead of the counter.
                this.current = this.writer;
                // Start receives the measured size, and a CustomWriter passes it on to its socket.
                this.current.Start(this.writer.FileSize);

                // The real pass writes the same graph again, now into the stream and with the
                // caller's progress sink.
                long size = this.current.Write(inWritable, inCancellationToken, inProgress);
                // A mismatch is only logged and never thrown. Writer.Write logs an exception and
                // throws it on, so a failed write or a cancellation reaches the caller.
                Assert(size == this.writer.FileSize, "BinaryWriter.Write", string.Format("size={0} vs FileSize={1}", size, this.writer.FileSize));
                // StreamPosition counts the bytes handed to the inner stream before compression.
                // With compression on, it matches the logical size and not the bytes that reach
                // the underlying stream.
                Assert(size == this.writer.StreamPosition, "BinaryWriter.Write", string.Format("size={0} vs StreamPosition={1}", size, this.writer.StreamPosition));

                return size;
            } finally {
                // Disposing the compression stream flushes its remaining compressed data and ends
                // the compressed block. It was created with leaveOpen set to true, so the caller's
                // stream stays open. Because this runs in the finally block, one BinaryWriter with
                // compression can complete only one Write.
                if (this.compressionStream != null) {
                    this.compressionStream.Dispose();
                }
                // Runs even when an exception escapes. If the failure happened during the
                // measuring pass, current is still the Counter, so End is called on the counter
                // rather than on the writer.
                this.current.End();
            }
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteFileVersion(string inPropertyName, SemVersion inValue) {
            // This and each Write* override below pass the call to current unchanged and return
            // its size, so what happens depends on which pass is active.
            return this.current.WriteFileVersion(inPropertyName, inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteBool(string inPropertyName, bool inValue) {
            return this.current.WriteBool(inPropertyName, inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteInt(string inPropertyName, int inValue) {
            return this.current.WriteInt(inPropertyName, inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteNullableInt(string inPropertyName, int? inValue) {
            return this.current.WriteNullableInt(inPropertyName, inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteInts(string inPropertyName, IList<int> inValue) {
            return this.current.WriteInts(inPropertyName, inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteLong(string inPropertyName, long inValue) {
            return this.current.WriteLong(inPropertyName, inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteFloat(string inPropertyName, float inValue) {
            return this.current.WriteFloat(inPropertyName, inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteDouble(string inPropertyName, double inValue) {
            return this.current.WriteDouble(inPropertyName, inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteDoubles(string inPropertyName, List<double> inValue) {
            return this.current.WriteDoubles(inPropertyName, inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteDoublesList(string inPropertyName, List<List<double>> inValue) {
            return this.current.WriteDoublesList(inPropertyName, inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteString(string inPropertyName, ref string inValue) {
            // The string is passed through by ref, so the pass reads the caller's own variable.
            return this.current.WriteString(inPropertyName, ref inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteStrings(string inPropertyName, List<string> inValue) {
            return this.current.WriteStrings(inPropertyName, inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteGuid(string inPropertyName, ref Guid inValue) {
            return this.current.WriteGuid(inPropertyName, ref inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteUri(string inPropertyName, Uri inValue) {
            return this.current.WriteUri(inPropertyName, inValue);
        }

        [Obsolete("Use WriteUri")]
        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteUriBeforeV57(string inPropertyName, Uri inValue) {
            return this.current.WriteUriBeforeV57(inPropertyName, inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteDateTime(string inPropertyName, ref DateTime inValue) {
            return this.current.WriteDateTime(inPropertyName, ref inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteEnumAsByte<TEnum>(string inPropertyName, byte inValue) {
            // TEnum is given explicitly because it appears in no parameter and so cannot be
            // inferred.
            return this.current.WriteEnumAsByte<TEnum>(inPropertyName, inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteEnumAsInt<TEnum>(string inPropertyName, int inValue) {
            return this.current.WriteEnumAsInt<TEnum>(inPropertyName, inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteByte(string inPropertyName, byte inValue) {
            return this.current.WriteByte(inPropertyName, inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteBytes(string inPropertyName, byte[] inValue) {
            return this.current.WriteBytes(inPropertyName, inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteWritableStruct<TWritable>(string inPropertyName, ref TWritable inValue) {
            return this.current.WriteWritableStruct(inPropertyName, ref inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteWritableNullableStruct<TWritable>(string inPropertyName, TWritable? inValue) {
            return this.current.WriteWritableNullableStruct(inPropertyName, inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteWritableStructList<TWritable>(string inPropertyName, IList<TWritable> inValue) {
            return this.current.WriteWritableStructList(inPropertyName, inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteWritable<TWritable>(string inPropertyName, TWritable inValue) {
            return this.current.WriteWritable(inPropertyName, inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteWritables<TWritable>(string inPropertyName, IList<TWritable> inValue) {
            return this.current.WriteWritables(inPropertyName, inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteInEditable<TInEditable>(string inPropertyName, TInEditable inValue) {
            return this.current.WriteInEditable(inPropertyName, inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteInEditables<TInEditable>(string inPropertyName, IList<TInEditable> inValue) {
            return this.current.WriteInEditables(inPropertyName, inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteReference<TReference>(string inPropertyName, TReference inValue) {
            return this.current.WriteReference(inPropertyName, inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteReferences<TReference>(string inPropertyName, IList<TReference> inValue) {
            return this.current.WriteReferences(inPropertyName, inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteByReference<TReferenceable>(string inPropertyName, TReferenceable inValue) {
            return this.current.WriteByReference(inPropertyName, inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteByReferences<TReferenceable>(string inPropertyName, IList<TReferenceable> inValue) {
            return this.current.WriteByReferences(inPropertyName, inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteByReferences<TReferenceable>(string inPropertyName, HashSet<TReferenceable> inValue) {
            return this.current.WriteByReferences(inPropertyName, inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteByReferencesList<TReferenceable>(string inPropertyName, List<List<TReferenceable>> inValue) {
            return this.current.WriteByReferencesList(inPropertyName, inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteAddress<TReferenceable>(string inPropertyName, TReferenceable inValue) {
            // Addresses, like the other by-id methods, cost 4 bytes in the Counter and draw a
            // store id in the Writer.
            return this.current.WriteAddress(inPropertyName, inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteAddresses<TReferenceable>(string inPropertyName, IList<TReferenceable> inValue) {
            return this.current.WriteAddresses(inPropertyName, inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteAddressesList<TReferenceable>(string inPropertyName, List<List<TReferenceable>> inValue) {
            return this.current.WriteAddressesList(inPropertyName, inValue);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public override long WriteId<TReferenceable>(string inPropertyName, TReferenceable inValue) {
            return this.current.WriteId(inPropertyName, inValue);
        }

        /// <summary>
        /// Only logs an error under this class's log area; execution always continues.
        /// </summary>
        private static void Assert(bool inOk, string inTitle, string inMessage) {
            // For example, a size of 5000 against a FileSize of 4992 logs one error showing both
            // numbers, and the caller then continues normally.
            if (!inOk) {
                ApplicationContext.Current.LogService.Log(LogArea, inTitle, inMessage, LogType.Error);
            }
        }
    }
}
