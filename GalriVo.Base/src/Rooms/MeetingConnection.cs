using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Threading;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Core.Types;

namespace GalriVo.Base.Rooms
{
  /// <summary>
  /// Define the description of a meeting.
  /// </summary>
  public struct MeetingDescription
  {
    /// <summary>
    /// Get or sets the name of the meeting.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Get or set the password of the meeting.
    /// </summary>
    public string Password { get; set; }
  }

  /// <summary>
  /// Define a <see cref="IMeetingConnection"/> which is the base class for all meeting connections.
  /// </summary>
  [DataContract]
  [KnownType("GetKnownType")]
  public abstract class MeetingConnection : Editable, IMeetingConnection
  {
    #region IMeetingConnection Members

    /// <summary>
    /// Gets the type of the manager.
    /// </summary>
    /// <value>The type of the manager.</value>
    public abstract Type ManagerType { get; }

    /// <summary>
    /// Get the description of the meeting connection.
    /// </summary>
    public abstract string MeetingConnectionDescription { get; }

    /// <summary>
    /// Gets a value indicating whether this instance can connect.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance can connect; otherwise, <c>false</c>.
    /// </value>
    public abstract bool CanConnect { get; }

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="MeetingConnection"/> class.
    /// </summary>
    protected MeetingConnection()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MeetingConnection"/> class.
    /// </summary>
    /// <param name="inReader">The reader to use.</param>
    protected MeetingConnection(IReader inReader)
      : base(inReader)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MeetingConnection"/> class.
    /// </summary>
    /// <param name="inMeetingConnection">The meeting connection to copy.</param>
    protected MeetingConnection(MeetingConnection inMeetingConnection)
      : this(inMeetingConnection, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MeetingConnection"/> class.
    /// </summary>
    /// <param name="inMeetingConnection">The meeting connection to copy.</param>
    /// <param name="inInfos">The copying infos.</param>
    protected MeetingConnection(MeetingConnection inMeetingConnection, CopyingInfos inInfos)
      : base(inMeetingConnection, inInfos)
    {
    }

    #endregion

    #region Overrides of Equatable

    /// <summary>
    /// Determin whether the specified object is equal to this instance.
    /// </summary>
    /// <param name="obj">The object to compare with this instance.</param>
    /// <returns>True if object is equal to this instance, false otherwise.</returns>
    public override bool Equals(object obj)
    {
      // Any object that is not a MeetingConnection, including null, becomes null here and compares
      // unequal.
      return this.Equals(obj as MeetingConnection);
    }

    /// <summary>
    /// Get the hascode of the instance.
    /// This implementation returns the default hascode (RuntimeHelpers.GetHashCode(this)).
    /// </summary>
    /// <returns>Hascode of the instance.</returns>
    public override int GetHashCode()
    {
      // The hash is based on object identity, matching Equals(MeetingConnection), which compares
      // instances by identity.
      return RuntimeHelpers.GetHashCode(this);
    }

    #endregion

    #region IMeetingConnection Members

    /// <summary>
    /// Creates a copy of the current instance.
    /// </summary>
    /// <returns>A new instance of the curent object.</returns>
    public virtual IMeetingConnection Copy()
    {
      // Depends on Clone returning an object that implements IMeetingConnection; the cast throws
      // otherwise.
      return (IMeetingConnection)this.Clone();
    }

    /// <summary>
    /// Load a <see cref="IMeetingConnection"/> from his binary representation.
    /// </summary>
    /// <param name="inBuffer">Buffer of data to be loaded.</param>
    /// <returns>The loaded <see cref="IMeetingConnection"/>.</returns>
    public static IMeetingConnection Load(byte[] inBuffer, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
    {
      // The memory stream is wrapped around the caller's buffer and disposed once loading
      // finishes.
      using (var stream = new MemoryStream(inBuffer))
      {
        // Always read with the binary serializer, so the bytes must come from Save.
        return Editable.Load<IMeetingConnection>(stream, SerializerType.Binary, inCancellationToken, inProgress);
      }
    }

    /// <summary>
    /// Load a <see cref="IMeetingConnection"/> from his binary representation.
    /// </summary>
    /// <param name="inStream">Stream which contains  the stream to be loaded.</param>
    /// <returns>The loaded <see cref="IMeetingConnection"/>.</returns>
    public static IMeetingConnection Load(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
    {
      // The stream is not disposed here; the caller keeps ownership of it.
      return Editable.Load<IMeetingConnection>(inStream, SerializerType.Binary, inCancellationToken, inProgress);
    }

    /// <summary>
    /// Save the <see cref="IMeetingConnection"/> in a binary format.
    /// </summary>
    /// <returns>A byte array which represents the current <see cref="IMeetingConnection"/>.</returns>
    public byte[] Save(CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
    {
      using (var stream = new MemoryStream())
      {
        // Written with the same binary serializer and no options, so Load can read the result
        // back.
        this.Save(stream, SerializerType.Binary, WriterOptions.None, inCancellationToken, inProgress);

        // ToArray copies the bytes, so the array is still usable after the stream is disposed.
        return stream.ToArray();
      }
    }


    /// <summary>
    /// Save the <see cref="IMeetingConnection"/> in a stream with a specific <see cref="ISerializer"/>.
    /// </summary>
    /// <param name="inStream">The stream where to save the current instance.</param>
    /// <param name="inCancellationToken">Cancellation token which can be used to abort the processing.</param>
    /// <param name="inProgress">Object used to inform on the progress of processing.</param>
    /// <returns>Return <c>true</c> if all is ok, <c>false</c> otherwise.</returns>
    public bool Save(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
    {
      // The caller's stream is left open and in place after writing.
      return this.Save(inStream, SerializerType.Binary, WriterOptions.None, inCancellationToken, inProgress);
    }
    #endregion

    #region Members of Equalisable
    /// <summary> Indicates whether this instance is equal to another instance. </summary>
    public bool Equals(MeetingConnection other)
    {
      // Null is never equal.
      if (other == null)
        return false;

      // Two meeting connections are equal only when they are the same instance.
      return ReferenceEquals(this, other);
    }
    #endregion
    #region Object management
    /// <summary>
    /// Marked Preserve because it is only reached through the KnownType attribute by name, never by
    /// a direct call.
    /// </summary>
    [Preserve]
    private static IEnumerable<Type> GetKnownType()
    {
      // Serialization knows every type registered with the known-object factory at the time the
      // contract is built.
      return ApplicationContext.Current.KnownObjectFactory.GetAll();
    }
    #endregion
    #region Members of Editable
    /// <summary>
    /// This list holds only the base type; derived types come in through GetKnownType.
    /// </summary>
    public override Type[] GetKnownTypes()
    {
      return new Type[] { typeof(MeetingConnection) };
    }
    #endregion
  }
}
