/*
 * Declares a factory callback that builds an IKnownObject from an IReader.
 */
using GalriVo.Base.RW.Serializers;

namespace GalriVo.Base.Types
{
	public delegate IKnownObject InstanciateWithReaderKnownObjectDelegate(IReader inReader);
}
