using System.Reflection;

namespace GalriVo.Base.UI
{
    /// <summary>   Interface for splash screen manager. </summary>
    public interface ISplashScreenManager
    {
        /// <summary>   Gets or sets the resource assembly. </summary>
        /// <value> The resource assembly. </value>
        Assembly ResourceAssembly { get; set; }

        /// <summary>   Gets or sets the name of the resource. </summary>
        /// <value> The name of the resource. </value>
        string ResourceName { get; set; }

        /// <summary>
        /// Gets or sets the Delay (in milliseconds) to wait before closing the splash screen.
        /// </summary>
        /// <value> The delay. </value>
        int Delay { get; set; }

        /// <summary>   Gets or sets a value indicating whether this object can be hidden. </summary>
        /// <value> True if this object can be hidden, false if not. </value>
        bool CanHide { get; set; }

        /// <summary>   Shows this object. </summary>
        void Show();

        /// <summary>   Hides the object. </summary>
        /// <param name="inForce">  True to force. </param>
        void Hide(bool inForce);

        /// <summary>   Adds a message. </summary>
        /// <param name="inMessage">    The message. </param>
        void AddMessage(string inMessage);

        /// <summary>   Adds a message. </summary>
        /// <param name="inMessage">                The message. </param>
        /// <param name="inProgressPercentage">     the progress percentage. </param>
        void AddMessage(string inMessage, int inProgressPercentage);
    }
}
