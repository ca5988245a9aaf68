using System;
using System.Collections.Generic;
using GalriVo.Base.Types;

namespace GalriVo.Base.UI.Generators
{
    /// <summary>
    /// Represents the base <see cref="IControlGeneratorFactory"/> implementation.
    /// </summary>
    public class ControlGeneratorFactory : AssociatedTypeInstancesFactory<IControlGenerator>, IControlGeneratorFactory
    {
        /// <summary>
        /// Gets all controls generator.
        /// </summary>
        /// <returns>
        /// All control generator.
        /// </returns>
        public virtual List<IControlGenerator> GetAllControlGenerators()
        {
            return ItemList;
        }

        /// <summary>
        /// Gets the control generator corresponding to the specified type.
        /// </summary>
        /// <param name="inType">The type.</param>
        /// <returns>
        /// The control generator.
        /// </returns>
        public virtual IControlGenerator GetControlGenerator(Type inType)
        {
            // Looked up by the runtime type of the source; the false argument is passed to the
            // base lookup unchanged.
            return GetByAssociatedType(inType, false);
        }

        /// <summary>
        /// Generates the control.
        /// </summary>
        /// <param name="inSource">The source.</param>
        /// <param name="inDataContext">The data context.</param>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <param name="inOptions">The options.</param>
        /// <returns>
        /// A control corresponding to the source element.
        /// </returns>
        public virtual object GenerateControl(object inSource, object inDataContext, string inPropertyName, ControlGeneratorOptions inOptions)
        {
            // inSource must not be null, because its runtime type is read here.
            var generator = GetControlGenerator(inSource.GetType());
            if (generator == null)
            {
                // A missing generator gives null, the same as a generator that rejects the source.
                return null;
            }

            return generator.GenerateControl(inSource, inDataContext, inPropertyName, inOptions);
        }
    }
}
