using GalriVo.Base.RW.Serializers;
using GalriVo.Core.Helpers;
using System;
using System.IO;

namespace GalriVo.Base.RW
{
	/// <summary>
	/// Defines a serialization helper object.
	/// </summary>
	public interface ISerializationHelper : IHelper
	{
		/// <summary>
		/// Gets or Sets the <see cref="SerializerType"/>.
		/// </summary>
		SerializerType Serialization { get; set; }

		/// <summary>
		/// Sets the type of the object.
		/// </summary>
		/// <value>The type of the object.</value>
		Type ObjectType { set; }

		/// <summary>
		/// Serializes the specified <see cref="SerializerType"/>, with the specified object.
		/// </summary>
		/// <param name="inSerializerType">Type of the serializer.</param>
		/// <param name="inObject">The object to serialize.</param>
		/// <returns>System.String.</returns>
		string Serialize(SerializerType inSerializerType, object inObject);

		/// <summary>
		/// Serializes the specified <see cref="SerializerType"/> to a stream.
		/// </summary>
		/// <param name="inSerializerType">Type of the serializer.</param>
		/// <param name="inObject">The object to serialize.</param>
		/// <param name="inStream">The stream.</param>
		void Serialize(SerializerType inSerializerType, object inObject, Stream inStream);

		/// <summary>
		/// Deserializes the specified <see cref="SerializerType" />, with the specified string.
		/// </summary>
		/// <param name="inSerializerType">Type of the serializer.</param>
		/// <param name="inType">To object type.</param>
		/// <param name="inString">The string.</param>
		/// <returns>System.Object.</returns>
		object Deserialize(SerializerType inSerializerType, Type inType, string inString);

		/// <summary>
		/// Deserializes the specified <see cref="SerializerType" />, with the specified stream.
		/// </summary>
		/// <param name="inSerializerType">Type of the serializer.</param>
		/// <param name="inType">To object type.</param>
		/// <param name="inStream">The stream.</param>
		/// <returns>System.Object.</returns>
		object Deserialize(SerializerType inSerializerType, Type inType, Stream inStream);

		/// <summary>
		/// Deserializes the specified <see cref="SerializerType" />, with the specified string.
		/// </summary>
		/// <typeparam name="T">Type of the object to deserialize.</typeparam>
		/// <param name="inSerializerType">Type of the serializer.</param>
		/// <param name="inString">The string.</param>
		/// <returns>T.</returns>
		T Deserialize<T>(SerializerType inSerializerType, string inString);

		/// <summary>
		/// Deserializes the specified <see cref="SerializerType"/>, with the specified stream.
		/// </summary>
		/// <typeparam name="T">Type of the object to deserialize.</typeparam>
		/// <param name="inSerializerType">Type of the serializer.</param>
		/// <param name="inStream">The stream.</param>
		/// <returns>T.</returns>
		T Deserialize<T>(SerializerType inSerializerType, Stream inStream);
	}
}
