/*
 * A reference whose target is exposed as an identifiable object.
 */
using GalriVo.Base.Types;

namespace GalriVo.Base.Editables {
	public interface IIdentifiableReference : IReference {
		IIdentifiable Identifiable { get; }
	}
}
