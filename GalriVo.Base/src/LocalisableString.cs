using System;
using System.Reflection;

namespace GalriVo.Base
{
    /// <summary>
    /// A string that is either used as it is or, when ResourceType is set, names a public static
    /// string property of ResourceType whose value is the localized text.
    /// </summary>
    public class LocalisableString
    {
        #region Member variables

        /// <summary>
        /// Name of the property this string stands for, used in error messages.
        /// </summary>
        private readonly string propertyName;

        private string value;
        private Type resourceType;

        #endregion
        #region Properties

        public string Value
        {
            get => this.value;
            set => this.value = value;
        }

        public Type ResourceType
        {
            get => this.resourceType;
            set => this.resourceType = value;
        }

        #endregion
        #region Constructors

        public LocalisableString(string inPropertyName)
        {
            this.propertyName = inPropertyName;
        }

        public LocalisableString(LocalisableString inLocalisableString)
        {
            this.propertyName = inLocalisableString.propertyName;
            this.value = inLocalisableString.value;
            this.resourceType = inLocalisableString.resourceType;
        }

        #endregion
        #region Methods

        /// <summary>
        /// Returns Value when no ResourceType is set or Value is null; otherwise the value of the
        /// static property of ResourceType named Value.
        /// </summary>
        /// <exception cref="InvalidOperationException">ResourceType has no public static string
        /// property named Value.</exception>
        public string GetLocalizableValue()
        {
            if (this.resourceType == null || this.value == null)
                return this.value;

            PropertyInfo property = this.resourceType.GetProperty(this.value, BindingFlags.Public | BindingFlags.Static);
            if (property == null || property.PropertyType != typeof(string) || property.GetMethod == null)
                throw new InvalidOperationException(string.Format("Cannot get the localized value of {0}: {1} has no public static string property named {2}.", this.propertyName, this.resourceType.FullName, this.value));

            return (string)property.GetValue(null);
        }

        #endregion
    }
}
