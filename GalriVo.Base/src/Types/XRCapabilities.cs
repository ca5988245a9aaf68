/*
 * These flags combine bitwise; for example, VR together with Passthrough gives 5.
 */
using System;

namespace GalriVo.Base.Types
{
	[Flags]
	public enum XRCapabilities
	{
		None=0,
		VR=1,
		AR=2,
		Passthrough=4,
		Occlusion=8
	}
}
