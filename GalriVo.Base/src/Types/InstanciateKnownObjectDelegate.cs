/*
 * Declares a parameterless factory callback that returns an IKnownObject.
 */
using GalriVo.Base.RW.Serializers;

namespace GalriVo.Base.Types
{
	public delegate IKnownObject InstanciateKnownObjectDelegate();
}
