/*
 * Declares how a type reports its Guid identifier, its known types and its two creation delegates,
 * one without a reader and one with a reader.
 */
using System;
using GalriVo.Base.RW.Serializers;

namespace GalriVo.Base.Types
{
	public interface IKnownObject
	{
		Guid GetTypeIdentifier();
		InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate();
		InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate();
		Type[] GetKnownTypes();
	}
}
