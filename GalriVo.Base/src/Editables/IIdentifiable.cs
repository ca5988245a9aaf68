/*
 * A referenceable object that also carries a Guid identifier.
 */
using System;

namespace GalriVo.Base.Editables {
	public interface IIdentifiable : IReferenceable {
		Guid Identifier { get; }
	}
}
