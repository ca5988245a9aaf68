// Stand-in for Unity's AOT.MonoPInvokeCallbackAttribute (UnityEngine), which marks a static method handed to
// native code as a callback so that ahead-of-time compilation keeps it. Under .NET it is only a marker.
using System;

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class MonoPInvokeCallbackAttribute : Attribute
    {
        /// <summary>
        /// The delegate type whose signature the marked method implements.
        /// </summary>
        public Type DelegateType { get; private set; }

        public MonoPInvokeCallbackAttribute(Type inDelegateType)
        {
            DelegateType = inDelegateType;
        }
    }
}
