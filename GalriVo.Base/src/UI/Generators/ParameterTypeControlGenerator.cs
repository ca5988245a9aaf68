using System;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Base.Types;

namespace GalriVo.Base.UI.Generators
{
    /// <summary>
    /// Represents a base for parameter type control generator.
    /// </summary>
    public abstract class ParameterTypeControlGenerator<TParameterType> : IParameterTypeControlGenerator where TParameterType : IParameterType
    {
        #region Methods

        /// <summary>
        /// Generates the control from the specified parameter type.
        /// </summary>
        /// <param name="inParameterType">The parameter type.</param>
        /// <param name="inDataContext">The data context.</param>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <param name="inOptions">The options.</param>
        /// <returns>
        /// A control corresponding to the parameter type.
        /// </returns>
        public abstract object GenerateControlTyped(TParameterType inParameterType, object inDataContext, string inPropertyName, ControlGeneratorOptions inOptions);

        /// <summary>
        /// Generates the control from the specified parameter type.
        /// </summary>
        /// <param name="inSource">The parameter type.</param>
        /// <param name="inDataContext">The data context.</param>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <param name="inOptions">The options.</param>
        /// <returns>
        /// A control corresponding to the parameter type.
        /// </returns>
        public object GenerateControl(object inSource, object inDataContext, string inPropertyName, ControlGeneratorOptions inOptions)
        {
            // A source of another type yields null instead of throwing.
            if (inSource is TParameterType parameterType)
            {
                return GenerateControlTyped(parameterType, inDataContext, inPropertyName, inOptions);
            }

            return null;
        }

        #endregion Methods

        #region IAssociatedTypeProvider

        /// <summary>
        /// Gets the type associated with the instance.
        /// </summary>
        /// <value>
        /// The type associated.
        /// </value>
        public Type AssociatedType => typeof(TParameterType);

        /// <summary>
        /// Gets a value indicating whether this instance is available.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is available; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsAvailable => true;

        /// <summary>
        /// Gets the overrided types.
        /// </summary>
        /// <value>
        /// The overrided types.
        /// </value>
        public virtual Type[] OverridedTypes => null;

        #endregion IAssociatedTypeProvider
    }
}
