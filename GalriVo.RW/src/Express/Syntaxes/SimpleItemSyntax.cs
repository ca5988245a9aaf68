/*
 * One keyword followed by its parameter list. The keyword is stored as an id interned in
 * ItemMapperStore.Current and looked up by name when needed. Binding builds the object at once
 * through the keyword's mapper for the given format and passes it to the action, or passes null
 * when no mapper exists. Reference counting and collection defer to the parameter list.
 */
using GalriVo.RW.Express.Tokens;
using System;
using System.Collections.Generic;

namespace GalriVo.RW.Express.Syntaxes
{
    public class SimpleItemSyntax : ItemSyntax
    {
        public readonly ushort KeywordId;
        /// <summary>
        /// Resolved through the current store on every access, so it relies on that store still
        /// knowing the id.
        /// </summary>
        public string Keyword => ItemMapperStore.Current.GetKeyword(KeywordId);
        public SyntaxList Parameters { get; }

        public SimpleItemSyntax(string inKeyword, SyntaxList inParameters)
        {
            KeywordId = ItemMapperStore.Current.GetKeywordId(inKeyword);

            Parameters = inParameters;
        }
        public SimpleItemSyntax(KeywordToken inKeyword, SyntaxList inParameters)
        {
            KeywordId = inKeyword.KeywordId;

            Parameters = inParameters;
        }

        public override SyntaxType SyntaxType => SyntaxType.SimpleItem;

        public override IEnumerable<Token> GetTokens()
        {
            yield return new KeywordToken(Keyword);
            foreach (var child in Parameters.GetTokens())
            {
                yield return child;
            }
        }
        internal override void BindValue(IBinder inBinder, ExpressFormat inFormat, Action<IBinder, object, Syntax> inBindAction)
        {
            var item = ReadItem(inBinder, inFormat);
            inBindAction(inBinder, item, this);
        }
        internal override object ReadItem(IBinder inBinder, ExpressFormat inFormat)
        {
            var itemMapper = ItemMapperStore.Current.GetItemMapperFromSyntax(inFormat, Keyword);
            if (itemMapper == null)
            {
                return null;
            }
            return itemMapper.InstanciateAndReadItem(Keyword, inBinder, Parameters);
        }

        internal override int GetEntityInstanceReferencesCount()
        {
            return Parameters.GetEntityInstanceReferencesCount();
        }
        internal override void GetEntityInstanceReferences(int[] array, ref int ioId)
        {
            Parameters.GetEntityInstanceReferences(array, ref ioId);
        }
    }
}
