/*
 * Attaches a StringListParameterType to a field or property and forwards a separator character to
 * it, next to the shared settings from ParameterTypeAttribute.
 */
using System;
using GalriVo.Base.Parameters.ParameterTypes;

namespace GalriVo.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class StringListParameterTypeAttribute : ParameterTypeAttribute
    {
        private readonly StringListParameterType parameterType;

        public StringListParameterType StringListParameterType => this.parameterType;

        /// <summary>
        /// Set as a named argument, e.g. Separator = ','; the attribute keeps no copy, so reads
        /// return the wrapped object's value.
        /// </summary>
        public char Separator
        {
            get => this.parameterType.Separator;
            set => this.parameterType.Separator = value;
        }

        #region Constructors

        public StringListParameterTypeAttribute()
        {
            this.parameterType = new StringListParameterType();
        }

        #endregion

        protected override IParameterType GetParameter()
        {
            return this.parameterType;
        }
    }
}
