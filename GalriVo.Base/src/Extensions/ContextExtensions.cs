/*
 * Copies every key-value pair from one context into another through ContextAdd, in the order the
 * source context enumerates them.
 */
using GalriVo.Base.Context;
using System.Collections.Generic;

namespace GalriVo.Base.Extensions
{
    public static class ContextExtensions
    {
        public static void FillFrom(this IContext inContextToFill, IContext inContextToRead) {
            foreach (KeyValuePair<string, object> aKeyValue in inContextToRead) {
                inContextToFill.ContextAdd(aKeyValue.Key, aKeyValue.Value);
            }
        }
    }
}
