using System;
using GalriVo.Base.Types;
using GalriVo.Base.UI.Visuals;

namespace GalriVo.Base.UI.Generators
{
    /// <summary>
    /// Represents a base for visual control generator.
    /// </summary>
    /// <typeparam name="TVisual">The type of the visual.</typeparam>
    public abstract class VisualControlGenerator<TVisual> : IVisualControlGenerator where TVisual : IVisual
    {
        #region Methods

        /// <summary>
        /// Generates the control from the specified visual type.
        /// </summary>
        /// <param name="inVisual">The visual.</param>
        /// <param name="inDataContext">The data context.</param>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <param name="inOptions">The options.</param>
        /// <returns>A control corresponding to the visual.</returns>
        public abstract object GenerateControlTyped(TVisual inVisual, object inDataContext, string inPropertyName, ControlGeneratorOptions inOptions);

        /// <summary>
        /// Generates the control from the specified visual.
        /// </summary>
        /// <param name="inSource">The visual.</param>
        /// <param name="inDataContext">The data context.</param>
        /// <param name="inPropertyName">Name of the property.</param>
        /// <param name="inOptions">The options.</param>
        /// <returns>
        /// A control corresponding to the visual.
        /// </returns>
        public object GenerateControl(object inSource, object inDataContext, string inPropertyName, ControlGeneratorOptions inOptions)
        {
            // A source of another type yields null instead of throwing, so callers must handle a
            // null control.
            if (inSource is TVisual visual)
            {
                return GenerateControlTyped(visual, inDataContext, inPropertyName, inOptions);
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
        public Type AssociatedType => typeof(TVisual);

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
