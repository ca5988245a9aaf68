/*
 * Signature for handlers told a current document's read-only state changed.
 */
namespace GalriVo.Base.Documents {
	public delegate void CurrentDocumentIsReadOnlyChangedEventHandler(object sender, CurrentDocumentIsReadOnlyChangedEventArgs e);
}
