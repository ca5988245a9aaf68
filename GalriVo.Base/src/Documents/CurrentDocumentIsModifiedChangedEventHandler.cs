/*
 * Signature for handlers told a current document's modified state changed.
 */
namespace GalriVo.Base.Documents {
	public delegate void CurrentDocumentIsModifiedChangedEventHandler(object sender, CurrentDocumentIsModifiedChangedEventArgs e);
}
