/*
 * Declares a callback that takes a type and returns an array of types.
 */
using System;

namespace GalriVo.Base.Types
{
	public delegate Type[] ValidateTypeDelegate(Type inType);
}
