/*
 * Supplies the CURVE keyword for curve mappers and adds no parameters to those of
 * GeometricRepresentationItemMapper.
 */
namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class CurveMapper<TItem> : GeometricRepresentationItemMapper<TItem> where TItem : class, new()
	{
		private static readonly string[] syntaxes = {
			"CURVE",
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
