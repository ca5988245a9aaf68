/*
 * Sets the project keyword on the context mapper, which takes the owner history, representation
 * context and unit assignment types; a concrete project mapper supplies the accessors for the
 * item's attributes.
 */
namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// プロジェクトを表すクラスの根本
    /// </summary>
    /// <typeparam name="TItem">プロジェクト</typeparam>
    /// <typeparam name="TIfcOwnerHistory">所有者の歴史proxy</typeparam>
    /// <typeparam name="TIfcRepresentationContext">表示の文脈proxy</typeparam>
    /// <typeparam name="TIfcUnitAssignment">単位割当て</typeparam>
    public abstract class IfcProjectBaseMapper<TItem, TIfcOwnerHistory, TIfcRepresentationContext, TIfcUnitAssignment> : IfcContextBaseMapper<TItem, TIfcOwnerHistory, TIfcRepresentationContext, TIfcUnitAssignment>
        where TItem : class, new()
        where TIfcOwnerHistory : class
        where TIfcRepresentationContext : class
        where TIfcUnitAssignment : class
    {
        /// <summary>
        /// This single entry is what GetSyntax returns for every item written by this mapper.
        /// </summary>
        private static readonly string[] syntaxes = { "IFCPROJECT" };

        public override string[] GetSyntaxes() => syntaxes;
        protected override string GetSyntax(TItem inItem) => syntaxes[0];
    }
}
