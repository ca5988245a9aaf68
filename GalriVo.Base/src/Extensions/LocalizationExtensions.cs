/*
 * Turns enum values and named fields or properties into display text that it reads from attributes
 * on those members. Enum values pass through a lock-guarded cache and then the description lookup.
 * That lookup tries a declared property, then a declared field, and prefers
 * LocalisableDescriptionAttribute text over ParameterTypeAttribute text. The five word getters
 * share a second lookup that reads one text property from the member's first
 * ILocalisableDescription attribute. When no member or attribute matches, the name that was passed
 * in comes back unchanged.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using GalriVo.Base.Parameters;
using GalriVo.Core.Attributes;
using GalriVo.Core.Extensions;

namespace GalriVo.Base.Extensions;

public static class LocalizationExtensions
{
    /// <summary>
    /// Both the ContainsKey check and the Add happen under this one lock, so two threads cannot
    /// both miss and then add the same key.
    /// </summary>
    private static readonly object ThreadLock = new();
    /// <summary>
    /// Cached per enum value and guarded by ThreadLock because Dictionary is not safe for
    /// concurrent writes.
    /// </summary>
    private static readonly Dictionary<Enum, string> cache = new();

    /// <summary>
    /// The result is cached on first use, so later changes in language are not picked up.
    /// </summary>
    public static string Localize(this Enum inEnumType)
    {
        lock (ThreadLock)
        {
            if (!cache.ContainsKey(inEnumType))
            {
                // Enum members are static fields, so ToString's member name is found by the field
                // lookup. A combined or undefined value gives text such as "3" or "Red, Blue",
                // which matches no field and is cached as it stands.
                string enumValue = LocalizeFromLocalisableDescriptionAttribute(inEnumType.GetType(), inEnumType.ToString());
                cache.Add(inEnumType, enumValue);
            }
            // The read stays inside the lock so that it cannot overlap an Add from another thread.
            return cache[inEnumType];
        }
    }
    
    /// <summary>
    /// Falls back to the member name itself when no description is found. Properties are tried
    /// before fields, and only declared members count, not inherited ones.
    /// </summary>
    public static string LocalizeFromLocalisableDescriptionAttribute(this Type inType, string inFieldOrPropertyName)
    {
        string localisedValue = inFieldOrPropertyName;
        
        // A property wins over a field with the same name, and inherited members are never found.
        MemberInfo? info = inType.GetTypeInfo().GetDeclaredProperty(inFieldOrPropertyName);
        info ??= inType.GetTypeInfo().GetDeclaredField(inFieldOrPropertyName);
        if (info != null)
        {
            // The inherit flag is true, but only the first matching attribute's text is ever read.
            LocalisableDescriptionAttribute[] descriptionAttributes = (LocalisableDescriptionAttribute[])info.GetCustomAttributes(typeof(LocalisableDescriptionAttribute), true);
            // A LocalisableDescriptionAttribute with an empty description falls through to the
            // ParameterTypeAttribute description.
            if (descriptionAttributes.Length > 0 && !string.IsNullOrEmpty(descriptionAttributes[0].Description))
            {
                localisedValue = descriptionAttributes[0].Description!;
            }
            else
            {
                // This is reached both when the member has no LocalisableDescriptionAttribute and
                // when that attribute's description is empty.
                Attributes.ParameterTypeAttribute[] parameterTypeAttributes = (Attributes.ParameterTypeAttribute[])info.GetCustomAttributes(typeof(Attributes.ParameterTypeAttribute), true);
                if (parameterTypeAttributes.Length > 0 && !string.IsNullOrEmpty(parameterTypeAttributes[0].Description))
                {
                    localisedValue = parameterTypeAttributes[0].Description!;
                }
            }
        }
        
        return localisedValue;
    }

    /// <summary>
    /// Selects which of the five ILocalisableDescription text properties GetLocalised reads.
    /// </summary>
    private enum Word
    {
        ShortName,
        Name,
        Description,
        Prompt,
        GroupName,
    }

    public static string GetLocalizedShortName(this Type inType, string inFieldOrPropertyName)
        => GetLocalised(inType, inFieldOrPropertyName, Word.ShortName);
        
    public static string GetLocalizedName(this Type inType, string inFieldOrPropertyName)
        => GetLocalised(inType, inFieldOrPropertyName, Word.Name);

    public static string GetLocalizedDescription(this Type inType, string inFieldOrPropertyName)
        => GetLocalised(inType, inFieldOrPropertyName, Word.Description);
        
    public static string GetLocalizedPrompt(this Type inType, string inFieldOrPropertyName)
        => GetLocalised(inType, inFieldOrPropertyName, Word.Prompt);

    public static string GetLocalizedGroupName(this Type inType, string inFieldOrPropertyName)
        => GetLocalised(inType, inFieldOrPropertyName, Word.GroupName);

    /// <summary>
    /// The first attribute implementing ILocalisableDescription wins, even if its text is null or
    /// empty; without one, the member name is returned.
    /// </summary>
    private static string GetLocalised(this Type inType, string inFieldOrPropertyName, Word inWord)
    {
        string localisedValue = inFieldOrPropertyName;
        
        MemberInfo? memberInfo = inType.GetTypeInfo().GetDeclaredProperty(inFieldOrPropertyName);
        memberInfo ??= inType.GetTypeInfo().GetDeclaredField(inFieldOrPropertyName);
        if (memberInfo != null)
        {
            // Asking for typeof(Attribute) returns every attribute on the member, so the loop
            // below does the filtering by interface.
            Attribute[] attributes = (Attribute[])memberInfo.GetCustomAttributes(typeof(Attribute), true);
            for (int i = 0; i < attributes.Length; i++)
            {
                if (attributes[i] is not ILocalisableDescription attribute)
                {
                    continue;
                }

                // Every Word value has a case, so a matching attribute always replaces the member
                // name.
                switch (inWord)
                {
                    case Word.ShortName:
                        localisedValue = attribute.LocalisedShortName;
                        break;
                    case Word.Name:
                        localisedValue = attribute.LocalisedName;
                        break;
                    case Word.Description:
                        localisedValue = attribute.LocalisedDescription;
                        break;
                    case Word.Prompt:
                        localisedValue = attribute.LocalisedPrompt;
                        break;
                    case Word.GroupName:
                        localisedValue = attribute.LocalisedGroupName;
                        break;
                }
                // This break leaves the for loop itself, not only the switch, which is what stops
                // later attributes from being read.
                break;
            }
        }
        
        return localisedValue;
    }
}
