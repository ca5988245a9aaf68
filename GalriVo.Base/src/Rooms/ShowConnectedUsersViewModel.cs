using GalriVo.Base.Commands;
using GalriVo.Base.UI;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.Context;
using GalriVo.Base.Data;

namespace GalriVo.Base.Rooms
{
  /// <summary>
  /// Define the <see cref="IViewModel "/> that format the <see cref="ShowConnectedUsersCommand "/>.
  /// </summary>
  public sealed class ShowConnectedUsersViewModel :
    ViewModel
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ShowConnectedUsersViewModel "/> class.
    /// </summary>
    public ShowConnectedUsersViewModel()      
      : base()
    {
    }

    #endregion
  }
}
