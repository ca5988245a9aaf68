/*
 * A handle for a reflection probe that refreshes the probe and its preview and controls visibility
 * through Show, Hide and IsHidden.
 */
namespace GalriVo.Geometry.ReflectionProbes
{
    using GalriVo.Geometry.Handles;

    public interface IReflectionProbeHandleTo : ISceneObjectHandleTo
    {
        void UpdateReflectionProbe();

        void UpdatePreview();

        bool IsHidden { get; }

        void Show();

        void Hide();
    }
}
