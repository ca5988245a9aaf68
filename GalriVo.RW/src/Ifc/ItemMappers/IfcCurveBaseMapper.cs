/*
 * Supplies the curve keyword; GetSyntax writes the single entry of syntaxes, and conic mappers
 * override both members with their own keyword.
 */
namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// 曲線を表す型
    /// </summary>
    /// <typeparam name="TItem">円錐曲線</typeparam>
    public abstract class IfcCurveBaseMapper<TItem> : IfcGeometricRepresentationItemBaseMapper<TItem>
        where TItem : class, new()
    {
        private static readonly string[] syntaxes = { "IFCCURVE" };

        public override string[] GetSyntaxes() => syntaxes;
        protected override string GetSyntax(TItem inItem) => syntaxes[0];
    }
}
