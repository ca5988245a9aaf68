/*
 * Attaches a HygrometryParameterType to a field or property and forwards a Hygrometry unit to it,
 * on top of the numeric and shared members it inherits.
 */
using System;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Base.Parameters.Units;

namespace GalriVo.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class HygrometryParameterTypeAttribute : NumericParameterTypeAttribute
    {
        private readonly HygrometryParameterType parameterType;

        public HygrometryParameterType HygrometryParameterType => this.parameterType;

        /// <summary>
        /// Read and written straight on the wrapped object; the attribute keeps no copy of the
        /// unit.
        /// </summary>
        public Hygrometry Unit
        {
            get => this.parameterType.Unit;
            set => this.parameterType.Unit = value;
        }

        #region Constructors

        public HygrometryParameterTypeAttribute()
        {
            this.parameterType = new HygrometryParameterType();
        }

        #endregion

        protected override IParameterType GetParameter()
        {
            return this.parameterType;
        }
    }
}
