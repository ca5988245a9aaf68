using GalriVo.Base.Parameters.Validation;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    /// <summary>
    /// Describes an URL. Inherits from <see cref="StringParameterType"/>.
    /// </summary>
    public sealed class WebsiteParameterType : StringParameterType
    {
        /// <summary>
        /// Text must satisfy the URL pattern rule in addition to the string rules.
        /// </summary>
        public WebsiteParameterType()
        {
            Rules.Add(RegexValidationRule.IsUrl);
        }
    }
}
