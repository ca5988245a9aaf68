/*
 * Attaches a ColorParameterType to a field or property; the base class's name, description, icon
 * and Validate members all forward to the instance created here.
 */
using System;
using GalriVo.Base.Parameters.ParameterTypes;

namespace GalriVo.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class ColorParameterTypeAttribute : ParameterTypeAttribute
    {
        private readonly ColorParameterType parameterType;

        public ColorParameterType ColorParameterType => this.parameterType;

        #region Constructors

        public ColorParameterTypeAttribute()
        {
            this.parameterType = new ColorParameterType();
        }

        #endregion

        /// <summary>
        /// Must stay non-null, since every forwarding base member dereferences it.
        /// </summary>
        protected override IParameterType GetParameter()
        {
            return this.parameterType;
        }
    }
}
