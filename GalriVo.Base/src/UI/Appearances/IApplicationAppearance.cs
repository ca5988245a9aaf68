using System.Collections.Generic;

namespace GalriVo.Base.UI.Appearances
{
    /// <summary>   Interface for application appearance. </summary>
    /// <seealso cref="T:GalriVo.Base.Types.IKnownObject"/>
    /// <seealso cref="T:GalriVo.Base.Types.ICloneable"/>
    public interface IApplicationAppearance : GalriVo.Base.Types.IKnownObject, GalriVo.Base.Types.ICloneable
    {
        /// <summary>   Gets or sets the reset. </summary>
        /// <value> The reset. </value>
        bool Reset { get; set; }

        /// <summary>   Gets a value indicating whether this object is empty. </summary>
        /// <value> True if this object is empty, false if not. </value>
        bool IsEmpty { get; }

        /// <summary>   Gets or sets the items. </summary>
        /// <value> The items. </value>
        List<GalriVo.Base.UI.Appearances.ItemAppearance> Items { get; set; }

        /// <summary>   Gets the given in user interface item identifier. </summary>
        /// <param name="inUiItemIdentifier">   Identifier for the in user interface item. </param>
        /// <returns>   An ItemAppearance. </returns>
        GalriVo.Base.UI.Appearances.ItemAppearance Get(string inUiItemIdentifier);

        /// <summary>   Gets the given in user interface item identifier. </summary>
        /// <typeparam name="TItemAppearance">  Type of the t item appearance. </typeparam>
        /// <param name="inUiItemIdentifier">   Identifier for the in user interface item. </param>
        /// <returns>   The TItemAppearance. </returns>
        TItemAppearance Get<TItemAppearance>(string inUiItemIdentifier) where TItemAppearance : GalriVo.Base.UI.Appearances.ItemAppearance;

        /// <summary>   Adds an or update. </summary>
        /// <param name="inItemAppearance"> The in item appearance. </param>
        void AddOrUpdate(GalriVo.Base.UI.Appearances.ItemAppearance inItemAppearance);
    }
}
