/*
 * A positionable reflection probe that also serves as a plane, point, axis and frame reference
 * provider. It has six settings: the box, the intensity, the custom-skybox flag, and the texture
 * width, height and bytes. Each setting comes as a property plus two setters, one that takes an
 * undo/redo argument and a Raw one that takes none.
 */
namespace GalriVo.Geometry.ReflectionProbes
{
    using GalriVo.Base.Geometry;

    public interface IReflectionProbe : Scenes.IPositionableSceneObject, Providers.IPlaneRefProvider, Providers.IPointRefProvider, Providers.IAxisRefProvider, Providers.IFrameRefProvider
    {
        Range3D ProbeBox { get; set; }
        void SetProbeBox(Range3D inValue, bool inManageUndoRedo);
        void SetProbeBoxRaw(Range3D inValue);

        double Intensity { get; set; }
        void SetIntensity(double inValue, bool inManageUndoRedo);
        void SetIntensityRaw(double inValue);

        bool UseCustomSkybox { get; set; }
        void SetUseCustomSkybox(bool inValue, bool inManageUndoRedo);
        void SetUseCustomSkyboxRaw(bool inValue);

        int CustomSkyboxTextureWidth { get; set; }
        void SetCustomSkyboxTextureWidth(int inValue, bool inManageUndoRedo);
        void SetCustomSkyboxTextureWidthRaw(int inValue);

        int CustomSkyboxTextureHeight { get; set; }
        void SetCustomSkyboxTextureHeight(int inValue, bool inManageUndoRedo);
        void SetCustomSkyboxTextureHeightRaw(int inValue);

        /// <summary>
        /// Because the texture is an array, its elements can be changed in place without going
        /// through any of its setters.
        /// </summary>
        byte[] CustomSkyboxTexture { get; set; }
        void SetCustomSkyboxTexture(byte[] inValue, bool inManageUndoRedo);
        void SetCustomSkyboxTextureRaw(byte[] inValue);
    }
}
