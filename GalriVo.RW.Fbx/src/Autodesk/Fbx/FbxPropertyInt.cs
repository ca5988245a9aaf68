/*
 * Exposes a native FBX integer property to managed code through set, get and time-based
 * evaluation. The constructor stores a derived-type handle and gives the base an upcast one. Every
 * later call uses the derived handle and ends by rethrowing any error the native call left
 * pending. Dispose refuses to free native memory it owns, throwing instead.
 */
namespace Autodesk.Fbx
{
    using System;
    using System.Runtime.InteropServices;

    public class FbxPropertyInt : FbxProperty
    {
        /// <summary>
        /// Native pointer for this derived view. HandleRef ties it to this wrapper, which keeps the
        /// wrapper alive while a native call runs.
        /// </summary>
        private HandleRef swigCPtr;

        internal FbxPropertyInt(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.FbxPropertyInt_SWIGUpcast(cPtr), cMemoryOwn)
        {
            this.swigCPtr = new HandleRef(this, cPtr);
        }

        internal static HandleRef getCPtr(FbxPropertyInt obj)
        {
            // Null yields a zero handle rather than a NullReferenceException, so other wrappers
            // can forward a null argument.
            return ((obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr);
        }

        public override void Dispose()
        {
            lock (this)
            {
                if (this.swigCPtr.Handle != IntPtr.Zero)
                {
                    // When this wrapper owns the native object it gives up ownership and throws.
                    // The handle stays set and base.Dispose is skipped until Dispose is called
                    // again.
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

        public FbxPropertyInt Set(int pValue)
        {
            // The returned object is a new wrapper, not this one, and is created with ownership
            // false.
            FbxPropertyInt t = new FbxPropertyInt(NativeMethods.FbxPropertyInt_Set(this.swigCPtr, pValue), false);
            if (NativeMethods.SWIGPendingException.Pending)
            {
                throw NativeMethods.SWIGPendingException.Retrieve();
            }
            return t;
        }

        public int Get()
        {
            int value = NativeMethods.FbxPropertyInt_Get(this.swigCPtr);
            if (NativeMethods.SWIGPendingException.Pending)
            {
                throw NativeMethods.SWIGPendingException.Retrieve();
            }
            return value;
        }

        public int EvaluateValue(FbxTime pTime, bool pForceEval)
        {
            int value = NativeMethods.FbxPropertyInt_EvaluateValue__SWIG_0(this.swigCPtr, FbxTime.getCPtr(pTime), pForceEval);
            if (NativeMethods.SWIGPendingException.Pending)
            {
                throw NativeMethods.SWIGPendingException.Retrieve();
            }
            return value;
        }

        public int EvaluateValue(FbxTime pTime)
        {
            // FbxTime.getCPtr converts the time wrapper into the handle the native entry point
            // expects.
            int value = NativeMethods.FbxPropertyInt_EvaluateValue__SWIG_1(this.swigCPtr, FbxTime.getCPtr(pTime));
            if (NativeMethods.SWIGPendingException.Pending)
            {
                throw NativeMethods.SWIGPendingException.Retrieve();
            }
            return value;
        }

        public int EvaluateValue()
        {
            // With no time argument the native entry point receives only the property handle.
            int value = NativeMethods.FbxPropertyInt_EvaluateValue__SWIG_2(this.swigCPtr);
            if (NativeMethods.SWIGPendingException.Pending)
            {
                throw NativeMethods.SWIGPendingException.Retrieve();
            }
            return value;
        }
    }
}
