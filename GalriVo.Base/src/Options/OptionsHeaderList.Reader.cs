using GalriVo.Base.RW.Serializers;

namespace GalriVo.Base.Options
{
	public partial class OptionsHeaderList
	{
		/// <summary>
		/// Reads the reset flag. The headers themselves are stored through the data contract
		/// (see <see cref="OptionsManager"/>'s format), so the list starts empty here.
		/// </summary>
		/// <param name="inReader">The reader.</param>
		public OptionsHeaderList(IReader inReader)
			: this()
		{
			Reset = inReader.ReadBool(nameof(Reset));
		}
	}
}
