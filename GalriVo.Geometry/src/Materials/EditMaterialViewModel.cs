/*
 * A titled view model that holds the material being edited, starting out with none.
 */
using GalriVo.Base.UI.ViewModels;

namespace GalriVo.Geometry.Materials
{
    public sealed class EditMaterialViewModel : ViewModel
    {
        public IMaterial Material { get; set; }


        public EditMaterialViewModel(string inTitle) : base(inTitle)
        {
            Material = null;
        }
    }
}
