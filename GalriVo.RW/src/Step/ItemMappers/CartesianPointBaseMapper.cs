/*
 * Fixes the triple mapper to the CARTESIAN_POINT record, which may carry one to three coordinates.
 */
using GalriVo.RW.Express;

namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class CartesianPointBaseMapper<TItem> : TripleItemMapper<TItem> where TItem : class, new()
	{
		/// <summary>
		/// The single entry serves both GetSyntaxes and GetSyntax, so every item reports this one
		/// name.
		/// </summary>
		private static readonly string[] syntaxes = new[] { "CARTESIAN_POINT" };

		/// <inheritdoc />
		public override string[] GetSyntaxes() => syntaxes;

		/// <inheritdoc />
		protected override string GetSyntax(TItem inItem) => syntaxes[0];

		/// <inheritdoc />
		protected override int MinimumValueCount => 1;
	}
}
