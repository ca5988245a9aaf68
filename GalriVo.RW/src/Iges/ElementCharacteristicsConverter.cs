/*
 * Registers nothing: both Register overloads, for the reader side and for the writer side, have
 * empty bodies.
 */
using GalriVo.Core.Types;

namespace GalriVo.RW.Iges
{
	internal class ElementCharacteristicsConverter : IgesTypeConverter
	{
		public static void Register(IgesReaderConverterMapper<Length> inMapper, IgesReaderBinder inBinder)
		{
		}

		public static void Register(IgesWriterConverterMapper<Length> inMapper, IgesWriterBinder inBinder)
		{
		}

	}
}
