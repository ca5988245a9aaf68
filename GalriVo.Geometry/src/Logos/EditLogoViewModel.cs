/*
 * View-model holder for a logo being edited; assigning a different logo makes that logo recompute
 * its ratio.
 */
using GalriVo.Base.UI.ViewModels;

namespace GalriVo.Geometry.Logos;

public sealed class EditLogoViewModel : ViewModel {
  private ILogo logo;
  public ILogo Logo {
    get {
      return logo;
    }
    set {
      if (logo == value) {
        return;
      }
      logo = value;
      logo.ComputeRatio();
    }
  }

  public EditLogoViewModel(string inTitle) : base(inTitle) {
    logo = null;
  }
}
