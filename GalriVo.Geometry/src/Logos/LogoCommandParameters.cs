using GalriVo.Base.Commands;

namespace GalriVo.Geometry.Logos
{
    /// <summary>
    /// Gère les paramètres de la commande
    /// </summary>
    public class LogoCommandParameters : CommandParameters
    {
        private ILogo logo;

        /// <summary>
        /// Constructeur vide
        /// </summary>
        public LogoCommandParameters()
        {
            // The empty form starts without a logo until FillParameter or the Logo setter provides
            // one.
            logo = null;
        }

        /// <summary>
        /// Constructeur à partir d'un logo
        /// </summary>
        /// <param name="inLogo">Logo à éditer</param>
        public LogoCommandParameters(ILogo inLogo) : base(inLogo)
        {
            logo = inLogo;
        }

        /// <summary>
        /// <see cref="CommandParameters.FillParameter(object)"/>
        /// </summary>
        public override bool FillParameter(object inParameter)
        {
            // A non-logo argument leaves the logo null, which later makes CanExecute return false;
            // the base still receives the argument and decides the result.
            logo = inParameter as ILogo;

            return base.FillParameter(inParameter);
        }

        /// <summary>
        /// Logo à éditer
        /// </summary>
        public ILogo Logo { get => logo; set => logo = value; }
    }
}
