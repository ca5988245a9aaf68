/*
 * Stores named values behind dynamic member access. Reading obj.X looks up the key "X" and fails
 * the binding when it is absent, while assigning obj.X adds or overwrites it. Typed helpers read
 * the same string-keyed dictionary, and enumeration yields its key/value pairs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;

using GalriVo.Base.Extensions;

namespace GalriVo.Base.Core
{
  public class DynamicDictionary : DynamicObject, IEnumerable<KeyValuePair<string, object>>
  {
    private readonly Dictionary<string, object> dictionary;

    public DynamicDictionary()
    {
      dictionary = new Dictionary<string, object>(10);
    }

    public override bool TryGetMember(GetMemberBinder binder, out object result)
    {
      return dictionary.TryGetValue(binder.Name, out result);
    }

    public override bool TrySetMember(SetMemberBinder binder, object value)
    {
      dictionary[binder.Name] = value;
      return true;
    }

    public int Count
      => dictionary.Count;

    /// <summary>
    /// Returns default(T) both for a missing key and for a value of another type, so a stored null
    /// also yields default.
    /// </summary>
    public T Get<T>(string inKey)
    {
      if ((dictionary.ContainsKey(inKey)) &&
          (dictionary[inKey] is T))
        return (T)dictionary[inKey];
      return default(T);
    }

    /// <summary>
    /// Returns the first value whose runtime type passes ImplementsOrIsSubclassOf against T, in
    /// dictionary enumeration order, or default(T) when nothing matches.
    /// </summary>
    public T Find<T>()
    {
      Type type = typeof(T);
      foreach (object current in dictionary.Values)
      {
        if (current.GetType().ImplementsOrIsSubclassOf(type))
          return (T)current;
      }
      return default(T);
    }

    /// <summary>
    /// Unlike dynamic assignment, this refuses to overwrite an existing key.
    /// </summary>
    public void Add(string inKey, object inObject)
    {
      if (dictionary.ContainsKey(inKey))
        throw new NotSupportedException($"An object with the same key ('{inKey}') is already current");

      dictionary.Add(inKey, inObject);
    }

    public void Remove(string inKey, object inObject)
    {
      if (!dictionary.ContainsKey(inKey))
        throw new NotSupportedException($"No current object with this key ('{inKey}')");

      dictionary.Remove(inKey);
    }

    public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
    {
      return dictionary.GetEnumerator();
    }
    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
  }
}
