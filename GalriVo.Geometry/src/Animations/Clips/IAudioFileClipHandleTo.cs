namespace GalriVo.Geometry.Animations.Clips
{
    /// <summary>
    /// Clip handler for an audio file, adding the playable length of that file.
    /// </summary>
    public interface IAudioFileClipHandleTo : IClipHandleTo
    {
        /// <summary>
        /// In seconds.
        /// </summary>
        float Duration { get; }
    }
}
