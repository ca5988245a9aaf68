/*
 * Plain view-model holder for a user name, an image file and a list of face references. All three
 * start as null until the caller sets them.
 */
using System.Collections.Generic;

using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.Storages;
using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.Logos;

public sealed class LogoViewModel : ViewModel {
  public string UserName { get; set; }

  public IStorageFile ImageFile { get; set; }

  public List<IFaceProviderReference> FaceReferences { get; set; }

  public LogoViewModel(string inTitle) : base(inTitle) {
    UserName = null;
    ImageFile = null;
    FaceReferences = null;
  }
}
