#region Using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

using GalriVo.Base.Editables;
using GalriVo.Base.Types;
using GalriVo.Core.Types;

#endregion

namespace GalriVo.Base.RW.Serializers
{
	/// <summary>
	/// JsonWriter.
	/// </summary>
	public sealed class JsonWriter: IWriter
	{
		#region Properties

		/// <summary>
		/// Output is built in memory and only reaches this stream in Write, which wraps it in a
		/// StreamWriter and disposes it, so the stream is closed afterwards and the writer cannot
		/// be used for a second Write.
		/// </summary>
		private readonly Stream stream;
		/// <summary>
		/// When false, every Append skips the buffer but still returns the text length, so callers
		/// can measure output size without building it; nothing shown here ever sets it to false.
		/// </summary>
		private bool append = true;
		private StringBuilder stringBuilder = new StringBuilder();
		/// <summary>
		/// True once the current object already holds a property, so the next property must be
		/// preceded by a separator; every nested object start resets it to false.
		/// </summary>
		private bool property = false;
		/// <summary>
		/// When true, false, zero, null and empty-Guid values are left out entirely and the method
		/// returns 0 instead of a byte count.
		/// </summary>
		private bool skipDefaultValue = true;
		private bool humanReadable = true;

		private ReferenceableStore store = new ReferenceableStore();

