/*
 * Turns a parsed JSON tree back into typed values, readable objects, objects owned by an editable,
 * and references by id. Each public Read method takes one named property from the JSON object on
 * top of the objects stack through TryTake, converts it, and returns a default (0, false, null)
 * when the property is missing or null. Nested objects are built by CreateReadable or
 * CreateInEditable. These find the concrete type from a "__type" tag through the known object
 * factory, then push the JSON object so that the new object's own Read calls read from it.
 * Reference and address properties hold integer ids: ReadId registers an object with store, and
 * the ReadBy and ReadAddress methods pass ids and setter callbacks to store.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using GalriVo.Base.Comparers;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Types;

namespace GalriVo.Base.RW.Serializers
{
	/// <summary>
	/// The reading half of <see cref="JsonReader"/>: it reads back what <see cref="JsonWriter"/>
	/// writes. Each object's properties are taken by name in the order they were written; a
	/// property the writer skipped (a default value) reads as that default.
	/// </summary>
	public sealed partial class JsonReader
	{
		#region Fields

		/// <summary>
		/// The objects being read, the innermost on top.
		/// </summary>
		private readonly Stack<JsonParser.JsonObject> objects = new Stack<JsonParser.JsonObject>();

		/// <summary>
		/// Null until first used; Factory fills it.
		/// </summary>
		private IKnownObjectFactory factory;

		/// <summary>
		/// Looked up from ApplicationContext.Current on first use and then cached, so this reader
		/// keeps the same factory for its whole life.
		/// </summary>
		private IKnownObjectFactory Factory => factory ??= ApplicationContext.Current.KnownObjectFactory;

		#endregion

		#region Helpers

		/// <summary>
		/// Takes the value of a property of the current object; the root value when no object is
		/// being read yet.
		/// </summary>
		private bool TryTake(string inPropertyName, out object outValue)
		{
			// An empty stack means the top-level read. Any property name then returns the whole
			// parsed root, so the first Read call receives the root value.
			if (objects.Count == 0)
			{
				outValue = parser.Root;
				return true;
			}
			// Reads from the innermost object only, so a property name is never looked up in an
			// enclosing object.
			return objects.Peek().TryTake(inPropertyName, out outValue);
		}

		private static string NumberText(object inValue)
		{
			// Parser numbers keep their source text, so parsing that text keeps full precision.
			// For example, 9007199254740993 cannot be held exactly by a double but reads exactly
			// as a long. Any other value goes through Convert.ToString with the invariant culture.
			return inValue is JsonParser.JsonNumber number ? number.Text : Convert.ToString(inValue, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// NumberStyles.Integer rejects a fraction or exponent such as "1.0" or "1e3" with a
		/// FormatException. Values outside the int range throw an OverflowException.
		/// </summary>
		private static int ToInt(object inValue) => int.Parse(NumberText(inValue), NumberStyles.Integer, CultureInfo.InvariantCulture);

		/// <summary>
		/// NumberStyles.Float accepts a decimal point and an exponent, so "1e3" reads as 1000.
		/// </summary>
		private static double ToDouble(object inValue) => double.Parse(NumberText(inValue), NumberStyles.Float, CultureInfo.InvariantCulture);

		private static List<object> ToList(object inValue)
		{
			// The parser gives arrays as List<object>; any other value gives null here.
			return inValue as List<object>;
		}

		/// <summary>
		/// Gets the type an object was written as: its "__type" tag ("Name:#Namespace") when there
		/// is one, else the declared type.
		/// </summary>
		private Type GetObjectType(JsonParser.JsonObject inObject, Type inDeclaredType)
		{
			// With no tag, or a tag that is not a string, the type expected by the caller is used.
			if (!inObject.TryTake("__type", out object tag) || !(tag is string text))
			{
				return inDeclaredType;
			}
			// For example, "Point:#My.Types" gives the name "Point" and the namespace "My.Types".
			// A bare "Point" gives a null namespace, which matches a type of that name in any
			// namespace.
			int separator = text.IndexOf(":#", StringComparison.Ordinal);
			string name = separator < 0 ? text : text.Substring(0, separator);
			string nameSpace = separator < 0 ? null : text.Substring(separator + 2);
			// A linear scan over every factory type in which the first match wins. With no
			// namespace in the tag, the first same-named type in factory order is chosen.
			foreach (Type type in Factory.GetAll())
			{
				if (type.Name == name && (nameSpace == null || type.Namespace == nameSpace))
				{
					return type;
				}
			}
			// A tag that names no factory type stops the read, rather than falling back to the
			// declared type.
			throw new KnownObjectException("Unknown type " + text);
		}

		/// <summary>
		/// Creates an object from its JSON object and lets it read its properties (the factory's
		/// reader delegate, as the binary reader does).
		/// </summary>
		private object CreateReadable(JsonParser.JsonObject inObject, Type inDeclaredType)
		{
			// The type is worked out before the push because the tag belongs to this object, not
			// to its parent.
			Type type = GetObjectType(inObject, inDeclaredType);
			// While this object is on top, every Read call made by the new object's code takes its
			// properties from inObject.
			objects.Push(inObject);
			try
			{
				// Types with a factory identifier are created by the factory, which receives this
				// reader so the instance can read itself.
				if (Factory.TryGetTypeIdentifierFromType(type, out Guid typeIdentifier))
				{
					return Factory.CreateInstanceFromTypeIdentifier(typeIdentifier, this);
				}
				// Other types are created through CreateInstance and then read through
				// IReadable.Read.
				var readable = (IReadable)type.CreateInstance();
				readable.Read(this);
				return readable;
			}
			finally
			{
				// Pops even when reading throws, so the stack keeps matching the nesting of the
				// JSON.
				objects.Pop();
			}
		}

		/// <summary>
		/// Creates an object owned by an editable from its JSON object: created empty, attached to
		/// its owner, then read.
		/// </summary>
		private TInEditable CreateInEditable<TInEditable>(JsonParser.JsonObject inObject, IEditable inEditable, Action<TInEditable> inBeforeRead)
			where TInEditable : class, IInEditable
		{
			Type type = GetObjectType(inObject, typeof(TInEditable));
			// Unlike CreateReadable, the factory creates the instance without this reader; reading
			// happens only after the instance is attached.
			TInEditable result = Factory.TryGetTypeIdentifierFromType(type, out Guid typeIdentifier)
				? (TInEditable)Factory.CreateInstanceFromTypeIdentifier(typeIdentifier)
				: (TInEditable)type.CreateInstance();
			// Attached to its owner before any property is read, so Read can already use the
			// owner.
			result.SetEditable(inEditable, false);
			// Runs before Read. ReadReference uses it to set PropertyName and
			// ReferenceModifications before the reference reads itself.
			inBeforeRead?.Invoke(result);
			// Pushed only around Read, because creating and attaching the instance read nothing
			// from the JSON.
			objects.Push(inObject);
			try
			{
				result.Read(this);
			}
			finally
			{
				objects.Pop();
			}
			return result;
		}

		private int[] ReadIds(object inValue)
		{
			var list = ToList(inValue);
			var ids = new int[list.Count];
			for (int i = 0; i < list.Count; i++)
			{
				// A null entry becomes -1, the id that the by-reference readers treat as no
				// object. For example, [3,null,7] gives {3,-1,7}.
				ids[i] = list[i] == null ? -1 : ToInt(list[i]);
			}
			return ids;
		}

		/// <summary>
		/// Reads lists of ids and makes, for each list, a list of as many empty places (null for a
		/// null list).
		/// </summary>
		private List<List<TReferenceable>> ReadIdLists<TReferenceable>(object inValue, out int[][] outIds)
			where TReferenceable : class
		{
			var lists = ToList(inValue);
			var result = new List<List<TReferenceable>>(lists.Count);
			outIds = new int[lists.Count][];
			for (int i = 0; i < lists.Count; i++)
			{
				// For example, [[1,2],null,[]] gives the ids {1,2}, null and an empty array. It
				// also gives lists of two empty places, null, and no places; store later fills
				// these by index.
				outIds[i] = lists[i] == null ? null : ReadIds(lists[i]);
				result.Add(outIds[i] == null ? null : outIds[i].Length.NewList<TReferenceable>());
			}
			return result;
		}

		#endregion

		#region Values

		public SemVersion ReadFileVersion(string inPropertyName)
		{
			string value = ReadString(inPropertyName);
			// Also sets FileVersion as a side effect. A missing, null or empty string gives null.
			FileVersion = string.IsNullOrEmpty(value) ? null : SemVersion.Parse(value, false);
			return FileVersion;
		}

		public bool ReadBool(string inPropertyName)
		{
			// Only a JSON true reads as true. A missing property, null, a number or the string
			// "true" all read false.
			return TryTake(inPropertyName, out object value) && value is bool b && b;
		}

		public int ReadInt(string inPropertyName)
		{
			// Missing and null both read 0; use ReadNullableInt to tell them apart from a written
			// 0.
			return TryTake(inPropertyName, out object value) && value != null ? ToInt(value) : 0;
		}

		public int? ReadNullableInt(string inPropertyName)
		{
			return TryTake(inPropertyName, out object value) && value != null ? ToInt(value) : null;
		}

		public List<int> ReadIntList(string inPropertyName)
		{
			// A missing or null array reads as null, while an empty array reads as an empty list.
			if (!TryTake(inPropertyName, out object value) || value == null)
			{
				return null;
			}
			var list = ToList(value);
			var result = new List<int>(list.Count);
			foreach (object item in list)
			{
				// Each item goes through ToInt. A null item becomes an empty string there, which
				// int.Parse rejects.
				result.Add(ToInt(item));
			}
			return result;
		}

		public int[] ReadIntArray(string inPropertyName)
		{
			return ReadIntList(inPropertyName)?.ToArray();
		}

		public long ReadLong(string inPropertyName)
		{
			// Parsing the number text rather than a double keeps all 64 bits.
			return TryTake(inPropertyName, out object value) && value != null ? long.Parse(NumberText(value), NumberStyles.Integer, CultureInfo.InvariantCulture) : 0L;
		}

		public float ReadFloat(string inPropertyName)
		{
			// Parsed directly as a float from the number text, not rounded through a double first.
			return TryTake(inPropertyName, out object value) && value != null ? float.Parse(NumberText(value), NumberStyles.Float, CultureInfo.InvariantCulture) : 0f;
		}

		public double ReadDouble(string inPropertyName)
		{
			return TryTake(inPropertyName, out object value) && value != null ? ToDouble(value) : 0.0;
		}

		public List<double> ReadDoubles(string inPropertyName)
		{
			if (!TryTake(inPropertyName, out object value) || value == null)
			{
				return null;
			}
			var list = ToList(value);
			var result = new List<double>(list.Count);
			foreach (object item in list)
			{
				result.Add(ToDouble(item));
			}
			return result;
		}

		/// <summary>
		/// Reads nested arrays; a flat array is read as one list.
		/// </summary>
		public List<List<double>> ReadDoublesList(string inPropertyName)
		{
			if (!TryTake(inPropertyName, out object value) || value == null)
			{
				return null;
			}
			var list = ToList(value);
			// For example, [[1,2],3,[4],5] gives [[1,2],[4],[3,5]]: the inner arrays in order,
			// then all flat numbers gathered into one list at the end.
			var result = new List<List<double>>();
			var flat = new List<double>();
			foreach (object item in list)
			{
				if (item is List<object> inner)
				{
					var innerResult = new List<double>(inner.Count);
					foreach (object v in inner)
					{
						innerResult.Add(ToDouble(v));
					}
					result.Add(innerResult);
				}
				else
				{
					flat.Add(ToDouble(item));
				}
			}
			// No flat list is added when there were no flat numbers, so an empty array reads as an
			// empty outer list.
			if (flat.Count > 0)
			{
				result.Add(flat);
			}
			return result;
		}

		public string ReadString(string inPropertyName)
		{
			// A value that is not a string, such as a number or bool, reads as null rather than
			// being converted.
			return TryTake(inPropertyName, out object value) ? value as string : null;
		}

		public List<string> ReadStrings(string inPropertyName)
		{
			if (!TryTake(inPropertyName, out object value) || value == null)
			{
				return null;
			}
			var list = ToList(value);
			var result = new List<string>(list.Count);
			foreach (object item in list)
			{
				// Non-string items become null entries, so the result has as many entries as the
				// array.
				result.Add(item as string);
			}
			return result;
		}

		public Guid ReadGuid(string inPropertyName)
		{
			// A missing or non-string value gives Guid.Empty; a malformed string makes Guid.Parse
			// throw.
			return TryTake(inPropertyName, out object value) && value is string text ? Guid.Parse(text) : Guid.Empty;
		}

		/// <summary>
		/// The writer writes two properties of the same name: the absolute flag (left out when
		/// false), then the text (left out when null).
		/// </summary>
		public Uri ReadUri(string inPropertyName)
		{
			// Peeking does not take the property. A Uri at the top level, or a missing property,
			// therefore reads as null.
			if (objects.Count == 0 || !objects.Peek().TryPeek(inPropertyName, out object first))
			{
				return null;
			}
			bool absolute = false;
			// A bool first means the writer wrote the flag, so it must be taken before the text of
			// the same name can be reached.
			if (first is bool)
			{
				absolute = ReadBool(inPropertyName);
				// After the flag is taken, the next property of that name must be the text;
				// otherwise the result is null.
				if (!objects.Peek().TryPeek(inPropertyName, out object second) || !(second is string))
				{
					return null;
				}
			}
			string url = ReadString(inPropertyName);
			// Without a flag the Uri is relative, so a written absolute address is only absolute
			// when the flag came first.
			return url == null ? null : new Uri(url, absolute ? UriKind.Absolute : UriKind.Relative);
		}

		[Obsolete("Use ReadUri")]
		public Uri ReadUriBeforeV57(string inPropertyName)
		{
			string url = ReadString(inPropertyName);
			// Always absolute, so relative text makes the Uri constructor throw.
			return url == null ? null : new Uri(url, UriKind.Absolute);
		}

		public DateTime ReadDateTime(string inPropertyName)
		{
			// RoundtripKind keeps the kind given by the text: a trailing "Z" gives Utc, an offset
			// gives Local, and neither gives Unspecified.
			return TryTake(inPropertyName, out object value) && value is string text
				? DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)
				: default(DateTime);
		}

		public byte ReadEnumAsByte(string inPropertyName)
		{
			return ReadByte(inPropertyName);
		}

		public int ReadEnumAsInt(string inPropertyName)
		{
			return ReadInt(inPropertyName);
		}

		public byte ReadByte(string inPropertyName)
		{
			// Parsed with byte.Parse, so values above 255 throw an OverflowException instead of
			// wrapping.
			return TryTake(inPropertyName, out object value) && value != null ? byte.Parse(NumberText(value), NumberStyles.Integer, CultureInfo.InvariantCulture) : (byte)0;
		}

		public byte[] ReadBytes(string inPropertyName)
		{
			// The bytes are held as Base64 text; a missing or non-string value reads as null.
			return TryTake(inPropertyName, out object value) && value is string text ? Convert.FromBase64String(text) : null;
		}

		#endregion

		#region Readables

		public TReadable ReadReadableStruct<TReadable>(string inPropertyName)
			where TReadable : struct, IReadable
		{
			// A missing value, or one that is not an object, becomes default(TReadable).
			return ReadReadableNullableStruct<TReadable>(inPropertyName) ?? default(TReadable);
		}

		public TReadable? ReadReadableNullableStruct<TReadable>(string inPropertyName)
			where TReadable : struct, IReadable
		{
			if (!TryTake(inPropertyName, out object value) || !(value is JsonParser.JsonObject obj))
			{
				return null;
			}
			// CreateReadable returns a boxed struct; the cast unboxes it and needs the created
			// type to be exactly TReadable.
			return (TReadable)CreateReadable(obj, typeof(TReadable));
		}

		public List<TReadable> ReadReadableStructList<TReadable>(string inPropertyName)
			where TReadable : struct, IReadable
		{
			if (!TryTake(inPropertyName, out object value) || value == null)
			{
				return null;
			}
			var list = ToList(value);
			var result = new List<TReadable>(list.Count);
			foreach (object item in list)
			{
				// Items that are not objects become default values, so indexes still line up with
				// the array.
				result.Add(item is JsonParser.JsonObject obj ? (TReadable)CreateReadable(obj, typeof(TReadable)) : default(TReadable));
			}
			return result;
		}

		public TReadable ReadReadable<TReadable>(string inPropertyName)
			where TReadable : class, IReadable
		{
			if (!TryTake(inPropertyName, out object value) || !(value is JsonParser.JsonObject obj))
			{
				return null;
			}
			return (TReadable)CreateReadable(obj, typeof(TReadable));
		}

		public List<TReadable> ReadReadableList<TReadable>(string inPropertyName)
			where TReadable : class, IReadable
		{
			if (!TryTake(inPropertyName, out object value) || value == null)
			{
				return null;
			}
			var list = ToList(value);
			var result = new List<TReadable>(list.Count);
			foreach (object item in list)
			{
				// A null or non-object item keeps its place as a null entry.
				result.Add(item is JsonParser.JsonObject obj ? (TReadable)CreateReadable(obj, typeof(TReadable)) : null);
			}
			return result;
		}

		public TReadable[] ReadReadableArray<TReadable>(string inPropertyName)
			where TReadable : IReadable
		{
			if (!TryTake(inPropertyName, out object value) || value == null)
			{
				return null;
			}
			var list = ToList(value);
			var result = new TReadable[list.Count];
			for (int i = 0; i < list.Count; i++)
			{
				// TReadable is not limited to classes or structs, so a non-object item becomes
				// null or a default struct.
				result[i] = list[i] is JsonParser.JsonObject obj ? (TReadable)CreateReadable(obj, typeof(TReadable)) : default(TReadable);
			}
			return result;
		}

		public TInEditable ReadInEditable<TInEditable>(string inPropertyName, IEditable inEditable)
			where TInEditable : class, IInEditable
		{
			if (!TryTake(inPropertyName, out object value) || !(value is JsonParser.JsonObject obj))
			{
				return null;
			}
			return CreateInEditable<TInEditable>(obj, inEditable, null);
		}

		public List<TInEditable> ReadInEditables<TInEditable>(string inPropertyName, IEditable inEditable)
			where TInEditable : class, IInEditable
		{
			if (!TryTake(inPropertyName, out object value) || value == null)
			{
				return null;
			}
			var list = ToList(value);
			var result = new List<TInEditable>(list.Count);
			foreach (object item in list)
			{
				result.Add(item is JsonParser.JsonObject obj ? CreateInEditable<TInEditable>(obj, inEditable, null) : null);
			}
			return result;
		}

		public TReference ReadReference<TReference>(string inPropertyName, IEditable inEditable, PropertyModifications inReferenceModifications)
			where TReference : class, IReference
		{
			if (!TryTake(inPropertyName, out object value) || !(value is JsonParser.JsonObject obj))
			{
				return null;
			}
			// The callback runs inside CreateInEditable after the instance is attached and before
			// it reads itself.
			return CreateInEditable<TReference>(obj, inEditable, r =>
			{
				r.PropertyName = inPropertyName;
				r.ReferenceModifications = inReferenceModifications;
			});
		}

		public List<TReference> ReadReferences<TReference>(string inPropertyName, IEditable inEditable, PropertyModifications inReferenceModifications)
			where TReference : class, IReference
		{
			if (!TryTake(inPropertyName, out object value) || value == null)
			{
				return null;
			}
			var list = ToList(value);
			var result = new List<TReference>(list.Count);
			foreach (object item in list)
			{
				result.Add(item is JsonParser.JsonObject obj
					? CreateInEditable<TReference>(obj, inEditable, r =>
					{
						r.PropertyName = inPropertyName;
						r.ReferenceModifications = inReferenceModifications;
					})
					: null);
			}
			return result;
		}

		#endregion

		#region References

		public void ReadByReference<TReferenceable>(string inPropertyName, IEditable inOwner, Action<TReferenceable> inSetMethod, PropertyModifications inNotifications)
			where TReferenceable : class, IReferenceable, IReadable
		{
			// A missing or null value becomes -1, the same marker ReadIds uses for null entries.
			int refId = TryTake(inPropertyName, out object value) && value != null ? ToInt(value) : -1;
			if (refId == -1)
			{
				// No id means no object, so the setter gets null at once and store is not asked.
				inSetMethod(null);
				return;
			}
			// The setter goes to store along with the owner, property name and notifications;
			// store decides when the setter runs.
			store.Resolve(inOwner, refId, (IReferenceable r) => inSetMethod((TReferenceable)r), inPropertyName, inNotifications);
		}

		public void ReadByReferences<TReferenceable>(string inPropertyName, IEditable inOwner, Action<List<TReferenceable>> inSetListMethod, Action<int, TReferenceable> inSetListItemMethod, PropertyModifications inNotifications)
			where TReferenceable : class, IReferenceable, IReadable
		{
			if (!TryTake(inPropertyName, out object value) || value == null)
			{
				inSetListMethod(null);
				return;
			}
			int[] ids = ReadIds(value);
			// A list of as many empty places as ids is set first, so the item setter can place
			// each resolved object at index i.
			inSetListMethod(ids.Length.NewList<TReferenceable>());
			// An empty array skips resolution and leaves the owner with an empty list.
			if (ids.Length > 0)
			{
				store.ResolveList(inOwner, ids, (int i, IReferenceable r) => inSetListItemMethod(i, (TReferenceable)r), inPropertyName, inNotifications);
			}
		}

		public void ReadByReferences<TReferenceable>(string inPropertyName, IEditable inOwner, Action<HashSet<TReferenceable>> inSetListMethod, Action<int, TReferenceable> inSetListItemMethod, PropertyModifications inNotifications, IEqualityComparer<TReferenceable> inComparer)
			where TReferenceable : class, IReferenceable, IReadable
		{
			if (!TryTake(inPropertyName, out object value) || value == null)
			{
				inSetListMethod(null);
				return;
			}
			int[] ids = ReadIds(value);
			// The set starts empty and compares by reference unless a comparer is given. Items
			// still arrive with their index, which a set does not use for position.
			inSetListMethod(new HashSet<TReferenceable>(inComparer ?? new ReferenceEqualityComparer<TReferenceable>()));
			if (ids.Length > 0)
			{
				store.ResolveList(inOwner, ids, (int i, IReferenceable r) => inSetListItemMethod(i, (TReferenceable)r), inPropertyName, inNotifications);
			}
		}

		/// <summary>
		/// The writer does not write lists of lists of references; a missing property reads as null.
		/// </summary>
		public void ReadByReferencesList<TReferenceable>(string inPropertyName, IEditable inOwner, Action<List<List<TReferenceable>>> inSetListMethod, Action<int, int, TReferenceable> inSetListItemMethod, PropertyModifications inNotifications)
			where TReferenceable : class, IReferenceable, IReadable
		{
			if (!TryTake(inPropertyName, out object value) || value == null)
			{
				inSetListMethod(null);
				return;
			}
			// result and ids come out with the same shape, and a null inner list has a null id
			// array.
			var result = ReadIdLists<TReferenceable>(value, out int[][] ids);
			inSetListMethod(result);
			// Unlike the flat list readers, this asks store even when there are no ids.
			store.ResolveListList(inOwner, ids, (int i, int j, IReferenceable r) => inSetListItemMethod(i, j, (TReferenceable)r), inPropertyName, inNotifications);
		}

		public void ReadAddress<TReferenceable>(string inPropertyName, IEditable inOwner, Action<TReferenceable> inSetMethod)
			where TReferenceable : class, IReferenceable, IReadable
		{
			// Same id handling as ReadByReference, but store is given no notifications for
			// addresses.
			int refId = TryTake(inPropertyName, out object value) && value != null ? ToInt(value) : -1;
			if (refId == -1)
			{
				inSetMethod(null);
				return;
			}
			store.ResolveAddress(inOwner, refId, (IReferenceable r) => inSetMethod((TReferenceable)r), inPropertyName);
		}

		public void ReadAddresses<TReferenceable>(string inPropertyName, IEditable inOwner, Action<List<TReferenceable>> inSetListMethod, Action<int, TReferenceable> inSetListItemMethod)
			where TReferenceable : class, IReferenceable, IReadable
		{
			if (!TryTake(inPropertyName, out object value) || value == null)
			{
				inSetListMethod(null);
				return;
			}
			int[] ids = ReadIds(value);
			// Same place-then-fill order as ReadByReferences, through ResolveAddresses.
			inSetListMethod(ids.Length.NewList<TReferenceable>());
			if (ids.Length > 0)
			{
				store.ResolveAddresses(inOwner, ids, (int i, IReferenceable r) => inSetListItemMethod(i, (TReferenceable)r), inPropertyName);
			}
		}

		/// <summary>
		/// The writer does not write lists of lists of addresses; a missing property reads as null.
		/// </summary>
		public void ReadAddressesList<TReferenceable>(string inPropertyName, IEditable inOwner, Action<List<List<TReferenceable>>> inSetListMethod, Action<int, int, TReferenceable> inSetListItemMethod)
			where TReferenceable : class, IReferenceable, IReadable
		{
			if (!TryTake(inPropertyName, out object value) || value == null)
			{
				inSetListMethod(null);
				return;
			}
			// Shaped as in ReadByReferencesList; null inner lists stay null in result.
			var result = ReadIdLists<TReferenceable>(value, out int[][] ids);
			inSetListMethod(result);
			store.ResolveAddressesList(inOwner, ids, (int i, int j, IReferenceable r) => inSetListItemMethod(i, j, (TReferenceable)r), inPropertyName);
		}

		public int ReadId<TReferenceable>(string inPropertyName, TReferenceable inReferenceable)
			where TReferenceable : class, IReferenceable
		{
			// A missing or null id reads as 0 here, not -1. The object is then added to store
			// under that id, so ids read by the reference methods can be matched to it.
			int refId = TryTake(inPropertyName, out object value) && value != null ? ToInt(value) : 0;
			store.Add(refId, inReferenceable);
			return refId;
		}

		#endregion
	}
}
