/*
 * Stores display metadata for an item: five localisable texts (short name, name, description,
 * prompt, group name), an embedded icon resource, a resource type for localisation, two optional
 * auto-generation flags and an optional order. Each text lives in a LocalisableString that is
 * created once and never replaced. Setting ResourceType hands the same type to all five texts, so
 * their localised lookups share one resource source. The non-nullable properties hide unset
 * optional values behind defaults, while the Get methods return the raw nullable values, so
 * callers can tell "not set" from an explicit value.
 */
using System;
using System.IO;
using System.Reflection;
using GalriVo.Base.Attributes;

namespace GalriVo.Base.Parameters
{
    /// <summary>
    /// Class <see cref="LocalisableDescription"/>.
    /// </summary>
    public class LocalisableDescription : ILocalisableDescription
    {
        #region Member variables

        /// <summary>
        /// Readonly: the property setters change Value inside these objects and never replace them,
        /// so the ResourceType already set on them is kept.
        /// </summary>
        private readonly LocalisableString shortName;
        private readonly LocalisableString name;
        private readonly LocalisableString description;
        private readonly LocalisableString prompt;
        private readonly LocalisableString groupName;

        private Assembly iconResourceAssembly;
        private string iconResourceName;

        private Type resourceType;

        private bool? autoGenerateField;
        private bool? autoGenerateFilter;

        private int? order;

        #endregion
        #region Properties

        /// <inheritdoc />
        public string ShortName
        {
            // Returns the raw stored text; GetShortName returns the localised form instead.
            get => this.shortName.Value;
            set
            {
                if (this.shortName.Value == value)
                    return;
                this.shortName.Value = value;
            }
        }

        /// <inheritdoc />
        public string Name
        {
            get => this.name.Value;
            set
            {
                if (this.name.Value == value)
                    return;
                this.name.Value = value;
            }
        }

        /// <inheritdoc />
        public string Description
        {
            get => this.description.Value;
            set
            {
                if (this.description.Value == value)
                    return;
                this.description.Value = value;
            }
        }

        /// <inheritdoc />
        public string Prompt
        {
            get => this.prompt.Value;
            set
            {
                if (this.prompt.Value == value)
                    return;
                this.prompt.Value = value;
            }
        }

        /// <inheritdoc />
        public string GroupName
        {
            get => this.groupName.Value;
            set
            {
                if (this.groupName.Value == value)
                    return;
                this.groupName.Value = value;
            }
        }

        /// <inheritdoc />
        public Assembly IconResourceAssembly
        {
            get => this.iconResourceAssembly;
            set => this.iconResourceAssembly = value;
        }

        /// <inheritdoc />
        public Type IconResourceAssemblyType
        {
            get => this.iconResourceAssembly.GetType();
            // Only the assembly of the given type is kept; a null type throws here.
            set => this.iconResourceAssembly = value.GetTypeInfo().Assembly;
        }

        /// <inheritdoc />
        public string IconResourceName
        {
            get => this.iconResourceName;
            set => this.iconResourceName = value;
        }

        /// <inheritdoc />
        public virtual Type ResourceType
        {
            get => this.resourceType;
            set
            {
                // An unchanged type returns early, so the five texts are not updated again.
                if (this.resourceType == value)
                    return;

                this.resourceType = value;

                // All five texts must share the same resource type, so any new localisable text
                // field has to be added to this list as well.
                this.shortName.ResourceType = value;
                this.name.ResourceType = value;
                this.description.ResourceType = value;
                this.prompt.ResourceType = value;
                this.groupName.ResourceType = value;
            }
        }

        /// <inheritdoc />
        public bool AutoGenerateField
        {
            // An unset flag reads as false here, while GetAutoGenerateField still returns null for
            // it.
            get => this.autoGenerateField ?? false;
            set => this.autoGenerateField = value;
        }

        /// <inheritdoc />
        public bool AutoGenerateFilter
        {
            get => this.autoGenerateFilter ?? false;
            set => this.autoGenerateFilter = value;
        }

        /// <inheritdoc />
        public int Order
        {
            // An unset order reads as int.MaxValue, so in an ascending sort an item with no order
            // comes after one with Order 5.
            get => this.order ?? int.MaxValue;
            set => this.order = value;
        }

        #endregion
        #region Constructors

        /// <inheritdoc />
        public LocalisableDescription()
        {
            // Each LocalisableString is created with the name of the property it backs.
            this.shortName = new LocalisableString(nameof(ShortName));
            this.name = new LocalisableString(nameof(Name));
            this.description = new LocalisableString(nameof(Description));
            this.prompt = new LocalisableString(nameof(Prompt));
            this.groupName = new LocalisableString(nameof(GroupName));
            
            // The default icon is looked up in the assembly that defines the runtime type of this
            // instance. For a subclass from another assembly the fixed resource name may be absent
            // there, and GetManifestResourceStream then returns null.
            this.iconResourceAssembly = this.GetType().GetTypeInfo().Assembly;
            this.iconResourceName = "GalriVo.Base.Images.underconstruction.black.ico";

            this.resourceType = null;

            this.autoGenerateField = null;
            this.autoGenerateFilter = null;

            this.order = null;
        }

        #endregion
        #region Methods

        /// <inheritdoc />
        public string GetShortName()
        {
            // Falls back to the localised name when the short name's localisable value is null, so
            // a description with only Name set still yields a short name.
            return this.shortName.GetLocalizableValue() ?? this.GetName();
        }

        /// <inheritdoc />
        public string GetName()
        {
            return this.name.GetLocalizableValue();
        }

        /// <inheritdoc />
        public string GetDescription()
        {
            return this.description.GetLocalizableValue();
        }

        /// <inheritdoc />
        public string GetPrompt()
        {
            return this.prompt.GetLocalizableValue();
        }

        /// <inheritdoc />
        public string GetGroupName()
        {
            return this.groupName.GetLocalizableValue();
        }

        /// <inheritdoc />
        public Stream GetIcon()
        {
            // Returns null instead of throwing when either the assembly or the resource name is
            // missing; a returned stream belongs to the caller, who must dispose it.
            if (this.iconResourceAssembly == null || string.IsNullOrEmpty(this.iconResourceName))
                return null;

            return this.iconResourceAssembly.GetManifestResourceStream(this.iconResourceName);
        }

        /// <inheritdoc />
        public bool? GetAutoGenerateField()
        {
            // Returns the stored nullable flag, null when it was never set; the AutoGenerateField
            // property reads false in that case.
            return this.autoGenerateField;
        }

        /// <inheritdoc />
        public bool? GetAutoGenerateFilter()
        {
            return this.autoGenerateFilter;
        }

        /// <inheritdoc />
        public int? GetOrder()
        {
            return this.order;
        }

        /// <inheritdoc />
        public string LocalisedShortName => this.GetShortName();

        /// <inheritdoc />
        public string LocalisedName => this.GetName();

        /// <inheritdoc />
        public string LocalisedDescription => this.GetDescription();

        /// <inheritdoc />
        public string LocalisedPrompt => this.GetPrompt();

        /// <inheritdoc />
        public string LocalisedGroupName => this.GetGroupName();

        #endregion
    }
}
