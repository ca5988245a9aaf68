/*
 * An editable that wraps another editable, exposing the wrapped instance so callers can reach the
 * object being decorated.
 */
using GalriVo.Base.Parameters;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;

namespace GalriVo.Base.Editables {
	public interface IEditableDecorator : IEditable {
		IEditable DecoratedEditable { get; }
	}
}
