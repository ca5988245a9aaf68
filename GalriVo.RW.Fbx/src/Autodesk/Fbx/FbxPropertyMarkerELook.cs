/*
 * Reads, writes and evaluates a native FBX property whose value is an FbxMarker.ELook. Each method
 * forwards the derived-type handle to NativeMethods and rethrows any error the native code left
 * pending. Enum values go out as int and come back by a plain cast. Set wraps the native return
 * value in a new, non-owning wrapper.
 */
namespace Autodesk.Fbx
{
    using System;
    using System.Runtime.InteropServices;

    public class FbxPropertyMarkerELook : FbxProperty
    {
        /// <summary>
        /// Handle used by every call in this class. After Dispose succeeds it is zero.
        /// </summary>
        private HandleRef swigCPtr;

        /// <summary>
        /// The upcast pointer given to the base lets inherited FbxProperty members work on the same
        /// native object.
        /// </summary>
        internal FbxPropertyMarkerELook(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.FbxPropertyMarkerELook_SWIGUpcast(cPtr), cMemoryOwn)
        {
            this.swigCPtr = new HandleRef(this, cPtr);
        }

        internal static HandleRef getCPtr(FbxPropertyMarkerELook obj)
        {
            return ((obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr);
        }

        public override void Dispose()
        {
            lock (this)
            {
                // A handle that is already zero means an earlier Dispose finished, so only
                // finalization suppression and base disposal run again.
                if (this.swigCPtr.Handle != IntPtr.Zero)
                {
                    if (this.swigCMemOwn)
                    {
                        // Clearing the flag first means a retry of Dispose completes instead of
                        // throwing a second time.
                        this.swigCMemOwn = false;
                        throw new MethodAccessException("C++ destructor does not have public access");
                    }
                    this.swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
                GC.SuppressFinalize(this);
                base.Dispose();
            }
        }

        public FbxPropertyMarkerELook Set(FbxMarker.ELook pValue)
        {
            // The enum is cast to int for the call; any int value, named or not, is passed
            // through.
            FbxPropertyMarkerELook look = new FbxPropertyMarkerELook(NativeMethods.FbxPropertyMarkerELook_Set(this.swigCPtr, (int)pValue), false);
            if (NativeMethods.SWIGPendingException.Pending)
            {
                throw NativeMethods.SWIGPendingException.Retrieve();
            }
            return look;
        }

        public FbxMarker.ELook Get()
        {
            FbxMarker.ELook look = (FbxMarker.ELook)NativeMethods.FbxPropertyMarkerELook_Get(this.swigCPtr);
            // The error check runs before the result is returned, so a recorded native failure
            // always wins over the returned value.
            if (NativeMethods.SWIGPendingException.Pending)
            {
                throw NativeMethods.SWIGPendingException.Retrieve();
            }
            return look;
        }

        /// <summary>
        /// Overloads take a time with a force flag, a time alone, or nothing, each going to its own
        /// native function.
        /// </summary>
        public FbxMarker.ELook EvaluateValue(FbxTime pTime, bool pForceEval)
        {
            FbxMarker.ELook look = (FbxMarker.ELook)NativeMethods.FbxPropertyMarkerELook_EvaluateValue__SWIG_0(this.swigCPtr, FbxTime.getCPtr(pTime), pForceEval);
            if (NativeMethods.SWIGPendingException.Pending)
            {
                throw NativeMethods.SWIGPendingException.Retrieve();
            }
            return look;
        }

        public FbxMarker.ELook EvaluateValue(FbxTime pTime)
        {
            FbxMarker.ELook look = (FbxMarker.ELook)NativeMethods.FbxPropertyMarkerELook_EvaluateValue__SWIG_1(this.swigCPtr, FbxTime.getCPtr(pTime));
            if (NativeMethods.SWIGPendingException.Pending)
            {
                throw NativeMethods.SWIGPendingException.Retrieve();
            }
            return look;
        }

        public FbxMarker.ELook EvaluateValue()
        {
            FbxMarker.ELook look = (FbxMarker.ELook)NativeMethods.FbxPropertyMarkerELook_EvaluateValue__SWIG_2(this.swigCPtr);
            if (NativeMethods.SWIGPendingException.Pending)
            {
                throw NativeMethods.SWIGPendingException.Retrieve();
            }
            return look;
        }
    }
}
