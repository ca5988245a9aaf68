using GalriVo.Base.Editables;
using GalriVo.Base.Types;
using GalriVo.Core.Types;
using System;
using System.Collections.Generic;
using System.Threading;

namespace GalriVo.Base.RW.Serializers
{
    /// <summary>
    /// Defines a reader.
    /// </summary>
    public interface IReader
    {
        #region Public Properties

        /// <summary>
        /// Gets the version of the document being read.
        /// </summary>
        /// <value>The file version.</value>
        SemVersion FileVersion { get; }

        /// <summary>
        /// Gets a boolean indicating if the <see cref="IReader"/> is in only header mode.
        /// </summary>
        /// <value><c>true</c> if [only header]; otherwise, <c>false</c>.</value>
        bool OnlyHeader { get; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Reads a <see cref="IReadable"/> object.
        /// </summary>
        /// <typeparam name="TReadable">Type of the readable object.</typeparam>
        /// <param name="inCancellationToken">The input cancellation token.</param>
        /// <param name="inProgress">The input progress.</param>
        /// <returns>TReadable.</returns>
        TReadable Read<TReadable>(CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress) where TReadable : class, IReadable;

        /// <summary>
        /// Reads the version written by IWriter.WriteFileVersion under the same property name.
        /// </summary>
        SemVersion ReadFileVersion(string inPropertyName);

        /// <summary>
        /// Reads the specified bool.
        /// </summary>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <returns>System.Boolean.</returns>
        bool ReadBool(string inPropertyName);

        /// <summary>
        /// Reads the specified property name to integer.
        /// </summary>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <returns>System.Int32.</returns>
        int ReadInt(string inPropertyName);

        /// <summary>
        /// Reads the specified property name to integer.
        /// </summary>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <returns>System.Int32.</returns>
        int? ReadNullableInt(string inPropertyName);

        /// <summary>
        /// Reads a list of integers.
        /// </summary>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <returns>List of System.Int32.</returns>
        List<int> ReadIntList(string inPropertyName);

        /// <summary>
        /// Reads an integer array.
        /// </summary>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <returns>Array of System.Int32.</returns>
        int[] ReadIntArray(string inPropertyName);

        /// <summary>
        /// Reads the specified property name to long signed integer.
        /// </summary>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <returns>System.Int64.</returns>
        long ReadLong(string inPropertyName);

        /// <summary>
        /// Reads the specified property name to single.
        /// </summary>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <returns>System.Single.</returns>
        float ReadFloat(string inPropertyName);

        /// <summary>
        /// Reads the specified property name to double.
        /// </summary>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <returns>System.Double.</returns>
        double ReadDouble(string inPropertyName);

        /// <summary>
        /// Reads a list of doubles.
        /// </summary>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <returns>List of System.Double.</returns>
        List<double> ReadDoubles(string inPropertyName);

        /// <summary>
        /// Reads a list of a list of doubles.
        /// </summary>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <returns>List of List of System.Double.</returns>
        List<List<double>> ReadDoublesList(string inPropertyName);

        /// <summary>
        /// Reads the specified property name to string.
        /// </summary>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <returns>System.String.</returns>
        string ReadString(string inPropertyName);

        /// <summary>
        /// Reads a list of strings.
        /// </summary>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <returns>List of System.String.</returns>
        List<string> ReadStrings(string inPropertyName);

        /// <summary>
        /// Reads the specified property name to <see cref="Guid" />.
        /// </summary>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <returns>System.Guid.</returns>
        Guid ReadGuid(string inPropertyName);

        /// <summary>
        /// Reads an uri.
        /// </summary>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <returns>Uri.</returns>
        Uri ReadUri(string inPropertyName);

        /// <summary>
        /// Reads an uri from older documents version.
        /// </summary>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <returns>Uri.</returns>
        [Obsolete("Use ReadUri")]
        Uri ReadUriBeforeV57(string inPropertyName);

        /// <summary>
        /// Reads the specified property name to <see cref="DateTime" />.
        /// </summary>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <returns>System.DateTime.</returns>
        DateTime ReadDateTime(string inPropertyName);

        /// <summary>
        /// Reads an enum byte.
        /// </summary>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <returns>System.Byte.</returns>
        byte ReadEnumAsByte(string inPropertyName);

        /// <summary>
        /// Reads an enum int.
        /// </summary>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <returns>System.Int32.</returns>
        int ReadEnumAsInt(string inPropertyName);

        /// <summary>
        /// Reads a byte.
        /// </summary>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <returns>Read byte.</returns>
        byte ReadByte(string inPropertyName);

        /// <summary>
        /// Reads an array of bytes.
        /// </summary>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <returns>Read bytes.</returns>
        byte[] ReadBytes(string inPropertyName);

        /// <summary>
        /// Reads the specified struct.
        /// </summary>
        /// <typeparam name="TReadable">Type of the readable object.</typeparam>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <returns>The object read .</returns>
        TReadable ReadReadableStruct<TReadable>(string inPropertyName) where TReadable : struct, IReadable;

        /// <summary>
        /// Reads the specified struct.
        /// </summary>
        /// <typeparam name="TReadable">Type of the readable object.</typeparam>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <returns>The object read.</returns>
        TReadable? ReadReadableNullableStruct<TReadable>(string inPropertyName) where TReadable : struct, IReadable;

        /// <summary>
        /// Reads the specified struct list.
        /// </summary>
        /// <typeparam name="TReadable">Type of the readable object.</typeparam>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <returns>The <see cref="List{T}"/> read.</returns>
        List<TReadable> ReadReadableStructList<TReadable>(string inPropertyName) where TReadable : struct, IReadable;

        /// <summary>
        /// Reads the specified writable.
        /// </summary>
        /// <typeparam name="TReadable">Type of the readable object.</typeparam>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <returns>The object read.</returns>
        TReadable ReadReadable<TReadable>(string inPropertyName) where TReadable : class, IReadable;

        /// <summary>
        /// Reads the specified object list.
        /// </summary>
        /// <typeparam name="TReadable">Type of the readable object.</typeparam>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <returns>The <see cref="List{T}"/> read.</returns>
        List<TReadable> ReadReadableList<TReadable>(string inPropertyName) where TReadable : class, IReadable;

        /// <summary>
        /// Reads the specified readable array.
        /// </summary>
        /// <typeparam name="TReadable">Type of the readable object.</typeparam>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <returns>The array read.</returns>
        TReadable[] ReadReadableArray<TReadable>(string inPropertyName) where TReadable : IReadable;

        /// <summary>
        /// Reads the specified owner.
        /// </summary>
        /// <typeparam name="TInEditable">Type of the in editable object.</typeparam>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <param name="inEditable">The owner of the in editable to read.</param>
        /// <returns>TInEditable.</returns>
        TInEditable ReadInEditable<TInEditable>(string inPropertyName, IEditable inEditable) where TInEditable : class, IInEditable;

        /// <summary>
        /// Reads a list in editables, with setting each transform's owner to the specified inEditable.
        /// </summary>
        /// <typeparam name="TInEditable">Type of the in editable object.</typeparam>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <param name="inEditable">The owner of the in editables to read.</param>
        /// <returns>A list of in editables.</returns>
        List<TInEditable> ReadInEditables<TInEditable>(string inPropertyName, IEditable inEditable) where TInEditable : class, IInEditable;

        /// <summary>
        /// Reads the specified owner.
        /// </summary>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <param name="inEditable">The owner of the reference to read.</param>
        /// <returns>TReference.</returns>
        TReference ReadReference<TReference>(string inPropertyName, IEditable inEditable, PropertyModifications inReferenceModifications) where TReference : class, IReference;

        /// <summary>
        /// Reads a list of references, with setting each reference's owner to the specified inEditable.
        /// </summary>
        /// <typeparam name="TReference">Type of the internal reference object.</typeparam>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <param name="inEditable">The owner of the references to read.</param>
        /// <returns>A list of references.</returns>
        List<TReference> ReadReferences<TReference>(string inPropertyName, IEditable inEditable, PropertyModifications inReferenceModifications) where TReference : class, IReference;

        /// <summary>
        /// Reads an object written by WriteByReference and passes it to inSetMethod, instead of
        /// returning it, so the value can be set once the referenced object is known. Changes are
        /// reported through inNotifications.
        /// </summary>
        void ReadByReference<TReferenceable>(string inPropertyName, IEditable inOwner, Action<TReferenceable> inSetMethod, PropertyModifications inNotifications) where TReferenceable : class, IReferenceable, IReadable;

        /// <summary>
        /// Reads a list written by WriteByReferences. inSetListMethod receives the list and
        /// inSetListItemMethod receives each item with its index, so items can be filled in one at
        /// a time.
        /// </summary>
        void ReadByReferences<TReferenceable>(string inPropertyName, IEditable inOwner, Action<List<TReferenceable>> inSetListMethod, Action<int, TReferenceable> inSetListItemMethod, PropertyModifications inNotifications) where TReferenceable : class, IReferenceable, IReadable;

        /// <summary>
        /// HashSet overload of the list read. inComparer decides equality inside the set, so it
        /// must match the comparer of the set that was written.
        /// </summary>
        void ReadByReferences<TReferenceable>(string inPropertyName, IEditable inOwner, Action<HashSet<TReferenceable>> inSetListMethod, Action<int, TReferenceable> inSetListItemMethod, PropertyModifications inNotifications, IEqualityComparer<TReferenceable> inComparer) where TReferenceable : class, IReferenceable, IReadable;

        /// <summary>
        /// Reads a nested list written by WriteByReferencesList. The item setter gets the outer
        /// index, then the inner index, then the item.
        /// </summary>
        void ReadByReferencesList<TReferenceable>(string inPropertyName, IEditable inOwner, Action<List<List<TReferenceable>>> inSetListMethod, Action<int, int, TReferenceable> inSetListItemMethod, PropertyModifications inNotifications) where TReferenceable : class, IReferenceable, IReadable;

        /// <summary>
        /// Counterpart of WriteAddress; the resolved object arrives through inSetMethod. Unlike the
        /// by-reference reads, it takes no notification argument.
        /// </summary>
        void ReadAddress<TReferenceable>(string inPropertyName, IEditable inOwner, Action<TReferenceable> inSetMethod) where TReferenceable : class, IReferenceable, IReadable;

        /// <summary>
        /// Counterpart of WriteAddresses, with separate setters for the whole list and for each
        /// indexed item.
        /// </summary>
        void ReadAddresses<TReferenceable>(string inPropertyName, IEditable inOwner, Action<List<TReferenceable>> inSetListMethod, Action<int, TReferenceable> inSetListItemMethod) where TReferenceable : class, IReferenceable, IReadable;

        /// <summary>
        /// Counterpart of WriteAddressesList; the item setter gets the outer index, then the inner
        /// index.
        /// </summary>
        void ReadAddressesList<TReferenceable>(string inPropertyName, IEditable inOwner, Action<List<List<TReferenceable>>> inSetListMethod, Action<int, int, TReferenceable> inSetListItemMethod) where TReferenceable : class, IReferenceable, IReadable;

        /// <summary>
        /// Counterpart of WriteId; it returns the int identifier read for inReferenceable.
        /// </summary>
        int ReadId<TReferenceable>(string inPropertyName, TReferenceable inReferenceable) where TReferenceable : class, IReferenceable;
        #endregion
    }
}
