/*
 * Signature for handlers told a current document's modifying state changed.
 */
namespace GalriVo.Base.Documents {
	public delegate void CurrentDocumentIsModifyingChangedEventHandler(object sender, CurrentDocumentIsModifyingChangedEventArgs e);
}
