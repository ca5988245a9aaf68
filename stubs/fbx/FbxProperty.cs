// Stand-in for the Autodesk FBX SDK's SWIG bindings (Autodesk.Fbx): the property base class that the typed
// property wrappers (FbxPropertyFloat, ...) extend, the double and double3 properties the reader reads, the
// time type the wrappers pass, and the enums they use.
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Fbx
{
    /// <summary>
    /// Base of the typed property wrappers: a handle to a property of an object.
    /// </summary>
    public class FbxProperty : IDisposable
    {
        private HandleRef swigCPtr;
        protected bool swigCMemOwn;

        internal FbxProperty(IntPtr cPtr, bool cMemoryOwn)
        {
            this.swigCMemOwn = cMemoryOwn;
            this.swigCPtr = new HandleRef(this, cPtr);
        }

        public virtual void Dispose()
        {
            lock (this)
            {
                this.swigCMemOwn = false;
                this.swigCPtr = new HandleRef(null, IntPtr.Zero);
                GC.SuppressFinalize(this);
            }
        }
    }

    /// <summary>
    /// A double property; invalid when the object has no such property.
    /// </summary>
    public class FbxPropertyDouble
    {
        private readonly bool isValid;
        private readonly double value;

        internal FbxPropertyDouble()
        {
        }

        internal FbxPropertyDouble(double inValue)
        {
            this.isValid = true;
            this.value = inValue;
        }

        public bool IsValid() => this.isValid;

        public double Get() => this.value;
    }

    /// <summary>
    /// A property of three doubles (a vector or a colour); invalid when the object has no such property.
    /// </summary>
    public class FbxPropertyDouble3
    {
        private readonly bool isValid;
        private readonly FbxDouble3 value;

        internal FbxPropertyDouble3()
        {
        }

        internal FbxPropertyDouble3(FbxDouble3 inValue)
        {
            this.isValid = true;
            this.value = inValue;
        }

        public bool IsValid() => this.isValid;

        public FbxDouble3 Get() => this.value;
    }

    /// <summary>
    /// A point in time, passed to property evaluation.
    /// </summary>
    public class FbxTime
    {
        private HandleRef swigCPtr;

        internal static HandleRef getCPtr(FbxTime obj)
        {
            return obj == null ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }

    // The wrap mode and look enums: the typed property wrappers only pass their values through as ints.
    public static class FbxTexture
    {
        public enum EWrapMode
        {
        }
    }

    public static class FbxMarker
    {
        public enum ELook
        {
        }
    }

    public static class FbxNull
    {
        public enum ELook
        {
        }
    }
}
