using System;
using System.Runtime.InteropServices;

// ReSharper disable InconsistentNaming

namespace GalriVo.RW.CoreTech.Wrapper.Classes
{
    /// <summary>
    /// A kernel string. It holds the kernel's own copy of the text (made by kio_string_conv_new, freed by
    /// kio_string_conv_delete). Passed by value to a kio_ function, the kernel gets the address of this handle:
    /// it reads the text of an input string, and replaces the text of an output string with its own.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal sealed class CT_STR
    {
        /// <summary>
        /// The kernel's string; zero for an empty output string not yet written.
        /// </summary>
        private IntPtr handle;

        /// <summary>
        /// An empty string, for the kernel to write into.
        /// </summary>
        public CT_STR()
        {
            this.handle = IntPtr.Zero;
        }

        /// <summary>
        /// A string holding inString; null is taken as empty.
        /// </summary>
        public CT_STR(string inString)
        {
            this.handle = NativeMethods.kio_string_conv_new(inString ?? string.Empty);
        }

        ~CT_STR()
        {
            if (this.handle != IntPtr.Zero)
                NativeMethods.kio_string_conv_delete(ref this.handle);
        }

        /// <summary>
        /// The text, read back from the kernel; empty when the kernel has written none.
        /// </summary>
        public override string ToString()
        {
            if (this.handle == IntPtr.Zero)
                return string.Empty;
            return NativeMethods.kio_string_to_utf16(this) ?? string.Empty;
        }
    }
}
