/*
 * Adds a flag test for WriterOptions.
 */
using System.Runtime.CompilerServices;

namespace GalriVo.Base.RW.Serializers
{
	public static class WriterOptionsExtensions
	{
		[MethodImpl (MethodImplOptions.AggressiveInlining)]
		public static bool Contains(this WriterOptions inWriterOptions, WriterOptions inToCheck)
		{
			// True only when every bit of inToCheck is set: A|B contains A, but not A|C.
			return (inWriterOptions & inToCheck) == inToCheck;
		}
	}
}
