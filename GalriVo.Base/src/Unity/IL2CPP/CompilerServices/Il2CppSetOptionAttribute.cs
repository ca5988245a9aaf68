using System;

namespace Unity.IL2CPP.CompilerServices
{
    /// <summary>
    /// Attribute which sets an IL2CPP code generation option on a class, a method or a property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
    public class Il2CppSetOptionAttribute : Attribute
    {
        /// <summary>
        /// The option to set.
        /// </summary>
        public Option Option { get; private set; }

        /// <summary>
        /// The value of the option.
        /// </summary>
        public object Value { get; private set; }

        /// <summary>
        /// Initialize a new instance of <see cref="Il2CppSetOptionAttribute"/> with an option and its value.
        /// </summary>
        /// <param name="option">The option to set.</param>
        /// <param name="value">The value of the option.</param>
        public Il2CppSetOptionAttribute(Option option, object value)
        {
            // Both values are stored as given; no check ties the value's type to the option, so
            // the reader of the attribute must interpret it.
            Option = option;
            Value = value;
        }
    }
}
