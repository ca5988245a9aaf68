using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Kinematics
{
    /// <summary>
    /// Represents a kinematic handle. Manages a kinematic's behavour during an animation.
    /// </summary>
    public interface IKinematicHandle
    {
        /// <summary>
        /// Gets or sets the scene in which the kinematic is played. Unlike the read-only scene on
        /// handle-to contracts, this one is writable.
        /// </summary>
        IScene Scene { get; set; }

        /// <summary>
        /// Gets or sets the kinematic.
        /// </summary>
        Kinematic Kinematic { get; set; }

        /// <summary>
        /// Resets the kinematic to its initial state.
        /// </summary>
        void Reset();

        /// <summary>
        /// Prepares the kinematic to be played in a specified time.
        /// </summary>
        void PrepareKinematicToPlay();
    }
}
