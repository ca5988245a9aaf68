/*
 * Subclasses ConfigurationViewModel, passing the title and configuration unchanged to its
 * constructor and overriding ManageUndoRedo so that it always returns false.
 */
namespace GalriVo.Geometry.Configurations
{
	using System.Diagnostics.CodeAnalysis;

	using GalriVo.Geometry.Documents;
	using GalriVo.Geometry.Properties;
	using GalriVo.Geometry.Scenes;
    using GalriVo.Geometry.Shapes;


	/// <summary>
	/// AddConfigurationViewModel
	/// </summary>
	public sealed class AddConfigurationViewModel : ConfigurationViewModel
	{
		protected override bool ManageUndoRedo
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Adds no state of its own, so all setup happens in the base constructor.
		/// </summary>
		public AddConfigurationViewModel(string inTitle, Configuration inConfiguration) : base(inTitle, inConfiguration) { }
	}
}
