namespace GalriVo.Base.Assets
{
	using System;

	/// <summary>
	/// The <see cref="T:System.EventArgs" /> raised when an asset server has been loaded.
	/// </summary>
	public class AssetsLoadedEventArgs : EventArgs
	{
		/// <summary>
		/// The <see cref="T:GalriVo.Base.Assets.IAssetsService"/>.
		/// </summary>
		public readonly IAssetsService Service;

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="inService">In service.</param>
		public AssetsLoadedEventArgs(IAssetsService inService)
		{
			// Stored as passed. The field is readonly, so handlers cannot swap the service.
			Service = inService;
		}
	}
}
