using GalriVo.Base;
using GalriVo.Base.Commands;
using GalriVo.Base.Storages;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Providers;
using System.Collections.Generic;

namespace GalriVo.Geometry.Logos
{
    /// <summary>
    /// Creation d'un logo
    /// </summary>
    public sealed class CreateLogoCommandParameter : OpenFileFromStorageCommandParameter
    {
        #region Properties

        /// <summary>
        /// The user name travels beside the file and layer handled by the base parameter; it is
        /// stored as given, with no check for null or empty.
        /// </summary>
        private string userName;

        /// <summary>
        /// Nom de l'utilisateur
        /// </summary>
        public string UserName { get => userName; set => userName = value; }

        /// <summary>
        /// The list reference is kept as passed, not copied, so later changes by the caller show
        /// through this parameter.
        /// </summary>
        private List<IFaceProviderReference> faceReferences;

        /// <summary>
        /// Liste des références des faces
        /// </summary>
        public List<IFaceProviderReference> FaceReferences { get => faceReferences; set => faceReferences = value; }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructeur a partir du nom d'utilisateur et d'un fichier
        /// </summary>
        /// <param name="inUserName">nom de l'utilisateur</param>
        /// <param name="inFilePath">fichier du .3ds</param>
        /// <param name="inFaceReferences">référence des faces à prendre en compte</param>
        /// <param name="inLayer">layer</param>
        public CreateLogoCommandParameter(string inUserName, IStorageFile inFilePath, List<IFaceProviderReference> inFaceReferences, int inLayer)
            : base(inFilePath, inLayer)
        {
            // Only the user name and face list are set here; the storage file and layer are passed
            // to the base constructor first.
            userName = inUserName;
            faceReferences = inFaceReferences;
        }
        #endregion
    }
}
