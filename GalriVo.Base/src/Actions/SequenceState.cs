using GalriVo.Core.Attributes;

namespace GalriVo.Base.Actions
{
    public enum SequenceState
    {
        /// <summary>
        /// Recording is zero, so a default SequenceState reads as Recording.
        /// </summary>
        Recording,
        Pause,
        Closed,
        /// <summary>
        /// Same as <see cref="Recording"/>: the sequence takes actions.
        /// </summary>
        Open = Recording
    }
}