		public WriterOptions Options
		{
			get;
			set;
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="JsonWriter"/> class.
		/// </summary>
		/// <param name="inStream">The in stream.</param>
		public JsonWriter(Stream inStream)
		{
			stream = inStream;
		}

		/// <summary>
		/// Returns the length of the text even when nothing is appended, so byte counts stay the
		/// same with or without buffering.
		/// </summary>
		private int Append(string inText)
		{
			if (append)
			{
				stringBuilder.Append(inText);
			}

			return inText.Length;
		}

		/// <summary>
		/// Escapes a string for a JSON string literal: backslashes, quotes and control characters.
		/// </summary>
		private static string Escape(string inText)
		{
			var builder = new StringBuilder(inText.Length + 8);
			foreach (char c in inText)
			{
				switch (c)
				{
					case '\\': builder.Append("\\\\"); break;
					case '"': builder.Append("\\\""); break;
					case '\n': builder.Append("\\n"); break;
					case '\r': builder.Append("\\r"); break;
					case '\t': builder.Append("\\t"); break;
					default:
						if (c < ' ')
						{
							builder.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
						}
						else
						{
							builder.Append(c);
						}
						break;
				}
			}
			return builder.ToString();
		}

		/// <summary>
		/// Emits a type tag such as "__type": "Circle:#Shapes.Geometry" for a runtime type that
		/// differs from the declared one, and marks the object as having a property so the first
		/// real property gets a comma.
		/// </summary>
		private int AppendType(Type inType)
		{
			string line = "\"__type\": \"" + inType.Name + ":#" + inType.Namespace + "\"";

			if (append)
			{
				stringBuilder.Append(line);
			}

			property = true;

			return line.Length;
		}

		/// <summary>
		/// Prefixes the comma separator only when a property was already written in the current
		/// object; the returned count includes the separator, e.g. 2 extra characters for ",\n" in
		/// human-readable mode.
		/// </summary>
		private int AppendProperty(string inText)
		{
			string separator = humanReadable ? ",\n" : ",";
			int appended = Append(property ? separator + inText : inText);
			property = true;
			return appended;
		}

		#endregion

		/// <summary>
		/// Gets the file version.
		/// </summary>
		public SemVersion FileVersion { get; private set; }

		#region Public methods

		/// <summary>
		/// Writes the specified write.
		/// </summary>
		/// <param name="inWritable">The in writeable.</param>
		/// <param name="inCancellationToken">The in cancellation token.</param>
		/// <param name="inProgress">The in progress.</param>
		/// <returns>System.Int64.</returns>
		public long Write<TWritable>(TWritable inWritable, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
			where TWritable : class, IWritable
		{
			// A null property name makes the root object be written as a bare JSON object rather
			// than as a named property.
			long written = WriteWritable<TWritable>(null, inWritable);

			// Disposing the StreamWriter also disposes the underlying stream.
			using (var sw = new StreamWriter(stream))
			{
				sw.Write(stringBuilder.ToString());
			}

			return written;
		}

		public long WriteFileVersion(string inPropertyName, SemVersion inValue)
		{
			FileVersion = inValue;
			string value = inValue == null ? string.Empty : inValue.ToString();
			// A null version is written as an empty string rather than skipped, so the property is
			// always present.
			return WriteString(inPropertyName, ref value);
		}

		/// <summary>
		/// Writes the specified write.
		/// </summary>
		/// <param name="inPropertyName">Name of the in property.</param>
		/// <param name="inValue">if set to <c>true</c> [in write].</param>
		/// <returns>System.Int64.</returns>
		public long WriteBool(string inPropertyName, bool inValue)
		{
			if (skipDefaultValue && !inValue)
			{
				return 0;
			}

			string line = "\"" + inPropertyName + "\": ";
			line += inValue ? "true" : "false";

			return AppendProperty(line);
		}

		/// <summary>
		/// Writes the int.
		/// </summary>
		/// <param name="inPropertyName">Name of the in property.</param>
		/// <param name="inValue">The in value.</param>
		/// <returns>System.Int64.</returns>
		public long WriteInt(string inPropertyName, int inValue)
		{
			if (skipDefaultValue && inValue == 0)
			{
				return 0;
			}

			// Integers use the current culture through string.Format, unlike floats and doubles
			// which use the invariant culture.
			return AppendProperty(string.Format("\"{0}\": {1}", inPropertyName, inValue));
		}

		/// <summary>
		/// Writes the nullable int.
		/// </summary>
		/// <param name="inPropertyName">Name of the in property.</param>
		/// <param name="inValue">The in value.</param>
		/// <returns>System.Int64.</returns>
		public long WriteNullableInt(string inPropertyName, int? inValue)
		{
			// With skipping on, a missing value is omitted; with it off, it is written as an
			// explicit null.
			if (skipDefaultValue && !inValue.HasValue)
			{
				return 0;
			}

			if (!inValue.HasValue)
			{
				return AppendProperty("\"" + inPropertyName + "\": null");
			}

			return AppendProperty(string.Format("\"{0}\": {1}", inPropertyName, inValue.Value));
		}

		/// <summary>
		/// Writes the ints.
		/// </summary>
		/// <param name="inPropertyName">Name of the in property.</param>
		/// <param name="inValue">The in value.</param>
		/// <returns>System.Int64.</returns>
		public long WriteInts(string inPropertyName, IList<int> inValue)
		{
			// Unlike the scalar writers, list writers ignore skipDefaultValue and always emit the
			// property, writing null or [] for null or empty lists.
			long written = AppendProperty("\"" + inPropertyName + "\": ");

			if (inValue == null)
			{
				written += Append("null");
			}
			else if (inValue.Count == 0)
			{
				written += Append("[]");
			}
			else
			{
				written += Append("[ ");

				for (int i = 0; i < inValue.Count; i++)
				{
					written += Append(inValue[i].ToString());

					if (i < inValue.Count - 1)
					{
						written += Append(", ");
					}
				}

				written += Append(" ]");
			}

			return written;
		}

		/// <summary>
		/// Writes the long.
		/// </summary>
		/// <param name="inPropertyName">Name of the in property.</param>
		/// <param name="inValue">The in value.</param>
		/// <returns>System.Int64.</returns>
		public long WriteLong(string inPropertyName, long inValue)
		{
			if (skipDefaultValue && inValue == 0)
			{
				return 0;
			}

			return AppendProperty(string.Format("\"{0}\": {1}", inPropertyName, inValue));
		}

		/// <summary>
		/// Writes the float.
		/// </summary>
		/// <param name="inPropertyName">Name of the in property.</param>
		/// <param name="inValue">The in value.</param>
		/// <returns>System.Int64.</returns>
		public long WriteFloat(string inPropertyName, float inValue)
		{
			if (skipDefaultValue && inValue == 0)
			{
				return 0;
			}

			// The invariant culture keeps the decimal separator a dot, so output does not change
			// with the machine locale; "g" keeps the shortest round-trippable-looking form, e.g.
			// 0.5 becomes 0.5.
			return AppendProperty("\"" + inPropertyName + "\": " + inValue.ToString("g", CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Writes the double.
		/// </summary>
		/// <param name="inPropertyName">Name of the in property.</param>
		/// <param name="inValue">The in value.</param>
		/// <returns>System.Int64.</returns>
		public long WriteDouble(string inPropertyName, double inValue)
		{
			if (skipDefaultValue && inValue == 0)
			{
				return 0;
			}

			return AppendProperty("\"" + inPropertyName + "\": " + inValue.ToString("g", CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Writes the doubles.
		/// </summary>
		/// <param name="inPropertyName">Name of the in property.</param>
		/// <param name="inValue">The in value.</param>
		/// <returns>System.Int64.</returns>
		public long WriteDoubles(string inPropertyName, List<double> inValue)
		{
			long written = AppendProperty("\"" + inPropertyName + "\": ");

			if (inValue == null)
			{
				written += Append("null");
			}
			else if (inValue.Count == 0)
			{
				written += Append("[]");
			}
			else
			{
				written += Append("[ ");

				for (int i = 0; i < inValue.Count; i++)
				{
					written += Append(inValue[i].ToString("g", CultureInfo.InvariantCulture));

					if (i < inValue.Count - 1)
					{
						written += Append(", ");
					}
				}

				written += Append(" ]");
			}

			return written;
		}

		/// <summary>
		/// Writes the doubles.
		/// </summary>
		/// <param name="inPropertyName">Name of the in property.</param>
		/// <param name="inValue">The in value.</param>
		/// <returns>System.Int64.</returns>
		public long WriteDoublesList(string inPropertyName, List<List<double>> inValue)
		{
			long written = AppendProperty("\"" + inPropertyName + "\": ");

			if (inValue == null)
			{
				written += Append("null");
			}
			else if (inValue.Count == 0)
			{
				written += Append("[]");
			}
			else
			{
				written += Append("[ ");

				for (int i = 0; i < inValue.Count; i++)
				{
					var l = inValue[i];
					written += Append("[ ");

					for (int ii = 0; ii < l.Count; ii++)
					{
						written += Append(l[ii].ToString("g", CultureInfo.InvariantCulture));

						if (ii < l.Count - 1)
						{
							written += Append(", ");
						}
					}

					written += Append(" ]");

					if (i < inValue.Count - 1)
					{
						written += Append(", ");
					}
				}

				written += Append(" ]");
			}

			return written;
		}

		/// <summary>
		/// Writes the string.
		/// </summary>
		/// <param name="inPropertyName">Name of the in property.</param>
		/// <param name="inValue">The in value.</param>
		/// <returns>System.Int64.</returns>
		public long WriteString(string inPropertyName, ref string inValue)
		{
			if (skipDefaultValue && inValue == null)
			{
				return 0;
			}

			string line;

			if (inValue == null)
			{
				line = "\"" + inPropertyName + "\": null";
			}
			else
			{
				line = "\"" + inPropertyName + "\": \"" + Escape(inValue) + "\"";
			}

			return AppendProperty(line);
		}

		/// <summary>
		/// Writes the GUID.
		/// </summary>
		/// <param name="inPropertyName">Name of the in property.</param>
		/// <param name="inValue">The in value.</param>
		/// <returns>System.Int64.</returns>
		public long WriteGuid(string inPropertyName, ref Guid inValue)
		{
			if (skipDefaultValue && inValue == Guid.Empty)
			{
				return 0;
			}

			return AppendProperty(string.Format("\"{0}\": \"{1}\"", inPropertyName, inValue));
		}

		/// <summary>
		/// Writes the uri.
		/// </summary>
		/// <param name="inPropertyName">Name of the in property.</param>
		/// <param name="inValue">The in value.</param>
		/// <returns>System.Int64.</returns>
		public long WriteUri(string inPropertyName, Uri inValue)
		{
			// Writes two properties under the same name: first a bool telling whether the URI is
			// absolute (true for null too), then the original string. With skipping on, a relative
			// URI drops the bool because it is false.
			long written = WriteBool(inPropertyName, inValue == null || inValue.IsAbsoluteUri);

			string v = inValue == null ? null : inValue.OriginalString;
			written += WriteString(inPropertyName, ref v);

			return written;
		}

		[Obsolete("Use WriteUri")]
		public long WriteUriBeforeV57(string inPropertyName, Uri inValue)
		{
			// Writes the absolute form, which requires an absolute URI on the Uri side.
			string v = inValue == null ? null : inValue.AbsoluteUri;
			return WriteString(inPropertyName, ref v);
		}

		/// <summary>
		/// Writes the enum as byte.
		/// </summary>
		/// <typeparam name="TEnum">The type of the t enum.</typeparam>
		/// <param name="inPropertyName">Name of the in property.</param>
		/// <param name="inValue">The in value.</param>
		/// <returns>System.Int64.</returns>
		public long WriteEnumAsByte<TEnum>(string inPropertyName, byte inValue)
			where TEnum : struct
		{
			// Enum and byte writers never skip defaults, so a zero value is always written.
			return AppendProperty(string.Format("\"{0}\": {1}", inPropertyName, inValue));
		}

		/// <summary>
		/// Writes the enum as int.
		/// </summary>
		/// <typeparam name="TEnum">The type of the t enum.</typeparam>
		/// <param name="inPropertyName">Name of the in property.</param>
		/// <param name="inValue">The in value.</param>
		/// <returns>System.Int64.</returns>
		public long WriteEnumAsInt<TEnum>(string inPropertyName, int inValue)
			where TEnum : struct
		{
			return AppendProperty(string.Format("\"{0}\": {1}", inPropertyName, inValue));
		}

		/// <summary>
		/// Writes the specified value.
		/// </summary>
		/// <param name="inPropertyName">Name of the in property.</param>
		/// <param name="inValue">The in value.</param>
		/// <returns>System.Int64.</returns>
		public long WriteByte(string inPropertyName, byte inValue)
		{
			return AppendProperty(string.Format("\"{0}\": {1}", inPropertyName, inValue));
		}

		public long WriteBytes(string inPropertyName, byte[] inValue)
		{
			if (skipDefaultValue && inValue == null)
			{
				return 0;
			}

			// Bytes are written as a base64 string.
			string v = inValue == null ? null : Convert.ToBase64String(inValue);
			return WriteString(inPropertyName, ref v);
		}

		public long WriteDateTime(string inPropertyName, ref DateTime inValue)
		{
			if (skipDefaultValue && inValue == default(DateTime))
			{
				return 0;
			}

			// The round-trip form keeps the kind and every tick.
			return AppendProperty(string.Format("\"{0}\": \"{1}\"", inPropertyName, inValue.ToString("o", CultureInfo.InvariantCulture)));
		}

		public long WriteStrings(string inPropertyName, List<string> inValue)
		{
			long written = AppendProperty("\"" + inPropertyName + "\": ");

			if (inValue == null)
			{
				written += Append("null");
			}
			else if (inValue.Count == 0)
			{
				written += Append("[]");
			}
			else
			{
				written += Append("[ ");

				for (int i = 0; i < inValue.Count; i++)
				{
					written += Append(inValue[i] == null ? "null" : "\"" + Escape(inValue[i]) + "\"");

					if (i < inValue.Count - 1)
					{
						written += Append(", ");
					}
				}

				written += Append(" ]");
			}

			return written;
		}

		public long WriteWritableNullableStruct<TWritable>(string inPropertyName, TWritable? inValue)
			where TWritable : struct, IWritable
		{
			if (!inValue.HasValue)
			{
				return skipDefaultValue ? 0 : AppendProperty("\"" + inPropertyName + "\": null");
			}

			TWritable value = inValue.Value;
			return WriteWritableStruct(inPropertyName, ref value);
		}

		public long WriteWritableStructList<TWritable>(string inPropertyName, IList<TWritable> inValue)
			where TWritable : struct, IWritable
		{
			long written = AppendProperty("\"" + inPropertyName + "\": ");

			if (inValue == null)
			{
				written += Append("null");
			}
			else if (inValue.Count == 0)
			{
				written += Append("[]");
			}
			else
			{
				written += Append("[ ");

				for (int i = 0; i < inValue.Count; i++)
				{
					property = false;
					written += Append("{");
					written += inValue[i].Write(this);
					written += Append("}");

					if (i < inValue.Count - 1)
					{
						written += Append(", ");
					}
				}

				written += Append(" ]");
				property = true;
			}

			return written;
		}

		/// <summary>
		/// Writes the specified property name.
		/// </summary>
		/// <typeparam name="TWritable">The type of the t writable.</typeparam>
		/// <param name="inPropertyName">Name of the in property.</param>
		/// <param name="inValue">if set to <c>true</c> [in value].</param>
		/// <returns>System.Int64.</returns>
		public long WriteWritableStruct<TWritable>(string inPropertyName, ref TWritable inValue)
			where TWritable : struct, IWritable
		{
			long written;

			if (string.IsNullOrEmpty(inPropertyName))
			{
				// A nameless struct starts a new top-level object, so the property flag is cleared
				// before its members are written.
				property = false;
				written = Append(this.humanReadable ? "{\n" : "{");
				written += inValue.Write(this);
				written += Append(this.humanReadable ? "\n}" : "}");
			}
			else
			{
				written = AppendProperty("\"" + inPropertyName + "\": ");
				// Cleared after the property name is written so the struct's first member gets no
				// leading comma; restored to true afterwards so the next sibling does.
				property = false;
				written += Append("{ ");
				// The runtime type is tagged only when it differs from the generic parameter, so a
				// reader can restore the concrete type.
				if (typeof(TWritable) != inValue.GetType())
				{
					written += AppendType(inValue.GetType());
				}
				written += inValue.Write(this);
				written += Append(" }");
				property = true;
			}

			return written;
		}

		/// <summary>
		/// Writes the specified property name.
		/// </summary>
		/// <typeparam name="TWritable">The type of the t writable.</typeparam>
		/// <param name="inPropertyName">Name of the in property.</param>
		/// <param name="inValue">The in value.</param>
		/// <returns>System.Int64.</returns>
		public long WriteWritable<TWritable>(string inPropertyName, TWritable inValue)
			where TWritable : class, IWritable
		{
			// With skipping off, a null value and an empty name reach inValue.Write and throw a
			// NullReferenceException; with a name, null is written as JSON null.
			if (skipDefaultValue && inValue == null)
			{
				return 0;
			}

			long written;

			if (string.IsNullOrEmpty(inPropertyName))
			{
				property = false;
				written = Append(this.humanReadable ? "{\n" : "{");
				written += inValue.Write(this);
				written += Append(this.humanReadable ? "\n}" : "}");
			}
			else
			{
				written = AppendProperty("\"" + inPropertyName + "\": ");

				if (inValue == null)
				{
					written += Append("null");
				}
				else
				{
					property = false;
					written += Append("{ ");
					if (typeof(TWritable) != inValue.GetType())
					{
						written += AppendType(inValue.GetType());
					}
					written += inValue.Write(this);
					written += Append(" }");
					property = true;
				}
			}

			return written;
		}

		/// <summary>
		/// Writes the writables.
		/// </summary>
		/// <typeparam name="TWritable">The type of the t writable.</typeparam>
		/// <param name="inPropertyName">Name of the in property.</param>
		/// <param name="inValue">The in value.</param>
		/// <returns>System.Int64.</returns>
		public long WriteWritables<TWritable>(string inPropertyName, IList<TWritable> inValue)
			where TWritable : class, IWritable
		{
			long written = AppendProperty("\"" + inPropertyName + "\": ");

			if (inValue == null)
			{
				written += Append("null");
			}
			else if (inValue.Count == 0)
			{
				written += Append("[]");
			}
			else
			{
				written += Append("[ ");

				for (int i = 0; i < inValue.Count; i++)
				{
					// Each element is its own object, so the comma state is reset before writing
					// it.
					property = false;
					var current = inValue[i];

					// Braces here carry no spaces, unlike single objects which are written as "{
					// ... }".
					written += Append("{");
					if (typeof(TWritable) != current.GetType())
					{
						written += AppendType(current.GetType());
					}
					written += current.Write(this);
					written += Append("}");

					if (i < inValue.Count - 1)
					{
						written += Append(", ");
					}
				}

				written += Append(" ]");
				property = true;
			}

			return written;
		}

		/// <summary>
		/// Writes the specified property name.
		/// </summary>
		/// <typeparam name="TInEditable">The type of the t in editable.</typeparam>
		/// <param name="inPropertyName">Name of the in property.</param>
		/// <param name="inValue">The in value.</param>
		/// <returns>System.Int64.</returns>
		public long WriteInEditable<TInEditable>(string inPropertyName, TInEditable inValue)
			where TInEditable : class, IInEditable
		{
			return WriteWritable<TInEditable>(inPropertyName, inValue);
		}

		/// <summary>
		/// Writes the in editables.
		/// </summary>
		/// <typeparam name="TInEditable">The type of the t in editable.</typeparam>
		/// <param name="inPropertyName">Name of the in property.</param>
		/// <param name="inValue">The in value.</param>
		/// <returns>System.Int64.</returns>
		public long WriteInEditables<TInEditable>(string inPropertyName, IList<TInEditable> inValue)
			where TInEditable : class, IInEditable
		{
			return WriteWritables<TInEditable>(inPropertyName, inValue);
		}

		/// <summary>
		/// Writes the specified property name.
		/// </summary>
		/// <typeparam name="TReference">The type of the t in editable.</typeparam>
		/// <param name="inPropertyName">Name of the in property.</param>
		/// <param name="inValue">The in value.</param>
		/// <returns>System.Int64.</returns>
		public long WriteReference<TReference>(string inPropertyName, TReference inValue)
			where TReference : class, IReference
		{
			return WriteInEditable<TReference>(inPropertyName, inValue);
		}

		/// <summary>
		/// Writes the in editables.
		/// </summary>
		/// <typeparam name="TReference">The type of the t in editable.</typeparam>
		/// <param name="inPropertyName">Name of the in property.</param>
		/// <param name="inValue">The in value.</param>
		/// <returns>System.Int64.</returns>
		public long WriteReferences<TReference>(string inPropertyName, IList<TReference> inValue)
			where TReference : class, IReference
		{
			return WriteInEditables<TReference>(inPropertyName, inValue);
		}

		public long WriteByReference<TReferenceable>(string inPropertyName, TReferenceable inValue)
			where TReferenceable : class, IReferenceable, IWritable
		{
			// A null reference is written as id -1, and the object itself is not serialized, only
			// its RefId.
			int i = inValue == null ? -1 : inValue.RefId;
			return AppendProperty(string.Format("\"{0}\": {1}", inPropertyName, i));
		}

		public long WriteByReferences<TReferenceable>(string inPropertyName, IList<TReferenceable> inValue)
			where TReferenceable : class, IReferenceable, IWritable
		{
			long written = AppendProperty("\"" + inPropertyName + "\": ");

			if (inValue == null)
			{
				written += Append("null");
			}
			else if (inValue.Count == 0)
			{
				written += Append("[]");
			}
			else
			{
				written += Append("[ ");

				for (int i = 0; i < inValue.Count; i++)
				{
					int ii = inValue[i] == null ? -1 : inValue[i].RefId;
					written += Append(ii.ToString());

					if (i < inValue.Count - 1)
					{
						written += Append(", ");
					}
				}

				written += Append(" ]");
			}

			return written;
		}

		public long WriteByReferences<TReferenceable>(string inPropertyName, HashSet<TReferenceable> inValue)
			where TReferenceable : class, IReferenceable, IWritable
		{
			long written = AppendProperty("\"" + inPropertyName + "\": ");

			if (inValue == null)
			{
				written += Append("null");
			}
			else if (inValue.Count == 0)
			{
				written += Append("[]");
			}
			else
			{
				written += Append("[ ");

				int i = 0;

				foreach (TReferenceable currentObject in inValue)
				{
					int ii = currentObject == null ? -1 : currentObject.RefId;
					written += Append(ii.ToString());

					// A counter is kept because HashSet has no index; order follows the set's
					// enumeration order.
					if (i < inValue.Count - 1)
					{
						written += Append(", ");
					}

					i++;
				}

				written += Append(" ]");
			}

			return written;
		}

		public long WriteByReferencesList<TReferenceable>(string inPropertyName, List<List<TReferenceable>> inValue)
			where TReferenceable : class, IReferenceable, IWritable
		{
			return 0;
		}

		/// <summary>
		/// Writes the by reference.
		/// </summary>
		/// <typeparam name="TReferenceable">The type of the t referenceable.</typeparam>
		/// <param name="inPropertyName">Name of the in property.</param>
		/// <param name="inValue">The in value.</param>
		/// <returns>System.Int64.</returns>
		public long WriteAddress<TReferenceable>(string inPropertyName, TReferenceable inValue)
			where TReferenceable : class, IReferenceable, IWritable
		{
			int i = inValue == null ? -1 : inValue.RefId;
			return AppendProperty(string.Format("\"{0}\": {1}", inPropertyName, i));
		}

		/// <summary>
		/// Writes the by references.
		/// </summary>
		/// <typeparam name="TReferenceable">The type of the t referenceable.</typeparam>
		/// <param name="inPropertyName">Name of the in property.</param>
		/// <param name="inValue">The in value.</param>
		/// <returns>System.Int64.</returns>
		public long WriteAddresses<TReferenceable>(string inPropertyName, IList<TReferenceable> inValue)
			where TReferenceable : class, IReferenceable, IWritable
		{
			long written = AppendProperty("\"" + inPropertyName + "\": ");

			if (inValue == null)
			{
				written += Append("null");
			}
			else if (inValue.Count == 0)
			{
				written += Append("[]");
			}
			else
			{
				written += Append("[ ");

				for (int i = 0; i < inValue.Count; i++)
				{
					int ii = inValue[i] == null ? -1 : inValue[i].RefId;
					written += Append(ii.ToString());

					if (i < inValue.Count - 1)
					{
						written += Append(", ");
					}
				}

				written += Append(" ]");
			}

			return written;
		}

		public long WriteAddressesList<TReferenceable>(string inPropertyName, List<List<TReferenceable>> inValue)
			where TReferenceable : class, IReferenceable, IWritable
		{
			return 0;
		}

		/// <summary>
		/// Writes the id.
		/// </summary>
		/// <typeparam name="TReferenceable">The type of the t referenceable.</typeparam>
		/// <param name="inPropertyName">Name of the in property.</param>
		/// <param name="inValue">The in value.</param>
		/// <returns>System.Int64.</returns>
		public long WriteId<TReferenceable>(string inPropertyName, TReferenceable inValue)
			where TReferenceable : class, IReferenceable, IWritable
		{
			// The id comes from the writer's own store rather than from the object's RefId
			// property.
			return AppendProperty(string.Format("\"{0}\": {1}", inPropertyName, store.GetRefId(inValue)));
		}

		#endregion
	}
}
