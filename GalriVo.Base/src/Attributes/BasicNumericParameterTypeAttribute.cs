/*
 * Attaches a BasicNumericParameterType to a field or property; everything the inherited attribute
 * members expose or validate is routed to that single object.
 */
using System;
using GalriVo.Base.Parameters.ParameterTypes;

namespace GalriVo.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class BasicNumericParameterTypeAttribute : NumericParameterTypeAttribute
    {
        private readonly BasicNumericParameterType parameterType;

        public BasicNumericParameterType BasicNumericParameterType => this.parameterType;

        #region Constructors

        /// <summary>
        /// C# assigns named attribute arguments only after this constructor returns, so the wrapped
        /// object already exists when their forwarding setters run.
        /// </summary>
        public BasicNumericParameterTypeAttribute()
        {
            this.parameterType = new BasicNumericParameterType();
        }

        #endregion

        protected override IParameterType GetParameter()
        {
            return this.parameterType;
        }
    }
}
