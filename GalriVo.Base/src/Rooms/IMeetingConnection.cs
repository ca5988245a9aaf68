using System;
using GalriVo.Base.Macros;

namespace GalriVo.Base.Rooms
{
    /// <summary>
    /// A Meeting connection descriptor.
    /// </summary>
    public interface IMeetingConnection : Editables.IEditable, Types.ICloneable, UndoRedo.IUndoable
    {
        /// <summary>
        /// Gets the type of the manager.
        /// </summary>
        /// <value>
        /// The type of the manager.
        /// </value>
        Type ManagerType { get; }

        /// <summary>
        /// Gets the meeting connection description.
        /// </summary>
        /// <value>
        /// The meeting connection description.
        /// </value>
        string MeetingConnectionDescription { get; }

        /// <summary>
        /// Determines whether this instance can connect.
        /// </summary>
        bool CanConnect { get; }
    }

}
