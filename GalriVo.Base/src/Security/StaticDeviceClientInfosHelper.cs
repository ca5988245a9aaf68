using System;
using System.Diagnostics.CodeAnalysis;
using GalriVo.Core.Helpers;

namespace GalriVo.Base.Security
{
    /// <summary>
    /// Helper qui organise les informations du device du client de manière statique.
    /// </summary>
    public sealed class StaticDeviceClientInfosHelper : IDeviceClientInfosHelper
    {
        #region Private Fields

        /// <summary>
        /// All four fields are readonly and set only in the constructors, so each property always
        /// returns exactly what was passed at construction.
        /// </summary>
        private readonly string friendlyName;
        private readonly string id;
        private readonly string operatingSystem;
        private readonly string userName;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Only the id is kept; FriendlyName, OperatingSystem and UserName stay null for an
        /// instance built this way.
        /// </summary>
        public StaticDeviceClientInfosHelper(string inId)
        {
            friendlyName = null;
            id = inId;
            operatingSystem = null;
            userName = null;
        }

        /// <summary>
        /// Values are stored as given, with no null or format check, so any of them may come back
        /// null.
        /// </summary>
        public StaticDeviceClientInfosHelper(string inFriendlyName, string inId,
                                             string inOperatingSystem, string inUserName)
        {
            friendlyName = inFriendlyName;
            id = inId;
            operatingSystem = inOperatingSystem;
            userName = inUserName;
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Nom qualifiant le device client.
        /// </summary>
        public string FriendlyName
        {
            get
            {
                return friendlyName;
            }
        }

        /// <summary>
        /// Clé identifiant le device client.
        /// </summary>
        public string Id
        {
            get
            {
                return id;
            }
        }

        /// <summary>
        /// Système d'exploitation du device client.
        /// </summary>
        public string OperatingSystem
        {
            get
            {
                return operatingSystem;
            }
        }

        /// <summary>
        /// Nom de l'utilisateur du device client.
        /// </summary>
        public string UserName
        {
            get
            {
                return userName;
            }
        }

        #endregion Public Properties
    }
}
