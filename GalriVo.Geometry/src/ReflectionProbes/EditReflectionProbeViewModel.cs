/*
 * Wraps a reflection probe as the editable object of an editing view model; the one-argument
 * constructor titles it with the probe's own Title, the other with a title the caller supplies.
 */
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;

namespace GalriVo.Geometry.ReflectionProbes {
    public sealed class EditReflectionProbeViewModel : EditableViewModel<IReflectionProbe> {
        // Constructor
        public EditReflectionProbeViewModel(IReflectionProbe inReflectionProbe) : this(inReflectionProbe.Title, inReflectionProbe) {
        }
        public EditReflectionProbeViewModel(string inTitle, IReflectionProbe inReflectionProbe) : base(inTitle, inReflectionProbe) {
            this.editable = inReflectionProbe;
        }
    }
}
