/*
 * Sealed attribute attaching a WebsiteParameterType to a field or property; it adds no settings,
 * so only the string base class and ParameterTypeAttribute members, forwarded through
 * GetParameter, configure it.
 */
using System;
using GalriVo.Base.Parameters.ParameterTypes;

namespace GalriVo.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class WebsiteParameterTypeAttribute : StringParameterTypeAttribute
    {
        private readonly WebsiteParameterType parameterType;

        public WebsiteParameterType WebsiteParameterType => this.parameterType;

        #region Constructors

        public WebsiteParameterTypeAttribute()
        {
            this.parameterType = new WebsiteParameterType();
        }

        #endregion

        protected override IParameterType GetParameter()
        {
            return this.parameterType;
        }
    }
}
