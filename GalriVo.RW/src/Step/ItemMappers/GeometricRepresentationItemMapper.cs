/*
 * Supplies the GEOMETRIC_REPRESENTATION_ITEM keyword and adds no parameters to those read and
 * written by RepresentationItemMapper.
 */
namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class GeometricRepresentationItemMapper<TItem> : RepresentationItemMapper<TItem> where TItem : class, new()
	{
		private static readonly string[] syntaxes = {
			"GEOMETRIC_REPRESENTATION_ITEM",
		};
		public override string[] GetSyntaxes()
		{
			return syntaxes;
		}

		protected override string GetSyntax(TItem inItem)
		{
			return syntaxes[0];
		}
	}
}
