using System;

namespace GalriVo.Core.Services
{
    /// <summary>
    /// Represent the argument of <see cref="IService.ServiceStatusChanged"/> event.
    /// </summary>
    public class ServiceStatusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The service itself
        /// </summary>
        public readonly IService Service;

        /// <summary>
        /// The new service status
        /// </summary>
        public readonly ServiceStatus Status;

        /// <summary>
        /// The message associated with the new service status.
        /// </summary>
        public readonly string Message;

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceStatusChangedEventArgs"/> class.
        /// </summary>
        public ServiceStatusChangedEventArgs(IService inService, ServiceStatus inStatus)
            : this(inService, inStatus, null)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceStatusChangedEventArgs"/> class.
        /// </summary>
        public ServiceStatusChangedEventArgs(IService inService, ServiceStatus inStatus, string inMessage)
        {
            Service = inService;
            Status = inStatus;
            Message = inMessage;
        }
    }
}
