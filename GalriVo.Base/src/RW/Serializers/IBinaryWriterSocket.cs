namespace GalriVo.Base.RW.Serializers
{
    /// <summary>
    /// BinaryWriter Socket, interface.
    /// </summary>
    public interface IBinaryWriterSocket
    {
        /// <summary>
        /// Starts a writing operation.
        /// </summary>
        /// <param name="inSize">The total size of the object to write.</param>
        bool Start(long inSize);

        /// <summary>
        /// Notifies that a segment (stream) has been written into the file.
        /// </summary>
        /// <param name="inProgress">The current progress percentage.</param>
        bool AfterWriteStream(int inProgress);

        /// <summary>
        /// Ends the writing operation.
        /// </summary>
        bool End();
    }
}
