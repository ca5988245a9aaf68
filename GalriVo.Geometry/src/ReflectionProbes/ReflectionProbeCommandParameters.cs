/*
 * Carries the reflection probe that the reflection probe commands act on; the probe is set by the
 * constructor, by the property setter, or by FillParameter.
 */
using GalriVo.Base;
using GalriVo.Base.Commands;

namespace GalriVo.Geometry.ReflectionProbes {
    public class ReflectionProbeCommandParameters : CommandParameters {
        // Members
        private IReflectionProbe reflectionProbe;

        // Constructor
        public ReflectionProbeCommandParameters() : base() {
            this.reflectionProbe = null;
        }
        public ReflectionProbeCommandParameters(IReflectionProbe inReflectionProbe) : base(inReflectionProbe) {
            this.reflectionProbe = inReflectionProbe;
        }

        // Methods
        public override bool FillParameter(object inParameter) {
            // Because of the as-cast, a parameter that is not an IReflectionProbe sets the probe
            // to null instead of throwing; base.FillParameter still runs and supplies the return
            // value.
            this.reflectionProbe = inParameter as IReflectionProbe;
            return base.FillParameter(inParameter);
        }

        // Properties
        public IReflectionProbe ReflectionProbe {
            get {
                return this.reflectionProbe;
            }
            set {
                this.reflectionProbe = value;
            }
        }
    }
}
