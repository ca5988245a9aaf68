/*
 * A mapper links the express keywords it lists in GetSyntaxes to the CLR type from GetItemType.
 * Reading goes through InstanciateItem and ReadItem, or InstanciateAndReadItem, with an IBinder
 * and the parameter list. Writing goes through WriteItem with an IExpressWriter. ApplyUnits and
 * AfterReadingFile also get the instance id and the whole ExpressFile.
 */
using System;
using System.Collections.Generic;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Express
{
    /// <summary>
    /// Maps one or more express keywords onto an item type, both ways.
    /// </summary>
    public interface IItemMapper
    {
        bool IsSub { get; }
        string[] GetSyntaxes();
        Type GetItemType();
        string GetItemSyntax(object inItem);
        string GetMainSyntax(object inItem);
        bool IsComplex();
        IEnumerable<object> GetReferencedItems(object inItem);
        IEnumerable<object> GetEmbeddedItems(object inItem);
        bool SetEmbeddedItem(object inItem, object inEmbeddedItem);
        object InstanciateItem(string inSyntax);
        void ReadItem(object inItem, string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, bool inOnlySyntaxData);
        /// <summary>
        /// Takes the same keyword, binder and parameters as ReadItem but no existing item, and
        /// returns the item instead.
        /// </summary>
        object InstanciateAndReadItem(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList);
        void ApplyUnits(int inId, object inItem, IBinder inBinder, ExpressFile inFile);
        void AfterReadingFile(int inId, object inItem, IBinder inBinder, ExpressFile inFile);
        IEnumerable<Syntax> WriteItem(IExpressWriter inWriter, object inItem);
    }
}
