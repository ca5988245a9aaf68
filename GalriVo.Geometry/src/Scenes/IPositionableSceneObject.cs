using GalriVo.Base.Geometry;
using GalriVo.Geometry.Constraints;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.Scenes
{
    /// <summary>
    /// Defines the interface for a scene object that is positionable in the scene.
    /// </summary>
    public interface IPositionableSceneObject:
        // core
        ISceneObject,
        // derived
        ILayerProvider,
        IPositioningFrameProvider,
        IGoNearFrameProvider,
        IPlaneRefProvider,
        IPlaneProvider,
        IPointRefProvider,
        IPointProvider,
        IAxisRefProvider,
        IAxisProvider,
        IFrameRefProvider,
        IFrameProvider
    {
        /// <summary>
        /// Gets or sets the absolute display frame.
        /// </summary>
        Frame? DisplayFrame { get; set; }

        /// <summary>
        /// Sets the <see cref="DisplayFrame"/> that comes from the display without changing the offset.
        /// </summary>
        /// <param name="inDisplayFrame">The display frame.</param>
        void SetDisplayFrameFromDisplay(Frame? inDisplayFrame);

        /// <summary>
        /// Gets or sets the frame reference.
        /// </summary>
        FrameRef Frame { get; set; }

        /// <summary>
        /// Changes the <see cref="Frame"/> to the given value.
        /// </summary>
        /// <param name="inValue">The frame reference.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        void SetFrame(FrameRef inValue, bool inManageUndoRedo);

        /// <summary>
        /// Changes the <see cref="Frame"/> to the given value, raw (nothing here, consider using ModifyWithoutUndo() to add more controls).
        /// </summary>
        /// <param name="inValue">The frame reference.</param>
        void SetFrameRaw(FrameRef inValue);

        /// <summary>
        /// Gets the object's box relatively to its parent.
        /// </summary>
        Range3D GetRelativeBox();

        /// <summary>
        /// Gets the object's box relatively to the given frame.
        /// </summary>
        /// <param name="inDestinationFrame">The frame</param>
        Range3D GetRelativeBox(Frame inDestinationFrame);

        /// <summary>
        /// Gets the object's box relatively to its world frame.
        /// </summary>
        OrientedBox3D GetOrientedBox();

        /// <summary>
        /// Gets the object's box relatively to the world frame.
        /// </summary>
        Range3D GetAbsoluteBox();

        /// <summary>
        /// Computes the <see cref="Range3D"/>, meaning its extents in local (= relative) coordinates.
        /// </summary>
        Range3D ComputeBox();

        /// <summary>
        /// Computes the <see cref="OrientedBox3D"/> given an associated frame.
        /// </summary>
        /// <param name="inFrame">The associated frame.</param>
        Range3D ComputeOrientedBox(Frame inFrame);

        /// <summary>
        /// Starts the edition of positionings.
        /// </summary>
        void StartEditPositioning();

        /// <summary>
        /// Ends the edition of positionnings.
        /// </summary>
        void EndEditPositioning();

        /// <summary>
        /// Adds a positioning constraint.
        /// </summary>
        /// <param name="inConstraint">The constraint</param>
        void AddPositioningConstraint(IConstraint inConstraint);

        /// <summary>
        /// Removes a positioning constraint.
        /// </summary>
        /// <param name="inConstraint">The constraint</param>
        void RemovePositioningConstraint(IConstraint inConstraint);
    }
}
