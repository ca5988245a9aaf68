using GalriVo.Core.Services;
using System.ComponentModel;

namespace GalriVo.Base.ArFeatures
{
    /// <summary>
    /// Interface that provide Ar (Augmented Reality) features service.
    /// </summary>
    public interface IArFeaturesService : IService, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the meshe manager provider.
        /// </summary>
        IArMeshesManager ArMeshesManager { get; }

        /// <summary>
        /// Gets the plane manager provider.
        /// </summary>
        IArPlanesManager ArPlanesManager { get; }

        /// <summary>
        /// Gets the value that determine if is necessary to create Ar features.
        /// </summary>
        bool CreateArItems { get; }

        /// <summary>
        /// Gets or sets the value that determine if is necessary to create planes from Ar environment this property.
        /// </summary>
        bool CreateArPlanes { get; set; }

        /// <summary>
        /// Gets or sets the value that determine if is necessary to create meshes from Ar environment this property.
        /// </summary>
        bool CreateArMeshes { get; set; }

        /// <summary>
        /// Gets or sets the meshes density from Ar environment this property.
        /// </summary>
        double MeshDensity { get; set; }

        /// <summary>
        /// Registers a meshes manager provider.
        /// </summary>
        /// <param name="inHelper">A meshes manager provider</param>
        /// <returns>true if this service does not already contain the specified manager provider, otherwise false</returns>
        bool RegisterMeshesManager(IArMeshesManager inHelper);

        /// <summary>
        /// Registers a planes manager provider.
        /// </summary>
        /// <param name="inHelper">A planes manager provider</param>
        /// <returns>true if this service does not already contain the specified manager provider, otherwise false</returns>
        bool RegisterPlanesManager(IArPlanesManager inHelper);

        /// <summary>
        /// Unregisters a meshes manager provider
        /// </summary>
        /// <param name="inHelper">A meshes manager provider</param>
        /// <returns>true if the helper is part of the service and has been unregistered, otherwise false</returns>
        bool UnregisterMeshesManager(IArMeshesManager inHelper);

        /// <summary>
        /// Unregisters a planes manager provider
        /// </summary>
        /// <param name="inHelper">A planes manager provider</param>
        /// <returns>true if the helper is part of the service and has been unregistered, otherwise false</returns>
        bool UnregisterPlanesManager(IArPlanesManager inHelper);

        /// <summary>
        /// Gets if request environment capture can be proceded.
        /// </summary>
        bool CanRequestEnvironmentCapture { get; }
        
        /// <summary>
        /// Invoke a request environment capture that will generate Planes and Meshes if their properties value is true.
        /// </summary>
        /// <returns>true if request environment capture was performed</returns>
        bool RequestEnvironmentCapture();
    }
}
