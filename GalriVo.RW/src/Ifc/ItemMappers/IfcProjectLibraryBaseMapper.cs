/*
 * Sets the project library keyword on the same context mapper used for projects, so a library
 * carries the same attributes and differs only in the keyword a concrete subclass inherits.
 */
namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// プロジェクトライブラリを扱うクラスの基本
    /// </summary>
    /// <typeparam name="TItem">プロジェクトライブラリ</typeparam>
    /// <typeparam name="TIfcOwnerHistory">所有者の歴史proxy</typeparam>
    /// <typeparam name="TIfcRepresentationContext">表示の文脈proxy</typeparam>
    /// <typeparam name="TIfcUnitAssignment">単位割当て</typeparam>
    public abstract class IfcProjectLibraryBaseMapper<TItem, TIfcOwnerHistory, TIfcRepresentationContext, TIfcUnitAssignment> : IfcContextBaseMapper<TItem, TIfcOwnerHistory, TIfcRepresentationContext, TIfcUnitAssignment>
        where TItem : class, new()
        where TIfcOwnerHistory : class
        where TIfcRepresentationContext : class
        where TIfcUnitAssignment : class
    {
        /// <summary>
        /// This single entry is what GetSyntax returns for every library item written.
        /// </summary>
        private static readonly string[] syntaxes = { "IFCPROJECTLIBRARY" };

        public override string[] GetSyntaxes() => syntaxes;
        protected override string GetSyntax(TItem inItem) => syntaxes[0];
    }
}
