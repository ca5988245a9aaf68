// Stand-in for the SketchUp C API's types as the SU wrapper (GalriVo.RW.SketchUp.Wrapper.SU) exposes them, without
// their SU prefix: the object references (SUModelRef, SUEntitiesRef, ...), points, vectors, colours and the
// constants the SketchUp reader uses.
using System;

namespace GalriVo.RW.SketchUp.Wrapper
{
    internal static partial class SU
    {
        // References to SketchUp objects. A zero intPtr is an invalid (unset) reference.
        public sealed class ModelRef { public IntPtr intPtr; }
        public sealed class EntitiesRef { public IntPtr intPtr; }
        public sealed class FaceRef { public IntPtr intPtr; }
        public sealed class LoopRef { public IntPtr intPtr; }
        public sealed class VertexRef { public IntPtr intPtr; }
        public sealed class MeshHelperRef { public IntPtr intPtr; }
        public sealed class MaterialRef { public IntPtr intPtr; }
        public sealed class TextureRef { public IntPtr intPtr; }
        public sealed class ImageRepRef { public IntPtr intPtr; }
        public sealed class StringRef { public IntPtr intPtr; }
        public sealed class TypedValueRef { public IntPtr intPtr; }
        public sealed class OptionsManagerRef { public IntPtr intPtr; }
        public sealed class OptionsProviderRef { public IntPtr intPtr; }
        public sealed class ComponentDefinitionRef { public IntPtr intPtr; }
        public sealed class ComponentInstanceRef { public IntPtr intPtr; }
        public sealed class GroupRef { public IntPtr intPtr; }
        public sealed class LayerRef { public IntPtr intPtr; }
        public sealed class DrawingElementRef { public IntPtr intPtr; }

        public struct Point3D
        {
            public double x;
            public double y;
            public double z;
        }

        public struct Vector3D
        {
            public double x;
            public double y;
            public double z;
        }

        /// <summary>
        /// An RGBA colour, one byte per channel (SUColor).
        /// </summary>
        public struct ColorRGBA
        {
            public byte red;
            public byte green;
            public byte blue;
            public byte alpha;
        }

        public enum TypedValueType
        {
            TypedValueType_Empty = 0,
            TypedValueType_Int32 = 3
        }

        public enum LengthFormatConstants
        {
            Decimal = 0,
            Architectural = 1,
            Engineering = 2,
            Fractional = 3
        }

        public enum LengthUnitConstants
        {
            Inches = 0,
            Feet = 1,
            Millimeter = 2,
            Centimeter = 3,
            Meter = 4
        }

        public enum ColorMaterialTypeConstants
        {
            Color = 0
        }
    }
}
