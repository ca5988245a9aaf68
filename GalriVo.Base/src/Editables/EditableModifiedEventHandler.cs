/*
 * Signature for handlers told that an editable object was modified.
 */
namespace GalriVo.Base.Editables {
	public delegate void EditableModifiedEventHandler(IEditable sender, EditableModifiedEventArgs e);
}
