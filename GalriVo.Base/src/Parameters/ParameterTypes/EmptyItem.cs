/*
 * Dynamic object where reading any member succeeds and returns null instead of throwing a binder
 * error.
 */
using System.Dynamic;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    public class EmptyItem : DynamicObject
    {
        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            result = null;
            return true;
        }
    }
}
