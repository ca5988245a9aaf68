/*
 * Identity type resolver: every type maps to itself, and no type reports a proxy type, which it
 * signals with null.
 */
using GalriVo.Core.Types;
using System;

namespace GalriVo.Base.Types
{
    public sealed class DefaultObjectTypeResolver : IObjectTypeResolver
    {
        #region IObjectTypeResolver Members

        public Type GetObjectType(Type inType)
        {
            return inType;
        }

        public Type HasProxyType(Type inType)
        {
            return null;
        }

        #endregion
    }
}
