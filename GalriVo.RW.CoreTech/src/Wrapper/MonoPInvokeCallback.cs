using System;

namespace GalriVo.RW.CoreTech.Wrapper
{
    // Native function delegates must either be manually registered or be added to a
    // list for codegen to include AOT. the MonoPInvokeCallback will be added to all
    // methods that sdk passes into native code,
    // https://docs.unity3d.com/ScriptReference/AOT.MonoPInvokeCallbackAttribute.html
    [System.AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallback : Attribute
    {
        /// <summary>
        /// The delegate type of the native callback signature that the marked method implements.
        /// </summary>
        public Type DelegateType { get; private set; }

        /// <summary>
        /// Takes the delegate type that the marked method has to match when it is handed to native
        /// code.
        /// </summary>
        public MonoPInvokeCallback(Type inDelegateType)
        {
            DelegateType = inDelegateType;
        }
    }
}
