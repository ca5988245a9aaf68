/*
 * Supplies the geometric representation item keyword from the one-entry syntaxes array; curve
 * mappers derive from this class and override it with their own.
 */
namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// 位置情報に関する型
    /// </summary>
    /// <typeparam name="TItem">軸配置,直線等の位置情報</typeparam>
    public abstract class IfcGeometricRepresentationItemBaseMapper<TItem> : IfcRepresentationItemBaseMapper<TItem>
        where TItem : class, new()
    {
        private static readonly string[] syntaxes = { "IFCGEOMETRICREPRESENTATIONITEM" };

        public override string[] GetSyntaxes() => syntaxes;
        protected override string GetSyntax(TItem inItem) => syntaxes[0];
    }
}
