namespace GalriVo.Network.Mettings
{
	/// <summary>
	/// Kind of a macro recorded in a meeting (<see cref="MacroMeetingBase"/>).
	/// </summary>
	/// <remarks>
	/// The server records block and table manipulations under their own names, while
	/// <see cref="MacroMeetingBase.CreateMacroAction"/> builds only Normal and Repository macros: the two
	/// pairs share their values.
	/// </remarks>
	public enum MacroType : byte
	{
		/// <summary>
		/// A macro carried as a byte buffer (<see cref="MacroMeeting"/>).
		/// </summary>
		Normal = 0,

		/// <summary>
		/// A macro carried as a string (<see cref="MacroRepositoryMeeting"/>).
		/// </summary>
		Repository = 1,

		/// <summary>
		/// Block manipulation, recorded as a <see cref="Normal"/> macro.
		/// </summary>
		BlockManutilate = Normal,

		/// <summary>
		/// Table manipulation, recorded as a <see cref="Repository"/> macro.
		/// </summary>
		TableManutilate = Repository,
	}
}
