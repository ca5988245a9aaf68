/*
 * Result codes for one parse step: end of stream, empty line, or success.
 */
namespace GalriVo.RW
{
	enum ParseReturn
	{
		EndOfStream,
		EmptyLine,
		Ok
	}
}
