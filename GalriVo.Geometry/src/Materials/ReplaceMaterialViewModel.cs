using GalriVo.Base.UI.ViewModels;

namespace GalriVo.Geometry.Materials
{
    /// <summary>
    /// This view model presents the properties of ReplaceMaterialCommand editing.
    /// </summary>
    public sealed class ReplaceMaterialViewModel : ViewModel
    {
        #region Properties 
        /// <summary>
        /// Material to replace.
        /// </summary>
        public IMaterial MaterialToReplace { get; set; }

        /// <summary>
        /// New material.
        /// </summary>
        public IMaterial NewMaterial { get; set; }
        #endregion

        #region Constructors
        public ReplaceMaterialViewModel(string inTitle)
            : base(inTitle)
        {
            // Both start null; Accept cancels if MaterialToReplace is still null.
            this.MaterialToReplace = null;
            this.NewMaterial = null;
        }
        #endregion
    } // End of ReplaceMaterialViewModel
} // End of GalriVo.Geometry.Materials namespace
