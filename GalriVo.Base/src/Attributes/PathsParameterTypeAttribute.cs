/*
 * Sealed extension of the concatenated-string attribute that wraps a PathsParameterType and
 * forwards a PathType setting to it.
 */
using System;
using GalriVo.Base.Parameters.ParameterTypes;

namespace GalriVo.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class PathsParameterTypeAttribute : ConcatenatedStringParameterTypeAttribute
    {
        private readonly PathsParameterType parameterType;

        public PathsParameterType PathsParameterType => this.parameterType;

        public PathType PathType
        {
            get => this.parameterType.PathType;
            set => this.parameterType.PathType = value;
        }

        #region Constructors

        public PathsParameterTypeAttribute()
        {
            this.parameterType = new PathsParameterType();
        }

        #endregion

        /// <summary>
        /// Overriding again makes the inherited ParameterTypeAttribute members act on the
        /// PathsParameterType, not on the object the concatenated-string constructor built.
        /// </summary>
        protected override IParameterType GetParameter()
        {
            return this.parameterType;
        }
    }
}
