namespace GalriVo.Geometry.Kinematics.Joints
{
    /// <summary>
    /// Represents a joint handle.
    /// </summary>
    public interface IJointHandle
    {
        /// <summary>
        /// Initializes the joint to play.
        /// </summary>
        void PrepareClipToPlay();
    }
}
