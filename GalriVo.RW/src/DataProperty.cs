namespace GalriVo.RW
{
	enum DataProperty
	{
		/// <summary>
		/// Invalid
		/// </summary>
		Invalid = 0,
		/// <summary>
		/// Red value (8 bit)
		/// </summary>
		R8 = 1,
		/// <summary>
		/// Green value (8 bit)
		/// </summary>
		G8 = 2,
		/// <summary>
		/// Blue value (8 bit)
		/// </summary>
		B8 = 3,
		/// <summary>
		/// Alpha value (8 bit)
		/// </summary>
		A8 = 4,
		/// <summary>
		/// Red value (16 bit)
		/// </summary>
		R16 = 5,
		/// <summary>
		/// Green value (16 bit))
		/// </summary>
		G16 = 6,
		/// <summary>
		/// Blue value (16 bit)
		/// </summary>
		B16 = 7,
		/// <summary>
		/// Alpha value (16 bit)
		/// </summary>
		A16 = 8,
		/// <summary>
		/// Red value (32 bit)
		/// </summary>
		R32 = 9,
		/// <summary>
		/// Green value (32 bit)
		/// </summary>
		G32 = 10,
		/// <summary>
		/// Blue value (32 bit)
		/// </summary>
		B32 = 11,
		/// <summary>
		/// Alpha value (32 bit)
		/// </summary>
		A32 = 12,
		/// <summary>
		/// X Value (Single)
		/// </summary>
		SingleX = 13,
		/// <summary>
		/// Y Value (Single)
		/// </summary>
		SingleY = 14,
		/// <summary>
		/// Z Value (Single)
		/// </summary>
		SingleZ = 15,
		/// <summary>
		/// X Value (Double)
		/// </summary>
		DoubleX = 16,
		/// <summary>
		/// Y Value (Double)
		/// </summary>
		DoubleY = 17,
		/// <summary>
		/// Z Value (Double)
		/// </summary>
		DoubleZ = 18,
		/// <summary>
		/// Data (8 bit)
		/// </summary>
		Data8 = 19,
		/// <summary>
		/// Data (16 bit)
		/// </summary>
		Data16 = 20,
		/// <summary>
		/// Data (32 bit)
		/// </summary>
		Data32 = 21,
		/// <summary>
		/// Data (64 bit)
		/// </summary>
		Data64 = 22,
		/// <summary>
		/// List (8 bit)
		/// </summary>
		List8 = 23 
	}
}
