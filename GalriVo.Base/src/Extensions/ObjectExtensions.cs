/*
 * Walks a dot-separated property path from an object by reflection, reading each step's value from
 * the previous one.
 */
using System;
using System.Reflection;

namespace GalriVo.Base.Extensions;

public static class ObjectExtensions
{
    public static object? ResolveValue(this object? inComponent, string inPropertyPath)
    {
        if (string.IsNullOrEmpty(inPropertyPath))
        {
            return inComponent;
        }
        
        if (inComponent == null)
        {
            return null;
        }

        object? value = inComponent;

        // For example "A.B" reads property A of the component, then property B of that result.
        string[] names = inPropertyPath.Split('.');
        foreach (string name in names)
        {
            PropertyInfo? pi = value!.GetType().GetTypeInfo().SearchPropertyInfoByName(name, true);
            value = pi!.GetValue(value);
        }
        
        return value;
    }
}
