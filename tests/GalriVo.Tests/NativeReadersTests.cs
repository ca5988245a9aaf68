using System;
using Autodesk.Fbx;
using Xunit;

namespace GalriVo.Tests
{
    /// <summary>
    /// The FBX, CoreTech and SketchUp readers on their stand-ins (stubs/fbx, stubs/kernel_io, stubs/sketchup).
    /// </summary>
    public partial class NativeReadersTests
    {
        [Fact]
        public void FbxPropertyDisposeOfAnOwnedPropertyThrowsOnceThenReleases()
        {
            // The SDK's property destructor is not public: disposing a property the wrapper owns refuses once,
            // giving up the ownership, so the next Dispose only releases the handle.
            var property = new FbxPropertyFloat(new IntPtr(1), true);

            Assert.Throws<MethodAccessException>(() => property.Dispose());
            property.Dispose();
            Assert.Equal(IntPtr.Zero, FbxPropertyFloat.getCPtr(property).Handle);
        }
    }
}
