using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;
using static GalriVo.RW.Express.Syntaxes.SyntaxExtensions;

namespace GalriVo.RW.Step.ItemMappers
{
    /// <summary>
    /// Internal mapper binding the RGB colour entity to Items.ColourRgb through name and three
    /// colour components.
    /// </summary>
    internal class ColourRgbMapper : ColourRgbBaseMapper<Items.ColourRgb>
    {
        #region Methods
        /// <summary>
        /// Saves as an instance the name in the specified element.
        /// </summary>
        /// <param name="inItem">The element to fill.</param>
        /// <param name="inName">Saved name.</param>
        protected override void SetName(Items.ColourRgb inItem, string inName)
        {
            inItem.Name = inName;
        }

        /// <summary>
        /// When overridden in a derived class, saves the "red", "green" and "blue" values to the
        /// specified element.
        /// </summary>
        /// <param name="inItem">The element to fill.</param>
        /// <param name="inR">Red value between 0 and 1.</param>
        /// <param name="inG">Green value between 0 and 1.</param>
        /// <param name="inB">Blue value between 0 and 1.</param>
        protected override void SetRGB(Items.ColourRgb inItem, double inR, double inG, double inB)
        {
            // The components are stored as read, with no check against the 0 to 1 range stated for
            // them.
            inItem.Red = inR;
            inItem.Green = inG;
            inItem.Blue = inB;
        }

        /// <summary>
        /// Gets the The name (identification information) that is saved in the specified element.
        /// </summary>
        /// <param name="inItem">The element to read.</param>
        /// <returns>An instance of type System.String.</returns>
        protected override string GetName(Items.ColourRgb inItem)
        {
            return inItem.Name;
        }

        /// <summary>
        /// When overridden in a derived class, gets the "red" value that is saved in the specified element.
        /// </summary>
        /// <param name="inItem">The element to read.</param>
        /// <returns>An instance of type System.Double.</returns>
        protected override double GetR(Items.ColourRgb inItem)
        {
            // Returned unchanged. Any scaling between the file and the item happens outside this
            // mapper.
            return inItem.Red;
        }

        /// <summary>
        /// When overridden in a derived class, gets the "green" value that is saved in the specified element.
        /// </summary>
        /// <param name="inItem">The element to read.</param>
        /// <returns>An instance of type System.Double.</returns>
        protected override double GetG(Items.ColourRgb inItem)
        {
            // Returned unchanged, as with red.
            return inItem.Green;
        }

        /// <summary>
        /// When overridden in a derived class, gets the "blue" value that is saved in the specified element.
        /// </summary>
        /// <param name="inItem">The element to read.</param>
        /// <returns>An instance of type System.Double.</returns>
        protected override double GetB(Items.ColourRgb inItem)
        {
            // Returned unchanged, as with red.
            return inItem.Blue;
        }
        #endregion
    }
}
