using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.Items
{
    /// <summary>
	/// Class representing a STEP entity of the type SURFACE_STYLE_USAGE.
	/// </summary>
    public class SurfaceStyleUsage : PresentationStyleSelect
    {
        #region Constructor

        public SurfaceStyleUsage()
            : base()
        {
            // Styles apply to the positive side unless another side is set.
            Side = SurfaceSide.Positive;
            // The style stays null until it is assigned, so readers must check for it.
            Style = null;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The side of the surface the style applies to.
        /// </summary>
        public SurfaceSide Side { get; set; }

        /// <summary>
        /// Represents the three alternative ways of styling the positive, the negative, or both sides of a surface together.
        /// Since in this version of the specification there are no colour specifications for finite surface modelling types,  
        /// the SURFACE_STYLES can only be a distributed version, leaving the definition of the style to ELEMENT_STYLES. 
        /// (see defined type surface_side_style_select)
        /// </summary>
        public SurfaceSideStyleSelect Style { get; set; }

        #endregion
    }
}
