/*
 * Gives managed code access to a native FBX property holding a string: set it, read it, or
 * evaluate it at a time. Each method passes the derived-type handle to a NativeMethods function.
 * Before returning, it rethrows any exception the native side left pending. Set returns a new
 * wrapper that does not own the native object.
 */
namespace Autodesk.Fbx
{
    using System;
    using System.Runtime.InteropServices;

    public class FbxPropertyString : FbxProperty
    {
        /// <summary>
        /// Derived-type native handle. The base class keeps a separate upcast handle, and only this
        /// one is cleared here on Dispose.
        /// </summary>
        private HandleRef swigCPtr;

        internal FbxPropertyString(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.FbxPropertyString_SWIGUpcast(cPtr), cMemoryOwn)
        {
            this.swigCPtr = new HandleRef(this, cPtr);
        }

        /// <summary>
        /// Lets other wrappers pass a possibly null FbxPropertyString as a handle; null becomes a
        /// zero pointer.
        /// </summary>
        internal static HandleRef getCPtr(FbxPropertyString obj)
        {
            return ((obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr);
        }

        public override void Dispose()
        {
            lock (this)
            {
                if (this.swigCPtr.Handle != IntPtr.Zero)
                {
                    // An owning wrapper throws on its first Dispose after releasing ownership. A
                    // second call zeroes the handle and disposes the base.
                    if (this.swigCMemOwn)
                    {
                        this.swigCMemOwn = false;
                        throw new MethodAccessException("C++ destructor does not have public access");
                    }
                    this.swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
                GC.SuppressFinalize(this);
                base.Dispose();
            }
        }

        public FbxPropertyString Set(string pValue)
        {
            // The string goes straight to the native Set. The result is wrapped as non-owning, and
            // the pending-error check runs only after the wrapper exists.
            FbxPropertyString t = new FbxPropertyString(NativeMethods.FbxPropertyString_Set(this.swigCPtr, pValue), false);
            if (NativeMethods.SWIGPendingException.Pending)
            {
                throw NativeMethods.SWIGPendingException.Retrieve();
            }
            return t;
        }

        public string Get()
        {
            // A native error is detected only after the call returns, so the check must follow the
            // call and come before the value is returned.
            string value = NativeMethods.FbxPropertyString_Get(this.swigCPtr);
            if (NativeMethods.SWIGPendingException.Pending)
            {
                throw NativeMethods.SWIGPendingException.Retrieve();
            }
            return value;
        }

        public string EvaluateValue(FbxTime pTime, bool pForceEval)
        {
            string value = NativeMethods.FbxPropertyString_EvaluateValue__SWIG_0(this.swigCPtr, FbxTime.getCPtr(pTime), pForceEval);
            if (NativeMethods.SWIGPendingException.Pending)
            {
                throw NativeMethods.SWIGPendingException.Retrieve();
            }
            return value;
        }

        public string EvaluateValue(FbxTime pTime)
        {
            string value = NativeMethods.FbxPropertyString_EvaluateValue__SWIG_1(this.swigCPtr, FbxTime.getCPtr(pTime));
            if (NativeMethods.SWIGPendingException.Pending)
            {
                throw NativeMethods.SWIGPendingException.Retrieve();
            }
            return value;
        }

        public string EvaluateValue()
        {
            // The parameterless overload uses its own native entry point, taking just the property
            // handle.
            string value = NativeMethods.FbxPropertyString_EvaluateValue__SWIG_2(this.swigCPtr);
            if (NativeMethods.SWIGPendingException.Pending)
            {
                throw NativeMethods.SWIGPendingException.Retrieve();
            }
            return value;
        }
    }
}
