using GalriVo.Base.Parameters.Validation;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    /// <summary>
    /// Describes a password string. Inherits from <see cref="StringParameterType"/>.
    /// </summary>
    public sealed class PasswordParameterType : StringParameterType
    {
        /// <summary>
        /// The strength rule comes after the base rules, so a password is validated as a string
        /// first.
        /// </summary>
        public PasswordParameterType()
        {
            MultiLines = false;
            Rules.Add(StrongPasswordValidationRule.IsStrongPassword);
        }
    }
}
