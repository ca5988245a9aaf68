/*
 * Lets managed code set, read and evaluate a native FBX property holding a float. Every method
 * sends the stored handle to a matching NativeMethods function. It then rethrows any exception the
 * native code left pending, so a failed call never returns a value. Set returns a non-owning
 * wrapper over the pointer the native side hands back.
 */
namespace Autodesk.Fbx
{
    using System;
    using System.Runtime.InteropServices;

    public class FbxPropertyFloat : FbxProperty
    {
        /// <summary>
        /// Pointer to the native object typed as this class, kept beside the base class's upcast
        /// pointer. It is zeroed on Dispose so later calls see a zero handle.
        /// </summary>
        private HandleRef swigCPtr;

        /// <summary>
        /// cMemoryOwn is false for every wrapper Set creates. Only wrappers built elsewhere with
        /// true reach the throwing branch in Dispose.
        /// </summary>
        internal FbxPropertyFloat(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.FbxPropertyFloat_SWIGUpcast(cPtr), cMemoryOwn)
        {
            this.swigCPtr = new HandleRef(this, cPtr);
        }

        internal static HandleRef getCPtr(FbxPropertyFloat obj)
        {
            return ((obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr);
        }

        public override void Dispose()
        {
            lock (this)
            {
                // The lock makes concurrent Dispose calls run one at a time. A handle that is
                // already zero skips straight to suppressing finalization and disposing the base.
                if (this.swigCPtr.Handle != IntPtr.Zero)
                {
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

        public FbxPropertyFloat Set(float pValue)
        {
            FbxPropertyFloat t = new FbxPropertyFloat(NativeMethods.FbxPropertyFloat_Set(this.swigCPtr, pValue), false);
            // Checked after every native call because the native side only records errors; without
            // this check a failure would be lost and a bogus result returned.
            if (NativeMethods.SWIGPendingException.Pending)
            {
                throw NativeMethods.SWIGPendingException.Retrieve();
            }
            return t;
        }

        public float Get()
        {
            float value = NativeMethods.FbxPropertyFloat_Get(this.swigCPtr);
            if (NativeMethods.SWIGPendingException.Pending)
            {
                throw NativeMethods.SWIGPendingException.Retrieve();
            }
            return value;
        }

        /// <summary>
        /// The three overloads hit three distinct native entry points. Omitted time or force flag
        /// is not sent, so the native side decides how those cases evaluate.
        /// </summary>
        public float EvaluateValue(FbxTime pTime, bool pForceEval)
        {
            float value = NativeMethods.FbxPropertyFloat_EvaluateValue__SWIG_0(this.swigCPtr, FbxTime.getCPtr(pTime), pForceEval);
            if (NativeMethods.SWIGPendingException.Pending)
            {
                throw NativeMethods.SWIGPendingException.Retrieve();
            }
            return value;
        }

        public float EvaluateValue(FbxTime pTime)
        {
            float value = NativeMethods.FbxPropertyFloat_EvaluateValue__SWIG_1(this.swigCPtr, FbxTime.getCPtr(pTime));
            if (NativeMethods.SWIGPendingException.Pending)
            {
                throw NativeMethods.SWIGPendingException.Retrieve();
            }
            return value;
        }

        public float EvaluateValue()
        {
            float value = NativeMethods.FbxPropertyFloat_EvaluateValue__SWIG_2(this.swigCPtr);
            if (NativeMethods.SWIGPendingException.Pending)
            {
                throw NativeMethods.SWIGPendingException.Retrieve();
            }
            return value;
        }
    }
}
