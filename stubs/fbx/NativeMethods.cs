// Stand-in for Autodesk.Fbx.NativeMethods of the Autodesk FBX SDK's SWIG bindings, whose members are P/Invoke
// entry points into the native SDK (UnityFbxSdkNative). Here they are managed methods doing the plain minimum:
// a handle stands for a managed object, an upcast keeps the same handle, and a property handle keeps its value.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Autodesk.Fbx
{
    internal static class NativeMethods
    {
        private static readonly Dictionary<IntPtr, object> propertyValues = new Dictionary<IntPtr, object>();

        /// <summary>
        /// Gives inObject a handle, as the SDK gives each native object an address.
        /// </summary>
        internal static IntPtr NewHandle(object inObject)
        {
            return GCHandle.ToIntPtr(GCHandle.Alloc(inObject));
        }

        /// <summary>
        /// The object a handle from NewHandle stands for; null for a zero handle.
        /// </summary>
        internal static object Target(IntPtr inHandle)
        {
            return inHandle == IntPtr.Zero ? null : GCHandle.FromIntPtr(inHandle).Target;
        }

        /// <summary>
        /// Releases a handle from NewHandle, as destroying a native object frees its address.
        /// </summary>
        internal static void FreeHandle(IntPtr inHandle)
        {
            if (inHandle != IntPtr.Zero)
                GCHandle.FromIntPtr(inHandle).Free();
            lock (propertyValues)
                propertyValues.Remove(inHandle);
        }

        private static IntPtr SetValue(HandleRef inProperty, object inValue)
        {
            lock (propertyValues)
                propertyValues[inProperty.Handle] = inValue;
            return inProperty.Handle;
        }

        private static T GetValue<T>(HandleRef inProperty)
        {
            lock (propertyValues)
                return propertyValues.TryGetValue(inProperty.Handle, out object value) ? (T)value : default(T);
        }

        // An upcast keeps the address: the stand-in's objects have one handle each.
        internal static IntPtr FbxSurfaceMaterial_SWIGUpcast(IntPtr jarg1) => jarg1;
        internal static IntPtr FbxPropertyFloat_SWIGUpcast(IntPtr jarg1) => jarg1;
        internal static IntPtr FbxPropertyInt_SWIGUpcast(IntPtr jarg1) => jarg1;
        internal static IntPtr FbxPropertyString_SWIGUpcast(IntPtr jarg1) => jarg1;
        internal static IntPtr FbxPropertyEWrapMode_SWIGUpcast(IntPtr jarg1) => jarg1;
        internal static IntPtr FbxPropertyMarkerELook_SWIGUpcast(IntPtr jarg1) => jarg1;
        internal static IntPtr FbxPropertyNullELook_SWIGUpcast(IntPtr jarg1) => jarg1;

        // Set returns the property itself; Get and EvaluateValue give the value last set (the stand-in has no
        // animation curves, so every time evaluates to it).
        internal static IntPtr FbxPropertyFloat_Set(HandleRef jarg1, float jarg2) => SetValue(jarg1, jarg2);
        internal static float FbxPropertyFloat_Get(HandleRef jarg1) => GetValue<float>(jarg1);
        internal static float FbxPropertyFloat_EvaluateValue__SWIG_0(HandleRef jarg1, HandleRef jarg2, bool jarg3) => GetValue<float>(jarg1);
        internal static float FbxPropertyFloat_EvaluateValue__SWIG_1(HandleRef jarg1, HandleRef jarg2) => GetValue<float>(jarg1);
        internal static float FbxPropertyFloat_EvaluateValue__SWIG_2(HandleRef jarg1) => GetValue<float>(jarg1);

        internal static IntPtr FbxPropertyInt_Set(HandleRef jarg1, int jarg2) => SetValue(jarg1, jarg2);
        internal static int FbxPropertyInt_Get(HandleRef jarg1) => GetValue<int>(jarg1);
        internal static int FbxPropertyInt_EvaluateValue__SWIG_0(HandleRef jarg1, HandleRef jarg2, bool jarg3) => GetValue<int>(jarg1);
        internal static int FbxPropertyInt_EvaluateValue__SWIG_1(HandleRef jarg1, HandleRef jarg2) => GetValue<int>(jarg1);
        internal static int FbxPropertyInt_EvaluateValue__SWIG_2(HandleRef jarg1) => GetValue<int>(jarg1);

        internal static IntPtr FbxPropertyString_Set(HandleRef jarg1, string jarg2) => SetValue(jarg1, jarg2);
        internal static string FbxPropertyString_Get(HandleRef jarg1) => GetValue<string>(jarg1);
        internal static string FbxPropertyString_EvaluateValue__SWIG_0(HandleRef jarg1, HandleRef jarg2, bool jarg3) => GetValue<string>(jarg1);
        internal static string FbxPropertyString_EvaluateValue__SWIG_1(HandleRef jarg1, HandleRef jarg2) => GetValue<string>(jarg1);
        internal static string FbxPropertyString_EvaluateValue__SWIG_2(HandleRef jarg1) => GetValue<string>(jarg1);

        internal static IntPtr FbxPropertyEWrapMode_Set(HandleRef jarg1, int jarg2) => SetValue(jarg1, jarg2);
        internal static int FbxPropertyEWrapMode_Get(HandleRef jarg1) => GetValue<int>(jarg1);
        internal static int FbxPropertyEWrapMode_EvaluateValue__SWIG_0(HandleRef jarg1, HandleRef jarg2, bool jarg3) => GetValue<int>(jarg1);
        internal static int FbxPropertyEWrapMode_EvaluateValue__SWIG_1(HandleRef jarg1, HandleRef jarg2) => GetValue<int>(jarg1);
        internal static int FbxPropertyEWrapMode_EvaluateValue__SWIG_2(HandleRef jarg1) => GetValue<int>(jarg1);

        internal static IntPtr FbxPropertyMarkerELook_Set(HandleRef jarg1, int jarg2) => SetValue(jarg1, jarg2);
        internal static int FbxPropertyMarkerELook_Get(HandleRef jarg1) => GetValue<int>(jarg1);
        internal static int FbxPropertyMarkerELook_EvaluateValue__SWIG_0(HandleRef jarg1, HandleRef jarg2, bool jarg3) => GetValue<int>(jarg1);
        internal static int FbxPropertyMarkerELook_EvaluateValue__SWIG_1(HandleRef jarg1, HandleRef jarg2) => GetValue<int>(jarg1);
        internal static int FbxPropertyMarkerELook_EvaluateValue__SWIG_2(HandleRef jarg1) => GetValue<int>(jarg1);

        internal static IntPtr FbxPropertyNullELook_Set(HandleRef jarg1, int jarg2) => SetValue(jarg1, jarg2);
        internal static int FbxPropertyNullELook_Get(HandleRef jarg1) => GetValue<int>(jarg1);
        internal static int FbxPropertyNullELook_EvaluateValue__SWIG_0(HandleRef jarg1, HandleRef jarg2, bool jarg3) => GetValue<int>(jarg1);
        internal static int FbxPropertyNullELook_EvaluateValue__SWIG_1(HandleRef jarg1, HandleRef jarg2) => GetValue<int>(jarg1);
        internal static int FbxPropertyNullELook_EvaluateValue__SWIG_2(HandleRef jarg1) => GetValue<int>(jarg1);

        /// <summary>
        /// Holds an error raised inside a native call until the wrapper that made the call rethrows it. The
        /// stand-in's calls raise none, so nothing is ever pending.
        /// </summary>
        internal static class SWIGPendingException
        {
            [ThreadStatic]
            private static Exception pendingException;

            public static bool Pending => pendingException != null;

            public static Exception Retrieve()
            {
                Exception exception = pendingException;
                pendingException = null;
                return exception;
            }
        }
    }
}
