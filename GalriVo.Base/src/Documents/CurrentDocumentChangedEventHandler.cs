/*
 * Signature for handlers told that the current document changed.
 */
namespace GalriVo.Base.Documents {
	public delegate void CurrentDocumentChangedEventHandler(object sender, CurrentDocumentChangedEventArgs e);
}
