/*
 * Sealed attribute attaching a PasswordParameterType to a field or property; the string base class
 * and ParameterTypeAttribute act on it through the GetParameter override.
 */
using System;
using GalriVo.Base.Parameters.ParameterTypes;

namespace GalriVo.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class PasswordParameterTypeAttribute : StringParameterTypeAttribute
    {
        private readonly PasswordParameterType parameterType;

        public PasswordParameterType PasswordParameterType => this.parameterType;

        #region Constructors

        /// <summary>
        /// Named attribute arguments are applied after this constructor, so the object must be
        /// created here.
        /// </summary>
        public PasswordParameterTypeAttribute()
        {
            this.parameterType = new PasswordParameterType();
        }

        #endregion

        protected override IParameterType GetParameter()
        {
            return this.parameterType;
        }
    }
}
