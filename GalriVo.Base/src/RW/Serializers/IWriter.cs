using GalriVo.Base.Editables;
using GalriVo.Base.Types;
using GalriVo.Core.Types;
using System;
using System.Collections.Generic;
using System.Threading;

namespace GalriVo.Base.RW.Serializers
{
    /// <summary>
    /// Defines a binary writer.
    /// </summary>
    public interface IWriter
    {
        #region Public Properties
        /// <summary>
        /// Gets or sets the options for this instance.
        /// </summary>
        /// <value>The options.</value>
        WriterOptions Options { get; set; }

        /// <summary>
        /// Gets the version of the document to write.
        /// </summary>
        /// <value>The file version.</value>
        SemVersion FileVersion { get; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Writes a <see cref="IWritable"/> object.
        /// </summary>
        /// <typeparam name="TWritable">Type of the writable object.</typeparam>
        /// <param name="inWritable">The writable object.</param>
        /// <param name="inCancellationToken">The input cancellation token.</param>
        /// <param name="inProgress">The input progress.</param>
        long Write<TWritable>(TWritable inWritable, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress) where TWritable : class, IWritable;

        /// <summary>
        /// Writes a file version.
        /// </summary>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <param name="inValue">The file version.</param>
        long WriteFileVersion(string inPropertyName, SemVersion inValue);

        /// <summary>
        /// Writes a bool.
        /// </summary>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <param name="inValue">The value to write.</param>
        long WriteBool(string inPropertyName, bool inValue);

        /// <summary>
        /// Writes an integer.
        /// </summary>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <param name="inValue">The value to write.</param>
        long WriteInt(string inPropertyName, int inValue);

        /// <summary>
        /// Writes a nullable integer.
        /// </summary>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <param name="inValue">The value to write.</param>
        long WriteNullableInt(string inPropertyName, int? inValue);

        /// <summary>
        /// Writes a list of integers.
        /// </summary>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <param name="inValue">The value to write.</param>
        long WriteInts(string inPropertyName, IList<int> inValue);

        /// <summary>
        /// Writes a long signed integer.
        /// </summary>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <param name="inValue">The value to write.</param>
        long WriteLong(string inPropertyName, long inValue);

        /// <summary>
        /// Writes a float.
        /// </summary>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <param name="inValue">The value to write.</param>
        long WriteFloat(string inPropertyName, float inValue);

        /// <summary>
        /// Writes a double.
        /// </summary>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <param name="inValue">The value to write.</param>
        long WriteDouble(string inPropertyName, double inValue);

        /// <summary>
        /// Writes a list of doubles.
        /// </summary>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <param name="inValue">The value to write.</param>
        long WriteDoubles(string inPropertyName, List<double> inValue);

        /// <summary>
        /// Writes a list of a list of doubles.
        /// </summary>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <param name="inValue">The value to write.</param>
        long WriteDoublesList(string inPropertyName, List<List<double>> inValue);

        /// <summary>
        /// Writes a string.
        /// </summary>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <param name="inValue">The value to write.</param>
        long WriteString(string inPropertyName, ref string inValue);

        /// <summary>
        /// Writes a <see cref="List{String}"/>.
        /// </summary>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <param name="inValue">The value to write.</param>
        long WriteStrings(string inPropertyName, List<string> inValue);

        /// <summary>
        /// Writes a <see cref="Guid"/>.
        /// </summary>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <param name="inValue">The value to write.</param>
        long WriteGuid(string inPropertyName, ref Guid inValue);

        /// <summary>
        /// Writes an uri.
        /// </summary>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <param name="inValue">The value to write.</param>
        long WriteUri(string inPropertyName, Uri inValue);

        /// <summary>
        /// Writes an uri for older documents version.
        /// </summary>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <param name="inValue">The value to write.</param>
        [Obsolete("Use WriteUri")]
        long WriteUriBeforeV57(string inPropertyName, Uri inValue);

        /// <summary>
        /// Writes a <see cref="DateTime"/>.
        /// </summary>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <param name="inValue">The value to write.</param>
        long WriteDateTime(string inPropertyName, ref DateTime inValue);

        /// <summary>
        /// Writes an enum byte.
        /// </summary>
        /// <typeparam name="TEnum">Type of the enum.</typeparam>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <param name="inValue">The value to write.</param>
        long WriteEnumAsByte<TEnum>(string inPropertyName, byte inValue) where TEnum : struct;

        /// <summary>
        /// Writes an enum int.
        /// </summary>
        /// <typeparam name="TEnum">Type of the enum.</typeparam>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <param name="inValue">The value to write.</param>
        long WriteEnumAsInt<TEnum>(string inPropertyName, int inValue) where TEnum : struct;

        /// <summary>
        /// Writes a byte.
        /// </summary>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <param name="inValue">The value to write.</param>
        long WriteByte(string inPropertyName, byte inValue);

        /// <summary>
        /// Writes an array of bytes.
        /// </summary>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <param name="inValue">The value to write.</param>
        long WriteBytes(string inPropertyName, byte[] inValue);

        /// <summary>
        /// Writes the specified struct.
        /// </summary>
        /// <typeparam name="TWritable">Type of the writable object.</typeparam>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <param name="inValue">The value to write.</param>
        long WriteWritableStruct<TWritable>(string inPropertyName, ref TWritable inValue) where TWritable : struct, IWritable;

        /// <summary>
        /// Writes the specified struct.
        /// </summary>
        /// <typeparam name="TWritable">Type of the writable object.</typeparam>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <param name="inValue">The value to write.</param>
        long WriteWritableNullableStruct<TWritable>(string inPropertyName, TWritable? inValue) where TWritable : struct, IWritable;

        /// <summary>
        /// Writes the specified struct list.
        /// </summary>
        /// <typeparam name="TWritable">Type of the writable object.</typeparam>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <param name="inValue">The value to write.</param>
        long WriteWritableStructList<TWritable>(string inPropertyName, IList<TWritable> inValue) where TWritable : struct, IWritable;

        /// <summary>
        /// Writes the specified writable.
        /// </summary>
        /// <typeparam name="TWritable">Type of the writable object.</typeparam>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <param name="inValue">The value to write.</param>
        long WriteWritable<TWritable>(string inPropertyName, TWritable inValue) where TWritable : class, IWritable;

        /// <summary>
        /// Writes the specified writable list.
        /// </summary>
        /// <typeparam name="TWritable">Type of the writable object.</typeparam>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <param name="inValue">The value to write.</param>
        long WriteWritables<TWritable>(string inPropertyName, IList<TWritable> inValue) where TWritable : class, IWritable;

        /// <summary>
        /// Writes the specified transform.
        /// </summary>
        /// <typeparam name="TInEditable">Type of the intransform editable object.</typeparam>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <param name="inValue">The <see cref="IInEditable" /> to write.</param>
        long WriteInEditable<TInEditable>(string inPropertyName, TInEditable inValue) where TInEditable : class, IInEditable;

        /// <summary>
        /// Writes a list in editables.
        /// </summary>
        /// <typeparam name="TInEditable">Type of the in editable object.</typeparam>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <param name="inValue">The list of transforms.</param>
        long WriteInEditables<TInEditable>(string inPropertyName, IList<TInEditable> inValue) where TInEditable : class, IInEditable;

        /// <summary>
        /// Writes the specified transform.
        /// </summary>
        /// <typeparam name="TReference">Type of the in reference object.</typeparam>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <param name="inValue">The <see cref="IReference" /> to write.</param>
        long WriteReference<TReference>(string inPropertyName, TReference inValue) where TReference : class, IReference;

        /// <summary>
        /// Writes a list of references.
        /// </summary>
        /// <typeparam name="TReference">Type of the in reference object.</typeparam>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <param name="inValue">The list of references to write.</param>
        long WriteReferences<TReference>(string inPropertyName, IList<TReference> inValue) where TReference : class, IReference;

        /// <summary>
        /// Each method returns a long; the matching read is ReadByReference with the same property
        /// name.
        /// </summary>
        long WriteByReference<TReferenceable>(string inPropertyName, TReferenceable inValue) where TReferenceable : class, IReferenceable, IWritable;

        /// <summary>
        /// List form; it pairs with the ReadByReferences overload that takes a List setter.
        /// </summary>
        long WriteByReferences<TReferenceable>(string inPropertyName, IList<TReferenceable> inValue) where TReferenceable : class, IReferenceable, IWritable;

        /// <summary>
        /// HashSet form; the reader needs an equality comparer to rebuild the set.
        /// </summary>
        long WriteByReferences<TReferenceable>(string inPropertyName, HashSet<TReferenceable> inValue) where TReferenceable : class, IReferenceable, IWritable;

        /// <summary>
        /// Nested list form; it pairs with ReadByReferencesList.
        /// </summary>
        long WriteByReferencesList<TReferenceable>(string inPropertyName, List<List<TReferenceable>> inValue) where TReferenceable : class, IReferenceable, IWritable;

        /// <summary>
        /// It pairs with ReadAddress under the same property name.
        /// </summary>
        long WriteAddress<TReferenceable>(string inPropertyName, TReferenceable inValue) where TReferenceable : class, IReferenceable, IWritable;

        /// <summary>
        /// List form; it pairs with ReadAddresses.
        /// </summary>
        long WriteAddresses<TReferenceable>(string inPropertyName, IList<TReferenceable> inValue) where TReferenceable : class, IReferenceable, IWritable;

        /// <summary>
        /// Nested list form; it pairs with ReadAddressesList.
        /// </summary>
        long WriteAddressesList<TReferenceable>(string inPropertyName, List<List<TReferenceable>> inValue) where TReferenceable : class, IReferenceable, IWritable;

        /// <summary>
        /// It pairs with ReadId, which returns the identifier as an int.
        /// </summary>
        long WriteId<TReferenceable>(string inPropertyName, TReferenceable inValue) where TReferenceable : class, IReferenceable, IWritable;
        #endregion
    }
}
