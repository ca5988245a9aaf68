using GalriVo.Base.Parameters;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;

namespace GalriVo.Base.Editables
{
    /// <summary>
    /// An object held by an editable, with parameters, views and validation of its own (see
    /// <see cref="ObjectInEditable"/>).
    /// </summary>
    public interface IObjectInEditable : IInEditable, IParametersContainer, IViewProvider, IViewModelProvider, IValidatable, GalriVo.Base.Types.ICloneable, IEqualisable
    {
    }
}
