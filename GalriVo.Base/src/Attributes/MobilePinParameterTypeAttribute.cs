/*
 * Sealed attribute that attaches a MobilePinParameterType to a field or property and forwards a
 * regex pattern string to it.
 */
using System;
using GalriVo.Base.Parameters.ParameterTypes;

namespace GalriVo.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class MobilePinParameterTypeAttribute : StringParameterTypeAttribute
    {
        private readonly MobilePinParameterType parameterType;

        public MobilePinParameterType MobilePinParameterType => this.parameterType;

        /// <summary>
        /// Plain string pass-through; the pattern is held by the same object the inherited Validate
        /// method delegates to.
        /// </summary>
        public string Regex
        {
            get => this.parameterType.Regex;
            set => this.parameterType.Regex = value;
        }

        #region Constructors

        public MobilePinParameterTypeAttribute()
        {
            this.parameterType = new MobilePinParameterType();
        }

        #endregion

        protected override IParameterType GetParameter()
        {
            return this.parameterType;
        }
    }
}
