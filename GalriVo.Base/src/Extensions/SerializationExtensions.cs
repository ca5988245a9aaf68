/*
 * Converts objects to and from text and files. Dictionaries go to JSON through
 * DataContractJsonSerializer as lists of key/value pairs. Other objects go through the application
 * context's serialization helper. JSON files are read and written through the context's file
 * helper. Every method except SerializeDictionary reads ApplicationContext.Current, so it must be
 * set before they are called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW;

namespace GalriVo.Base.Extensions;

public static class SerializationExtensions
{
    #region Dictionary Serialization

    public static string? SerializeDictionary<TKey, TValue>(this Dictionary<TKey, TValue>? inDictionary)
    {
        if (inDictionary == null)
        {
            return null;
        }

        // The dictionary is copied into a list of pairs, which is the shape written out;
        // DeserializeDictionary reads that same shape back.
        List<KeyValuePair<TKey, TValue>> list = new(inDictionary.Count);
        foreach (var kv in inDictionary)
        {
            list.Add(kv);
        }

        using MemoryStream stream = new();
        DataContractJsonSerializer serializer = new(typeof(List<KeyValuePair<TKey, TValue>>));
        serializer.WriteObject(stream, list);

        var array = stream.ToArray();
        return Encoding.UTF8.GetString(array, 0, array.Length);
    }

    public static Dictionary<TKey, TValue>? DeserializeDictionary<TKey, TValue>(this string? inSerializedDictionary) where TKey : notnull
    {
        // Null or empty text gives null, not an empty dictionary.
        if (string.IsNullOrEmpty(inSerializedDictionary))
        {
            return null;
        }

        List<KeyValuePair<TKey, TValue>>? list;

        using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(inSerializedDictionary)))
        {
            // Known types from the context's factory let the serializer build values whose runtime
            // type differs from TValue.
            DataContractJsonSerializer serializer = new(typeof(List<KeyValuePair<TKey, TValue>>), ApplicationContext.Current.KnownObjectFactory.GetAll());

            list = (List<KeyValuePair<TKey, TValue>>?)serializer.ReadObject(stream);
        }

        if (list == null)
        {
            return null;
        }

        Dictionary<TKey, TValue> dictionary = new(list.Count);
        foreach (var kv in list)
        {
            // Dictionary.Add throws on a duplicate key, so text with a repeated key fails here.
            dictionary.Add(kv.Key, kv.Value);
        }

        return dictionary;
    }
    #endregion

    #region Serialization
    public static string? Serialize(this object inObject, SerializerType inSerializerType)
        => ApplicationContext.Current.SerializationHelper.Serialize(inSerializerType, inObject);
       
    public static object? Deserialize(this string inString, SerializerType inSerializerType, Type inType)
        => ApplicationContext.Current.SerializationHelper.Deserialize(inSerializerType, inType, inString);

    public static T? Deserialize<T>(this string inString, SerializerType inSerializerType)
        => ApplicationContext.Current.SerializationHelper.Deserialize<T>(inSerializerType, inString);
    #endregion

    #region Json Serialization
    public static bool WriteToJsonFile<T>(this T inObject, string inFile) where T : class
    {
        // Returns false only for a null object; otherwise it returns true once the helper's
        // Serialize call comes back.
        if (inObject == null)
        {
            return false;
        }

        using Stream stream = ApplicationContext.Current.FileHelper.FileWrite(inFile, true);
        ApplicationContext.Current.SerializationHelper.Serialize(SerializerType.JsonSerializer, inObject, stream);
        
        return true;
    }
    
    public static T? ReadFromJsonFile<T>(string inFile) where T : class
    {
        // A missing path or a file that does not exist gives null instead of a read attempt.
        if (string.IsNullOrEmpty(inFile))
        {
            return null;
        }
        
        if (!ApplicationContext.Current.FileHelper.FileExists(inFile))
        {
            return null;
        }

        using Stream stream = ApplicationContext.Current.FileHelper.FileRead(inFile);
        return ApplicationContext.Current.SerializationHelper.Deserialize<T>(SerializerType.JsonSerializer, stream);
    }

    /// <summary>
    /// Unlike WriteToJsonFile, the object writes itself through its own Save; LoadFromJsonFile
    /// reads such files back through Editable.Load.
    /// </summary>
    public static bool SaveToJsonFile<T>(this T inObject, string inFile) where T : class, IEditable
    {
        if (inObject == null)
        {
            return false;
        }

        using Stream stream = ApplicationContext.Current.FileHelper.FileWrite(inFile, true);
        inObject.Save(stream, SerializerType.JsonSerializer);
        
        return true;
    }

    public static T? LoadFromJsonFile<T>(string inFile) where T : class, IEditable
    {
        if (string.IsNullOrEmpty(inFile))
        {
            return null;
        }
        
        if (!ApplicationContext.Current.FileHelper.FileExists(inFile))
        {
            return null;
        }

        using Stream stream = ApplicationContext.Current.FileHelper.FileRead(inFile);
        return Editable.Load<T>(stream, SerializerType.JsonSerializer);
    }
    #endregion
}
