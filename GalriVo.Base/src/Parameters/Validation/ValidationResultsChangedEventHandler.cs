using GalriVo.Base.Editables;

namespace GalriVo.Base.Parameters.Validation
{
	/// <summary>
	/// Defines a validation results changed event handler.
	/// </summary>
	/// <param name="inSender">Event sender.</param>
	/// <param name="inE">Event data.</param>
	public delegate void ValidationResultsChangedEventHandler(object inSender, ValidationResultsChangedEventArgs inE);
}
