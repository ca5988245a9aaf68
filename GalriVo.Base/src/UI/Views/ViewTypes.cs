using System.Runtime.CompilerServices;
using GalriVo.Base.Editables;
using GalriVo.Base.UI.ViewModels;

namespace GalriVo.Base.UI.Views
{
	/// <summary>
	/// Extension class for <see cref="ViewCreationOptions"/>.
	/// </summary>
	public static class ViewCreationOptionsExtensions
	{
		// Methods
		#region Methods

		/// <summary>
		/// Gets if contains a specific <see cref="ViewCreationOptions"></see>.
		/// </summary>
		/// <param name="inViewCreationOptions">The view creation options.</param>
		/// <param name="inToCheck">The options to check.</param>
		/// <returns>True if contained, false otherwise.</returns>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool Contains(this ViewCreationOptions inViewCreationOptions, ViewCreationOptions inToCheck)
		{
			// True only when every flag in inToCheck is set. A None value to check is always
			// contained.
			return (inViewCreationOptions & inToCheck) == inToCheck;
		}
		#endregion
	}
}
