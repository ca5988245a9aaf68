/*
 * Lets an attribute hold a resource key and turn it into localized text the first time Description
 * is read. The lookup uses this assembly's Properties.Resources by default, or the public static
 * ResourceManager and Culture properties that TypeExtensions finds by reflection on the given
 * resources type. The localized text replaces the stored key, and a flag makes every later read
 * return it without another lookup.
 */
using GalriVo.Core.Extensions;
using System;
using System.Resources;

namespace GalriVo.Core.Attributes
{
    /// <summary>
    /// Defines an attribute with localized description.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = true)]
    public sealed class LocalisableDescriptionAttribute : DescriptionAttribute
    {
        /// <summary>
        /// When null, the getter falls back to this assembly's own Properties.Resources.
        /// </summary>
        private readonly Type resourcesType;
        /// <summary>
        /// Starts false. Once true, DescriptionValue holds the looked-up text rather than the key.
        /// </summary>
        private bool isLocalized;

        /// <summary>
        /// Initializes a new instance of the <see cref="LocalisableDescriptionAttribute"/> class.
        /// </summary>
        /// <param name="inDescription">The description.</param>
        /// <param name="inResourcesType">Type of the resources.</param>
        public LocalisableDescriptionAttribute(string inDescription, Type inResourcesType)
            : base(inDescription)
        {
            this.resourcesType = inResourcesType;
        }

        /// <inheritdoc/>
        public override string Description
        {
            get
            {
                if (this.isLocalized)
                {
                    return DescriptionValue;
                }

                // Default source. A Culture of null makes GetString use the thread's current UI
                // culture.
                ResourceManager _resources = Properties.Resources.ResourceManager;
                System.Globalization.CultureInfo _cultureInfo = Properties.Resources.Culture;
                if (this.resourcesType != null)
                {
                    // If the type declares no public static ResourceManager, this yields null and
                    // the key is kept as the description.
                    _resources = this.resourcesType.GetResourceManager();
                    _cultureInfo = this.resourcesType.GetCultureInfo();
                }

                // Set before the lookup, so the lookup runs at most once, even if GetString
                // throws.
                this.isLocalized = true;
                if (_resources != null)
                {
                    // Overwrites the key with the localized string; GetString returns null for a
                    // missing key, so the description then becomes null.
                    DescriptionValue = _resources.GetString(DescriptionValue, _cultureInfo);
                }

                return DescriptionValue;
            }
        }
    }
}
