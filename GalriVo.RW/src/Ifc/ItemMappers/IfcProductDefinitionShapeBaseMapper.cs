/*
 * Fixes the product definition shape keyword on top of the product representation mapper, leaving
 * the name, description and representation accessors to a concrete subclass.
 */
namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// プロダクト定義の形状に関するクラスの根本
    /// </summary>
    /// <typeparam name="TItem">プロダクト定義の形状</typeparam>
    /// <typeparam name="TIfcRepresentation">表現物proxy</typeparam>
    public abstract class IfcProductDefinitionShapeBaseMapper<TItem, TIfcRepresentation> : IfcProductRepresentationBaseMapper<TItem, TIfcRepresentation>
        where TItem : class, new()
        where TIfcRepresentation : class
    {
        private static readonly string[] syntaxes = { "IFCPRODUCTDEFINITIONSHAPE" };

        public override string[] GetSyntaxes() => syntaxes;
        protected override string GetSyntax(TItem inItem) => syntaxes[0];
    }
}
