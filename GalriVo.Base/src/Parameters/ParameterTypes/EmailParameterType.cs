/*
 * String parameter whose rules gain an email-address regex check as soon as it is constructed.
 */
using GalriVo.Base.Parameters.Validation;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    public sealed class EmailParameterType : StringParameterType
    {
        public EmailParameterType()
        {
            Rules.Add(RegexValidationRule.IsEmailAddress);
        }
    }
}
