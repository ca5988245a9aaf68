/*
 * Sealed attribute attaching a PathParameterType to a field or property and forwarding a PathType
 * setting to it, besides the members inherited via StringParameterTypeAttribute.
 */
using System;
using GalriVo.Base.Parameters.ParameterTypes;

namespace GalriVo.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class PathParameterTypeAttribute : StringParameterTypeAttribute
    {
        private readonly PathParameterType parameterType;

        public PathParameterType PathParameterType => this.parameterType;

        /// <summary>
        /// Stored only on the wrapped object; set it as a named argument in the attribute usage.
        /// </summary>
        public PathType PathType
        {
            get => this.parameterType.PathType;
            set => this.parameterType.PathType = value;
        }

        #region Constructors

        public PathParameterTypeAttribute()
        {
            this.parameterType = new PathParameterType();
        }

        #endregion

        protected override IParameterType GetParameter()
        {
            return this.parameterType;
        }
    }
}
