/*
 * Carries the Configuration that the apply, edit and remove configuration commands act on.
 */
using GalriVo.Base.Commands;

namespace GalriVo.Geometry.Configurations
{
    public class ConfigurationCommandParameters : CommandParameters
    {
        private Configuration configuration;

        #region Properties

        public Configuration Configuration
        {
            get => configuration;
            set => configuration = value;
        }

        #endregion

        #region Ctor

        public ConfigurationCommandParameters()
        {
            configuration = null;
        }

        public ConfigurationCommandParameters(Configuration inConfiguration) : base(inConfiguration)
        {
            configuration = inConfiguration;
        }

        #endregion

        #region Overrides

        public override bool FillParameter(object inParameter)
        {
            // The as cast stores null for any argument that is not a Configuration, so those
            // commands then stop early. The base class still decides the return value.
            configuration = inParameter as Configuration;

            return base.FillParameter(inParameter);
        }

        #endregion
    }
}
