/*
 * Holds the ordered child nodes of a parenthesized list and writes them back as tokens, nesting
 * any child lists inside its own brackets. Readers can check its value count, and two methods pass
 * the counting and gathering of entity instance references to each child in list order.
 */
using GalriVo.RW.Express.Tokens;
using System.Collections.Generic;

namespace GalriVo.RW.Express.Syntaxes
{
    /// <summary>
    /// A parenthesized list of values: the parameters of an item, or an aggregate value nested in
    /// them.
    /// </summary>
    public class SyntaxList : Syntax
    {
        public List<Syntax> Values { get; }

        public SyntaxList(IEnumerable<Syntax> inValues)
        {
            Values = new List<Syntax>(inValues);
        }

        public SyntaxList(params Syntax[] inValues)
        {
            Values = new List<Syntax>(inValues);
        }

        public override SyntaxType SyntaxType => SyntaxType.List;

        public override IEnumerable<Token> GetTokens()
        {
            // Example: values A and B give LeftParen, A's tokens, Comma, B's tokens, RightParen;
            // an empty list gives only the two brackets.
            yield return new LeftParenToken();
            for (var i = 0; i < Values.Count; i++)
            {
                // The comma goes before every value but the first, so none leads or trails.
                if (i > 0)
                {
                    yield return new CommaToken();
                }
                foreach (var child in Values[i].GetTokens())
                {
                    yield return child;
                }
            }
            yield return new RightParenToken();
        }

        /// <summary>
        /// Throws unless the list holds exactly inCount values.
        /// </summary>
        public void AssertListCount(int inCount)
        {
            if (Values.Count != inCount)
            {
                throw new ExpressReadException(string.Format("Expected {0} values but found {1}", inCount, Values.Count));
            }
        }

        /// <summary>
        /// Throws unless the list holds from inMinCount to inMaxCount values.
        /// </summary>
        public void AssertListCount(int inMinCount, int inMaxCount)
        {
            // Both bounds are inclusive: with 2 and 3, a list of 2 or 3 values passes, while 1 or
            // 4 throws.
            if (Values.Count < inMinCount || Values.Count > inMaxCount)
            {
                throw new ExpressReadException(string.Format("Expected {0} to {1} values but found {2}", inMinCount, inMaxCount, Values.Count));
            }
        }

        internal override int GetEntityInstanceReferencesCount()
        {
            var count = 0;
            for (int i = 0; i < Values.Count; i++)
            {
                // Nested lists recurse, so the total covers every depth; an empty list gives 0.
                count += Values[i].GetEntityInstanceReferencesCount();
            }
            return count;
        }

        internal override void GetEntityInstanceReferences(int[] array, ref int ioId)
        {
            for (int i = 0; i < Values.Count; i++)
            {
                // ioId is passed by ref through each child in turn, so each one starts from where
                // the previous child left it.
                Values[i].GetEntityInstanceReferences(array, ref ioId);
            }
        }
    }
}
