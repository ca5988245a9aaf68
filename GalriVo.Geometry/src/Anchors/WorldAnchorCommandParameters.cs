using GalriVo.Base.Attributes;
using GalriVo.Base.Commands;
using GalriVo.Geometry.Animations;

namespace GalriVo.Geometry.Anchors
{
    /// <summary>
    ///     <para>
    ///         Represents an implementation of <see cref="CommandParameters"/> to be used for commands running with <see cref="WorldAnchor"/> parameter.
    ///     </para>
    /// </summary>
    public class WorldAnchorCommandParameters : CommandParameters
    {
        #region Fields
        /// <summary>
        /// Filled either by the constructor or by FillParameter.
        /// </summary>
        private WorldAnchor worldAnchor;
        #endregion

        #region Constructors

        /// <summary>
        ///     <para>
        ///         Initializes a new instance of the <see cref="WorldAnchorCommandParameters"/> class.
        ///     </para>
        /// </summary>
        public WorldAnchorCommandParameters()
        {
            // Stays null until FillParameter or the setter assigns an anchor; the command checks
            // for this null.
            this.worldAnchor = null;
        }

        /// <summary>
        ///     <para>
        ///         Initializes a new instance of the <see cref="WorldAnchorCommandParameters"/> class.
        ///     </para>
        /// </summary>
        /// <param name="inWorldAnchor">The <see cref="WorldAnchor"/> to work with.</param>
        public WorldAnchorCommandParameters(WorldAnchor inWorldAnchor)
            : base(inWorldAnchor)
        {
            // The anchor is also passed to the base constructor as well as kept in this typed
            // field.
            this.worldAnchor = inWorldAnchor;
        }

        #endregion

        #region Methods

        /// <summary>
        ///     <para>
        ///         Fills this instance parameter of the running command.
        ///     </para>
        /// </summary>
        /// <param name="inParameter">The command parameter object used while the command is running.</param>
        /// <returns>Whether the parameter is handled or not.</returns>
        public override bool FillParameter(object inParameter)
        {
            // A parameter that is not a WorldAnchor clears the field to null; the base class still
            // processes the parameter.
            worldAnchor = inParameter as WorldAnchor;
            return base.FillParameter(inParameter);
        }
        #endregion

        #region Properties

        /// <summary>
        ///     <para>
        ///         Gets or sets the <see cref="WorldAnchor"/> to work with.
        ///     </para>
        /// </summary>
        public WorldAnchor WorldAnchor
        {
            get
            {
                return this.worldAnchor;
            }
            set
            {
                // Plain assignment; it does not update whatever the base class stored.
                this.worldAnchor = value;
            }
        }

        #endregion
    }
}
