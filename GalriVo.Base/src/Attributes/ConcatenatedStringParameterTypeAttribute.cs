/*
 * Attaches a ConcatenatedStringParameterType to a field or property and lets attribute usages set
 * its separator, alongside whatever the string base class forwards.
 */
using System;
using GalriVo.Base.Parameters.ParameterTypes;

namespace GalriVo.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class ConcatenatedStringParameterTypeAttribute : StringParameterTypeAttribute
    {
        private readonly ConcatenatedStringParameterType parameterType;

        public ConcatenatedStringParameterType ConcatenatedStringParameterType => this.parameterType;

        /// <summary>
        /// Usable as a named argument, e.g. Separator = ';'; the value is stored on the object
        /// created in the constructor, not in the attribute itself.
        /// </summary>
        public char Separator
        {
            get => this.parameterType.Separator;
            set => this.parameterType.Separator = value;
        }

        #region Constructors

        public ConcatenatedStringParameterTypeAttribute()
        {
            this.parameterType = new ConcatenatedStringParameterType();
        }

        #endregion

        protected override IParameterType GetParameter()
        {
            return this.parameterType;
        }
    }
}
