/*
 * Gives curve items the BOUNDED_CURVE keyword; reading and writing are inherited from CurveMapper,
 * and only the syntax name is supplied here.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class BoundedCurveMapper<TItem> : CurveMapper<TItem>
        where TItem : class, new()
    {
        static readonly string[] syntaxes = new string[] { "BOUNDED_CURVE" };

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
