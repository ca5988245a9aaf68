/*
 * A string parameter type whose constructor adds the shared IP-address regex rule to its
 * validation rules.
 */
using GalriVo.Base.Parameters.Validation;

namespace GalriVo.Base.Parameters.ParameterTypes
{
#region public sealed class IpAddressParameterType

    public sealed class IpAddressParameterType : StringParameterType
    {
        public IpAddressParameterType()
        {
            Rules.Add(RegexValidationRule.IsIpAddress);
        }
    }

#endregion
}
