using System;
using GalriVo.Base.Commands;

namespace GalriVo.Base.UI.Views
{
	/// <summary>
	/// <see cref="EventArgs"/> for view event.
	/// </summary>
	public class ViewEventArgs : EventArgs
	{
		// Constructors
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ViewEventArgs"/> class.
		/// </summary>
		public ViewEventArgs()
		{
			// Defaults to None when no outcome is supplied.
			Return = CommandReturns.None;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ViewEventArgs"/> class.
		/// </summary>
		/// <param name="inReturn">The command return.</param>
		public ViewEventArgs(CommandReturns inReturn)
		{
			Return = inReturn;
		}
		#endregion

		#region Fields

		/// <summary>
		/// The<see cref="CommandReturns"/>.
		/// </summary>
		public CommandReturns Return;
		#endregion
	}
}
