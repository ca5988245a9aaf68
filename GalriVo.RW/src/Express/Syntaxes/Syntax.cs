/*
 * The base of every parsed node. Each node reports its kind and tokens, and the virtual bind, read
 * and reference-collection members default to throwing, returning null and reporting zero
 * references, so only nodes that override them take part in those steps.
 */
using GalriVo.RW.Express.Tokens;
using System;
using System.Collections.Generic;

namespace GalriVo.RW.Express.Syntaxes
{
    public abstract class Syntax
    {
        /// <summary>
        /// A marker compared by reference that stands for a value present but empty, kept distinct
        /// from null.
        /// </summary>
        internal static readonly object VoidObject = new object();

        public abstract SyntaxType SyntaxType { get; }

        public abstract IEnumerable<Token> GetTokens();

        protected Syntax()
        {

        }
        internal virtual void BindValue(IBinder inBinder, ExpressFormat inFormat, Action<IBinder, object, Syntax> inBindAction)
        {
            throw new ExpressReadException("Unable to bind pointer, this should be unreachable");
        }

        internal virtual object ReadItem(IBinder inBinder, ExpressFormat inFormat)
        {
            return null;
        }
        internal virtual int GetEntityInstanceReferencesCount()
        {
            return 0;
        }

        internal virtual void GetEntityInstanceReferences(int[] array, ref int ioId)
        {
        }
    }
}
