using System.Globalization;
using System.Reflection;
using System.Resources;

namespace GalriVo.Core.Extensions
{
    /// <summary>
    /// Helper methods on Type
    /// </summary>
    public static class TypeExtensions
    {
        /// <summary>
        /// Gets the resource manager from static properties named ResourceManager.
        /// </summary>
        /// <param name="inType">Type of the in.</param>
        /// <returns>ResourceManager.</returns>
        public static ResourceManager GetResourceManager(this System.Type inType)
        {
            // Only properties declared on this exact type are searched; inherited ones are not
            // found.
            foreach (System.Reflection.PropertyInfo info in inType.GetTypeInfo().DeclaredProperties)
            {
                if (info.Name != "ResourceManager")
                {
                    continue;
                }

                // A property must have a public static getter to be used. Instance properties
                // would need a target, and GetValue(null) cannot give one.
                if (!info.GetMethod.IsStatic ||
                    !info.GetMethod.IsPublic)
                {
                    continue;
                }

                // The first matching property wins. If its value is not a ResourceManager, the
                // result is null.
                return info.GetValue(null) as ResourceManager;
            }

            // Null means no suitable property exists, and callers must handle that.
            return null;
        }

        /// <summary>
        /// Gets the culture information from static properties named Culture.
        /// </summary>
        /// <param name="inType">Type of the in.</param>
        /// <returns>CultureInfo.</returns>
        public static CultureInfo GetCultureInfo(this System.Type inType)
        {
            foreach (System.Reflection.PropertyInfo info in inType.GetTypeInfo().DeclaredProperties)
            {
                if (info.Name != "Culture")
                {
                    continue;
                }

                // The same public static getter check as for ResourceManager applies here.
                if (!info.GetMethod.IsStatic ||
                    !info.GetMethod.IsPublic)
                {
                    continue;
                }

                // A Culture property that is unset returns null. A null culture makes resource
                // lookup fall back to the current UI culture.
                return info.GetValue(null) as CultureInfo;
            }

            return null;
        }
    }
}
