/*
 * Wraps a native FBX property that holds an FbxTexture.EWrapMode so managed code can set, read and
 * evaluate it. Each method passes the stored handle to a NativeMethods entry point. It then checks
 * the pending-exception slot and rethrows anything the native side recorded, so errors surface
 * right after the call. The enum crosses the boundary as an int in both directions.
 */
namespace Autodesk.Fbx
{
    using System;
    using System.Runtime.InteropServices;

    public class FbxPropertyEWrapMode : FbxProperty
    {
        /// <summary>
        /// Handle to the native object as this derived type. The base class holds a separate upcast
        /// handle to the same object. Dispose zeroes only this one before handing over to the base.
        /// </summary>
        private HandleRef swigCPtr;

        /// <summary>
        /// The base receives the pointer converted to its FbxProperty view, while this class keeps
        /// the original pointer. cMemoryOwn decides whether Dispose treats the native object as
        /// owned.
        /// </summary>
        internal FbxPropertyEWrapMode(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.FbxPropertyEWrapMode_SWIGUpcast(cPtr), cMemoryOwn)
        {
            this.swigCPtr = new HandleRef(this, cPtr);
        }

        internal static HandleRef getCPtr(FbxPropertyEWrapMode obj)
        {
            // A null wrapper maps to a zero handle, so callers can pass null straight into a
            // native call.
            return ((obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr);
        }

        public override void Dispose()
        {
            lock (this)
            {
                if (this.swigCPtr.Handle != IntPtr.Zero)
                {
                    // Ownership is cleared before the throw. A second Dispose then skips this
                    // branch, zeroes the handle and reaches base.Dispose, which the first call
                    // never does.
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

        public FbxPropertyEWrapMode Set(FbxTexture.EWrapMode pValue)
        {
            // The wrapper is built before the error check and is never an owner, so disposing it
            // leaves the native object alone. If an exception is pending, that wrapper is simply
            // dropped.
            FbxPropertyEWrapMode mode = new FbxPropertyEWrapMode(NativeMethods.FbxPropertyEWrapMode_Set(this.swigCPtr, (int)pValue), false);
            if (NativeMethods.SWIGPendingException.Pending)
            {
                throw NativeMethods.SWIGPendingException.Retrieve();
            }
            return mode;
        }

        public FbxTexture.EWrapMode Get()
        {
            // The cast does not validate, so an int outside the named members comes back
            // unchanged.
            FbxTexture.EWrapMode mode = (FbxTexture.EWrapMode)NativeMethods.FbxPropertyEWrapMode_Get(this.swigCPtr);
            if (NativeMethods.SWIGPendingException.Pending)
            {
                throw NativeMethods.SWIGPendingException.Retrieve();
            }
            return mode;
        }

        public FbxTexture.EWrapMode EvaluateValue(FbxTime pTime, bool pForceEval)
        {
            FbxTexture.EWrapMode mode = (FbxTexture.EWrapMode)NativeMethods.FbxPropertyEWrapMode_EvaluateValue__SWIG_0(this.swigCPtr, FbxTime.getCPtr(pTime), pForceEval);
            if (NativeMethods.SWIGPendingException.Pending)
            {
                throw NativeMethods.SWIGPendingException.Retrieve();
            }
            return mode;
        }

        public FbxTexture.EWrapMode EvaluateValue(FbxTime pTime)
        {
            FbxTexture.EWrapMode mode = (FbxTexture.EWrapMode)NativeMethods.FbxPropertyEWrapMode_EvaluateValue__SWIG_1(this.swigCPtr, FbxTime.getCPtr(pTime));
            if (NativeMethods.SWIGPendingException.Pending)
            {
                throw NativeMethods.SWIGPendingException.Retrieve();
            }
            return mode;
        }

        public FbxTexture.EWrapMode EvaluateValue()
        {
            FbxTexture.EWrapMode mode = (FbxTexture.EWrapMode)NativeMethods.FbxPropertyEWrapMode_EvaluateValue__SWIG_2(this.swigCPtr);
            if (NativeMethods.SWIGPendingException.Pending)
            {
                throw NativeMethods.SWIGPendingException.Retrieve();
            }
            return mode;
        }
    }
}
