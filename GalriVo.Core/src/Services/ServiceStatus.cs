using System.Runtime.Serialization;

namespace GalriVo.Core.Services
{
    /// <summary>
    /// Service status.
    /// </summary>
    [DataContract]
    public enum ServiceStatus
    {
        /// <summary>
        /// If the service can not be used ryn to recover it.
        /// </summary>
        [EnumMember]
        LostFaulted = 1,

        /// <summary>
        /// If the service can not be used.
        /// </summary>
        [EnumMember]
        Faulted = 2,

        /// <summary>
        /// If the service is ready to work but not hot.
        /// </summary>
        [EnumMember]
        Idle = 5,

        /// <summary>
        /// If the service is instantiated.
        /// </summary>
        [EnumMember]
        Created = 7,

        /// <summary>
        /// If the service do not work and the IU is enable.
        /// </summary>
        [EnumMember]
        Available = 10,

        /// <summary>
        /// If the service is working.
        /// </summary>
        [EnumMember]
        InProgress = 20,

        [EnumMember] Stopped,
        [EnumMember] Starting,
        [EnumMember] Started,
        [EnumMember] Closing,
        [EnumMember] Closed,
        [EnumMember] Running,
        [EnumMember] Connected,
        [EnumMember] Error
    }
}
