using System;
using System.ComponentModel;

namespace GalriVo.Core.Attributes
{
    /// <summary>
    /// Defines a human readable description of the marked type.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class DescriptionAttribute : Attribute, IEquatable<DescriptionAttribute>
    {
        /// <summary>
        /// Holds the raw string from the constructor. Subclasses may overwrite it through
        /// DescriptionValue.
        /// </summary>
        private string description;

        /// <summary>
        /// Defines a default <see cref="DescriptionAttribute"/> with empty description.
        /// </summary>
        public static readonly DescriptionAttribute Default = new DescriptionAttribute();

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public virtual string Description
        {
            // Subclasses override this getter, for example to replace the raw value with a
            // localized one.
            get { return DescriptionValue; }
        }

        /// <summary>
        /// Gets or sets th description value.
        /// </summary>
        protected string DescriptionValue
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DescriptionAttribute"/> class.
        /// </summary>
        public DescriptionAttribute()
            : this(string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DescriptionAttribute"/> class.
        /// </summary>
        /// <param name="inDescription">The description.</param>
        public DescriptionAttribute(string inDescription)
        {
            // The parameterless constructor passes an empty string, so Default has an empty
            // description, not a null one.
            this.description = inDescription;
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            DescriptionAttribute other = obj as DescriptionAttribute;
            if (other == null)
            {
                return false;
            }

            return Equals(other);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // This throws if Description is null, for example when a null description was given or
            // a resource lookup found nothing.
            return Description.GetHashCode();
        }

        /// <inheritdoc/>
        public bool Equals(DescriptionAttribute other)
        {
            // This call derefs other with no null check, so a direct call with null throws. Only
            // the object overload guards against null.
            return string.Equals(Description, other.Description, System.StringComparison.CurrentCulture);
        }
    }
}
