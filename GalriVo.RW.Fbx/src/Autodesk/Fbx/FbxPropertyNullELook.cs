/*
 * Wraps a native FBX property that stores an FbxNull.ELook value, offering set, get and evaluation
 * at a given time. The derived handle kept here drives every call, while the base class keeps an
 * upcast handle to the same object. After each native call, a pending native error is rethrown as
 * a managed exception before any result is used.
 */
namespace Autodesk.Fbx
{
    using System;
    using System.Runtime.InteropServices;

    public class FbxPropertyNullELook : FbxProperty
    {
        /// <summary>
        /// Zeroed by Dispose once ownership has been released. A zero handle makes a repeat Dispose
        /// skip the ownership check.
        /// </summary>
        private HandleRef swigCPtr;

        internal FbxPropertyNullELook(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.FbxPropertyNullELook_SWIGUpcast(cPtr), cMemoryOwn)
        {
            // HandleRef keeps this wrapper reachable for the length of each native call that
            // receives it.
            this.swigCPtr = new HandleRef(this, cPtr);
        }

        internal static HandleRef getCPtr(FbxPropertyNullELook obj)
        {
            return ((obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr);
        }

        public override void Dispose()
        {
            lock (this)
            {
                if (this.swigCPtr.Handle != IntPtr.Zero)
                {
                    // Owned native memory cannot be released from this method. The flag is dropped
                    // and MethodAccessException is thrown before the handle is zeroed or the base
                    // is disposed.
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

        public FbxPropertyNullELook Set(FbxNull.ELook pValue)
        {
            // The non-owning wrapper returned here is a second managed object over the native
            // pointer from Set.
            FbxPropertyNullELook look = new FbxPropertyNullELook(NativeMethods.FbxPropertyNullELook_Set(this.swigCPtr, (int)pValue), false);
            if (NativeMethods.SWIGPendingException.Pending)
            {
                throw NativeMethods.SWIGPendingException.Retrieve();
            }
            return look;
        }

        public FbxNull.ELook Get()
        {
            // The int returned natively is cast straight to FbxNull.ELook with no range check.
            FbxNull.ELook look = (FbxNull.ELook)NativeMethods.FbxPropertyNullELook_Get(this.swigCPtr);
            if (NativeMethods.SWIGPendingException.Pending)
            {
                throw NativeMethods.SWIGPendingException.Retrieve();
            }
            return look;
        }

        /// <summary>
        /// pForceEval is forwarded unchanged to the native evaluation function along with the time
        /// handle.
        /// </summary>
        public FbxNull.ELook EvaluateValue(FbxTime pTime, bool pForceEval)
        {
            FbxNull.ELook look = (FbxNull.ELook)NativeMethods.FbxPropertyNullELook_EvaluateValue__SWIG_0(this.swigCPtr, FbxTime.getCPtr(pTime), pForceEval);
            if (NativeMethods.SWIGPendingException.Pending)
            {
                throw NativeMethods.SWIGPendingException.Retrieve();
            }
            return look;
        }

        public FbxNull.ELook EvaluateValue(FbxTime pTime)
        {
            FbxNull.ELook look = (FbxNull.ELook)NativeMethods.FbxPropertyNullELook_EvaluateValue__SWIG_1(this.swigCPtr, FbxTime.getCPtr(pTime));
            if (NativeMethods.SWIGPendingException.Pending)
            {
                throw NativeMethods.SWIGPendingException.Retrieve();
            }
            return look;
        }

        public FbxNull.ELook EvaluateValue()
        {
            FbxNull.ELook look = (FbxNull.ELook)NativeMethods.FbxPropertyNullELook_EvaluateValue__SWIG_2(this.swigCPtr);
            if (NativeMethods.SWIGPendingException.Pending)
            {
                throw NativeMethods.SWIGPendingException.Retrieve();
            }
            return look;
        }
    }
}
