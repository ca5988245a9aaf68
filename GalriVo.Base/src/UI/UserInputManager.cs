/*
 * A process-wide singleton that answers whether a key or mouse button is down by calling delegates
 * plugged in from outside. While no delegate is set, both queries answer false.
 */
using GalriVo.Base.Commands;

namespace GalriVo.Base.UI
{
    public sealed class UserInputManager 
    {
        #region private member

        private static readonly object ThreadLock = new object();
        private static UserInputManager instance;

        #endregion


        #region public delegates

        public delegate bool IsKeyDownDelegate(Keys inKeys);
        public delegate bool IsMouseDownDelegate(MouseButton inButton);

        #endregion


        #region constructors
        /// <summary>
        /// Singleton access
        /// </summary>
        public static UserInputManager Current
        {
            get {
                // Creation happens under the lock, so concurrent first calls still produce a
                // single instance.
                lock(ThreadLock){
                    if (instance == null) instance = new UserInputManager();
                }
                return instance;
            }
        }
        private UserInputManager()
        {
            IsKeyDownMethod = null;
            IsMouseDownMethod = null;
        }

        #endregion


        #region public properties

        /// <summary>
        /// Replaceable checks; a null delegate means the input is reported as not pressed.
        /// </summary>
        public IsKeyDownDelegate IsKeyDownMethod { get; set; }
        public IsMouseDownDelegate IsMouseDownMethod { get; set; }

        #endregion


        #region public methods

        public bool IsKeyDown(Keys inKeys)
        {
            // Short-circuit: the delegate is called only when it is set.
            return IsKeyDownMethod != null && IsKeyDownMethod(inKeys); 
        }
        public bool IsMouseDown(MouseButton inButton)
        {
            return IsMouseDownMethod != null && IsMouseDownMethod(inButton); 
        }

        #endregion
    }
}
