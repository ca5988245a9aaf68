// Stand-in for the SketchUp C API (SketchUp SDK, native SketchUpAPI library) behind the SU wrapper
// (GalriVo.RW.SketchUp.Wrapper.SU): the functions the SketchUp reader calls, without their SU prefix, each
// returning true where the API returns SU_ERROR_NONE. The stand-in has no SketchUp model reader: like the API
// for a model it cannot read, ModelCreateFromFile and ModelCreateFromBuffer fail and leave the model reference
// invalid, and every query on an invalid reference fails with its outputs zero (SU_ERROR_INVALID_INPUT).
// Strings, typed values and image reps, which the caller creates itself, work.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace GalriVo.RW.SketchUp.Wrapper
{
    internal static partial class SU
    {
        private sealed class StringValue
        {
            public string Text = string.Empty;
        }

        private sealed class TypedValue
        {
            public TypedValueType Type = TypedValueType.TypedValueType_Empty;
            public int Int32;
        }

        private sealed class ImageRep
        {
            public byte[] Data = new byte[0];
        }

        private static IntPtr NewHandle(object inObject) => GCHandle.ToIntPtr(GCHandle.Alloc(inObject));

        private static T Target<T>(IntPtr inHandle) where T : class => inHandle == IntPtr.Zero ? null : GCHandle.FromIntPtr(inHandle).Target as T;

        private static bool Release(ref IntPtr ioHandle)
        {
            if (ioHandle == IntPtr.Zero)
                return false;
            GCHandle.FromIntPtr(ioHandle).Free();
            ioHandle = IntPtr.Zero;
            return true;
        }

        #region Library and model

        /// <summary>
        /// Empty in this stub: SketchUp's SUInitialize sets up the API before any other call, but
        /// nothing here needs setting up, so skipping or repeating the call changes nothing.
        /// </summary>
        public static void Initialize()
        {
        }

        /// <summary>
        /// Empty in this stub, unlike SketchUp's SUTerminate, which releases the API's resources;
        /// calling it here does nothing, and later calls still behave as before.
        /// </summary>
        public static void Terminate()
        {
        }

        /// <summary>
        /// No SketchUp model reader in the stand-in: fails (SU_ERROR_SERIALIZATION) and leaves inModel invalid.
        /// </summary>
        public static bool ModelCreateFromFile(ModelRef inModel, string inPath) => false;

        /// <summary>
        /// As ModelCreateFromFile: fails and leaves inModel invalid.
        /// </summary>
        public static bool ModelCreateFromBuffer(ModelRef inModel, byte[] inBuffer, int inLength) => false;

        /// <summary>
        /// Releases nothing and leaves the reference unchanged. SketchUp's SUModelRelease frees the
        /// model and sets the reference back to invalid. Since no model can be created here, a zero
        /// reference gives false, as an invalid model does in the API. A nonzero one gives true,
        /// and the same call repeated still gives true.
        /// </summary>
        public static bool ModelRelease(ModelRef inModel) => inModel.intPtr != IntPtr.Zero;

        public static bool ModelGetVersion(ModelRef inModel, out int outMajor, out int outMinor, out int outBuild)
        {
            outMajor = outMinor = outBuild = 0;
            return false;
        }

        public static bool ModelGetName(ModelRef inModel, StringRef outName) => false;
        public static bool ModelGetEntities(ModelRef inModel, EntitiesRef outEntities) => false;
        public static bool ModelGetOptionsManager(ModelRef inModel, OptionsManagerRef outOptionsManager) => false;

        public static bool ModelGetNumMaterials(ModelRef inModel, out long outCount)
        {
            outCount = 0;
            return false;
        }

        public static bool ModelGetMaterials(ModelRef inModel, long inLength, MaterialRef[] outMaterials, out long outCount)
        {
            outCount = 0;
            return false;
        }

        #endregion

        #region Options

        public static bool OptionsManagerGetNumOptionsProviders(OptionsManagerRef inOptionsManager, out long outCount)
        {
            outCount = 0;
            return false;
        }

        public static bool OptionsManagerGetOptionsProviderByName(OptionsManagerRef inOptionsManager, string inName, OptionsProviderRef outOptionsProvider) => false;

        public static bool OptionsProviderGetNumKeys(OptionsProviderRef inOptionsProvider, out long outCount)
        {
            outCount = 0;
            return false;
        }

        public static bool OptionsProviderGetValue(OptionsProviderRef inOptionsProvider, string inKey, TypedValueRef outValue) => false;

        #endregion

        #region Entities

        public static bool EntitiesGetNumFaces(EntitiesRef inEntities, out ulong outCount)
        {
            outCount = 0;
            return false;
        }

        public static bool EntitiesGetFaces(EntitiesRef inEntities, ulong inLength, FaceRef[] outFaces, out ulong outCount)
        {
            outCount = 0;
            return false;
        }

        public static bool EntitiesGetNumInstances(EntitiesRef inEntities, out long outCount)
        {
            outCount = 0;
            return false;
        }

        public static bool EntitiesGetInstances(EntitiesRef inEntities, long inLength, ComponentInstanceRef[] outInstances, out long outCount)
        {
            outCount = 0;
            return false;
        }

        public static bool EntitiesGetNumGroups(EntitiesRef inEntities, out long outCount)
        {
            outCount = 0;
            return false;
        }

        public static bool EntitiesGetGroups(EntitiesRef inEntities, long inLength, GroupRef[] outGroups, out long outCount)
        {
            outCount = 0;
            return false;
        }

        #endregion

        #region Components, groups, drawing elements and layers

        public static bool ComponentInstanceGetName(ComponentInstanceRef inInstance, StringRef outName) => false;
        public static bool ComponentInstanceGetDefinition(ComponentInstanceRef inInstance, ComponentDefinitionRef outDefinition) => false;

        public static bool ComponentInstanceGetTransform(ComponentInstanceRef inInstance, out Transformation outTransform)
        {
            outTransform = Transformation.Identity;
            return false;
        }

        public static DrawingElementRef ComponentInstanceToDrawingElement(ComponentInstanceRef inInstance) => new DrawingElementRef { intPtr = inInstance.intPtr };

        public static bool ComponentDefinitionGetName(ComponentDefinitionRef inDefinition, StringRef outName) => false;
        public static bool ComponentDefinitionGetGuid(ComponentDefinitionRef inDefinition, StringRef outGuid) => false;
        public static bool ComponentDefinitionGetEntities(ComponentDefinitionRef inDefinition, EntitiesRef outEntities) => false;

        public static bool GroupGetName(GroupRef inGroup, StringRef outName) => false;
        public static bool GroupGetEntities(GroupRef inGroup, EntitiesRef outEntities) => false;

        public static bool GroupGetTransform(GroupRef inGroup, out Transformation outTransform)
        {
            outTransform = Transformation.Identity;
            return false;
        }

        public static DrawingElementRef GroupToDrawingElement(GroupRef inGroup) => new DrawingElementRef { intPtr = inGroup.intPtr };

        public static bool DrawingElementGetHidden(DrawingElementRef inElement, out bool outHidden)
        {
            outHidden = false;
            return false;
        }

        public static bool DrawingElementGetLayer(DrawingElementRef inElement, LayerRef outLayer) => false;
        public static bool DrawingElementGetMaterial(DrawingElementRef inElement, MaterialRef outMaterial) => false;

        public static bool LayerGetVisibility(LayerRef inLayer, out bool outVisible)
        {
            outVisible = false;
            return false;
        }

        #endregion

        #region Faces, loops, vertices and mesh helpers

        public static DrawingElementRef FaceToDrawingElement(FaceRef inFace) => new DrawingElementRef { intPtr = inFace.intPtr };

        public static bool FaceGetFrontMaterial(FaceRef inFace, MaterialRef outMaterial) => false;
        public static bool FaceGetBackMaterial(FaceRef inFace, MaterialRef outMaterial) => false;
        public static bool FaceGetOuterLoop(FaceRef inFace, LoopRef outLoop) => false;

        public static bool FaceGetNumInnerLoops(FaceRef inFace, out long outCount)
        {
            outCount = 0;
            return false;
        }

        public static bool FaceGetInnerLoops(FaceRef inFace, int inLength, LoopRef[] outLoops, out long outCount)
        {
            outCount = 0;
            return false;
        }

        public static bool FaceGetNormal(FaceRef inFace, out Vector3D outNormal)
        {
            outNormal = default(Vector3D);
            return false;
        }

        public static bool LoopGetNumVertices(LoopRef inLoop, out long outCount)
        {
            outCount = 0;
            return false;
        }

        public static bool LoopGetVertices(LoopRef inLoop, long inLength, VertexRef[] outVertices, out long outCount)
        {
            outCount = 0;
            return false;
        }

        public static bool VertexGetPosition(VertexRef inVertex, ref Point3D ioPosition) => false;

        public static bool MeshHelperCreate(MeshHelperRef outHelper, FaceRef inFace) => false;
        /// <summary>
        /// As ModelRelease: nothing is freed and the reference keeps its pointer. SketchUp's
        /// SUMeshHelperRelease frees the helper and resets the reference to invalid.
        /// MeshHelperCreate always fails here, so a fresh reference stays zero and this returns
        /// false.
        /// </summary>
        public static bool MeshHelperRelease(MeshHelperRef inHelper) => inHelper.intPtr != IntPtr.Zero;

        public static bool MeshHelperGetNumVertices(MeshHelperRef inHelper, out long outCount)
        {
            outCount = 0;
            return false;
        }

        public static bool MeshHelperGetNumTriangles(MeshHelperRef inHelper, out long outCount)
        {
            outCount = 0;
            return false;
        }

        public static bool MeshHelperGetVertices(MeshHelperRef inHelper, long inLength, Point3D[] outVertices, out long outCount)
        {
            outCount = 0;
            return false;
        }

        public static bool MeshHelperGetNormals(MeshHelperRef inHelper, long inLength, Vector3D[] outNormals, out long outCount)
        {
            outCount = 0;
            return false;
        }

        public static bool MeshHelperGetFrontSTQCoords(MeshHelperRef inHelper, long inLength, Point3D[] outCoords, out long outCount)
        {
            outCount = 0;
            return false;
        }

        public static bool MeshHelperGetBackSTQCoords(MeshHelperRef inHelper, long inLength, Point3D[] outCoords, out long outCount)
        {
            outCount = 0;
            return false;
        }

        public static bool MeshHelperGetVertexIndices(MeshHelperRef inHelper, long inLength, ulong[] outIndices, out long outCount)
        {
            outCount = 0;
            return false;
        }

        #endregion

        #region Transformations

        public static bool TransformationGetOrigin(ref Transformation inTransform, out Point3D outOrigin)
        {
            outOrigin = new Point3D { x = inTransform[12], y = inTransform[13], z = inTransform[14] };
            return true;
        }

        public static bool TransformationGetXAxis(ref Transformation inTransform, out Vector3D outAxis)
        {
            outAxis = new Vector3D { x = inTransform[0], y = inTransform[1], z = inTransform[2] };
            return true;
        }

        public static bool TransformationGetYAxis(ref Transformation inTransform, out Vector3D outAxis)
        {
            outAxis = new Vector3D { x = inTransform[4], y = inTransform[5], z = inTransform[6] };
            return true;
        }

        public static bool TransformationGetZAxis(ref Transformation inTransform, out Vector3D outAxis)
        {
            outAxis = new Vector3D { x = inTransform[8], y = inTransform[9], z = inTransform[10] };
            return true;
        }

        #endregion

        #region Materials, textures and image reps

        public static bool MaterialGetName(MaterialRef inMaterial, StringRef outName) => false;

        public static bool MaterialGetUseOpacity(MaterialRef inMaterial, out bool outUseOpacity)
        {
            outUseOpacity = false;
            return false;
        }

        public static bool MaterialGetOpacity(MaterialRef inMaterial, out double outOpacity)
        {
            outOpacity = 0.0;
            return false;
        }

        public static bool MaterialGetColor(MaterialRef inMaterial, out ColorRGBA outColor)
        {
            outColor = default(ColorRGBA);
            return false;
        }

        public static bool MaterialGetType(MaterialRef inMaterial, out ColorMaterialTypeConstants outType)
        {
            outType = ColorMaterialTypeConstants.Color;
            return false;
        }

        public static bool MaterialGetTexture(MaterialRef inMaterial, TextureRef outTexture) => false;

        public static bool TextureGetFileName(TextureRef inTexture, StringRef outFileName) => false;

        public static bool TextureGetUseAlphaChannel(TextureRef inTexture, out bool outUseAlpha)
        {
            outUseAlpha = false;
            return false;
        }

        public static bool TextureGetAverageColor(TextureRef inTexture, out ColorRGBA outColor)
        {
            outColor = default(ColorRGBA);
            return false;
        }

        public static bool TextureGetDimensions(TextureRef inTexture, out long outWidth, out long outHeight, out double outSScale, out double outTScale)
        {
            outWidth = outHeight = 0;
            outSScale = outTScale = 0.0;
            return false;
        }

        public static bool TextureGetImageRep(TextureRef inTexture, ImageRepRef outImageRep) => false;

        public static bool ImageRepCreate(ImageRepRef outImageRep)
        {
            outImageRep.intPtr = NewHandle(new ImageRep());
            return true;
        }

        public static bool ImageRepRelease(ImageRepRef inImageRep) => Release(ref inImageRep.intPtr);

        public static bool ImageRepGetDataSize(ImageRepRef inImageRep, out long outDataSize, out long outBitsPerPixel)
        {
            ImageRep imageRep = Target<ImageRep>(inImageRep.intPtr);
            outDataSize = imageRep?.Data.Length ?? 0;
            outBitsPerPixel = 0;
            return imageRep != null;
        }

        public static bool ImageRepGetData(ImageRepRef inImageRep, long inDataSize, byte[] outData)
        {
            ImageRep imageRep = Target<ImageRep>(inImageRep.intPtr);
            if (imageRep == null || inDataSize < imageRep.Data.Length)
                return false;
            Array.Copy(imageRep.Data, outData, imageRep.Data.Length);
            return true;
        }

        public static bool ImageRepGetRowPadding(ImageRepRef inImageRep, out long outPadding)
        {
            outPadding = 0;
            return Target<ImageRep>(inImageRep.intPtr) != null;
        }

        #endregion

        #region Strings and typed values

        public static bool StringCreate(StringRef outString)
        {
            outString.intPtr = NewHandle(new StringValue());
            return true;
        }

        public static bool StringRelease(StringRef inString) => Release(ref inString.intPtr);

        public static bool StringGetUTF8Length(StringRef inString, out long outLength)
        {
            StringValue value = Target<StringValue>(inString.intPtr);
            outLength = value == null ? 0 : Encoding.UTF8.GetByteCount(value.Text);
            return value != null;
        }

        public static bool StringGetUTF8(StringRef inString, long inLength, byte[] outChars, out long outCount)
        {
            StringValue value = Target<StringValue>(inString.intPtr);
            outCount = 0;
            if (value == null)
                return false;
            byte[] bytes = Encoding.UTF8.GetBytes(value.Text);
            outCount = Math.Min(inLength, bytes.Length);
            Array.Copy(bytes, outChars, outCount);
            return true;
        }

        public static bool StringGetUTF16Length(StringRef inString, out long outLength)
        {
            StringValue value = Target<StringValue>(inString.intPtr);
            outLength = value?.Text.Length ?? 0;
            return value != null;
        }

        public static bool StringGetUTF16(StringRef inString, long inLength, out string outChars, out long outCount)
        {
            StringValue value = Target<StringValue>(inString.intPtr);
            outChars = value == null ? null : value.Text.Substring(0, (int)Math.Min(inLength, value.Text.Length));
            outCount = outChars?.Length ?? 0;
            return value != null;
        }

        public static bool TypedValueCreate(TypedValueRef outValue)
        {
            outValue.intPtr = NewHandle(new TypedValue());
            return true;
        }

        public static bool TypedValueRelease(TypedValueRef inValue) => Release(ref inValue.intPtr);

        public static bool TypedValueGetType(TypedValueRef inValue, out TypedValueType outType)
        {
            TypedValue value = Target<TypedValue>(inValue.intPtr);
            outType = value?.Type ?? TypedValueType.TypedValueType_Empty;
            return value != null;
        }

        public static bool TypedValueGetInt32(TypedValueRef inValue, out int outInt32)
        {
            TypedValue value = Target<TypedValue>(inValue.intPtr);
            outInt32 = value != null && value.Type == TypedValueType.TypedValueType_Int32 ? value.Int32 : 0;
            return value != null && value.Type == TypedValueType.TypedValueType_Int32;
        }

        #endregion
    }
}
