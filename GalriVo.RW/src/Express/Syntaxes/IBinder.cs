/*
 * Read-side counterpart of IExpressWriter. Mappers pass a parameter syntax with an Action<IBinder,
 * object, Syntax> callback to BindValue or BindReference. The remaining members look up items and
 * their parents and children by instance id. SyntaxExtensions.GetReferenceValue and
 * GetOptionalReferenceValue forward to BindValue.
 */
using System;
using System.Collections.Generic;

namespace GalriVo.RW.Express.Syntaxes
{
    /// <summary>
    /// Resolves values and references between the items of one express file while it is read.
    /// </summary>
    public interface IBinder
    {
        ExpressFormat Format { get; }
        IGeometrySimplifier GeometrySimplifier { get; }
        TValue Cast<TValue>(object inValue, Syntax inSyntax) where TValue : class;
        TValue TryCast<TValue>(object inValue, Syntax inSyntax) where TValue : class;
        /// <summary>
        /// The callback may run later, so a mapper must set the bound value inside inBindAction and
        /// not rely on it after BindValue returns.
        /// </summary>
        void BindValue(Syntax inSyntax, Action<IBinder, object, Syntax> inBindAction);
        void BindReference(int inId, Syntax inSyntax, Action<IBinder, object, Syntax> inBindAction);
        bool HasParentItems(int inId);
        IEnumerable<object> GetParentItems(int inId);
        IEnumerable<TItem> GetParentItems<TItem>(int inId) where TItem : class;
        TItem GetFirstParentItemOrDefault<TItem>(int inId, out int outId) where TItem : class;
        IList<Tuple<int, TItem>> GetParentTuples<TItem>(int inId) where TItem : class;
        void GetChildItems(int inId, bool inRecursive, HashSet<object> inSet);
        int GetChildId(int inId, object inChild);
        int GetId(object inItem);
    }
}
