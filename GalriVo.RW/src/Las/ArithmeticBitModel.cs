/*
 * Keeps an adaptive estimate that a bit is 0, rebuilt from running counts in update. The interval
 * between rebuilds grows by 5/4 from 4 up to 64 bits.
 */
using System.Runtime.CompilerServices;

namespace GalriVo.RW.Las
{

	internal class ArithmeticBitModel
	{
		internal uint update_cycle;
		internal uint bits_until_update;
		internal uint bit_0_prob;
		internal uint bit_0_count;
		internal uint bit_count;

		public ArithmeticBitModel()
		{
			init();
		}

		public int init()
		{
			bit_0_count = 1;
			bit_count = 2;
			bit_0_prob = 1U << 12;
			update_cycle = bits_until_update = 4;
			return 0;
		}
		internal void update()
		{
			if ((bit_count += update_cycle) > 8192)
			{
				bit_count = (bit_count + 1) >> 1;
				bit_0_count = (bit_0_count + 1) >> 1;
				if (bit_0_count == bit_count) { bit_count++; }
			}

			uint scale = (1U << 31) / bit_count;
			// This is bit_0_count/bit_count on a 2^13 scale: init's 1 of 2 gives (1 * 2^30) >> 18
			// = 4096, the same value as the starting bit_0_prob.
			bit_0_prob = (bit_0_count * scale) >> 18;

			update_cycle = (5 * update_cycle) >> 2;
			if (update_cycle > 64) { update_cycle = 64; }
			bits_until_update = update_cycle;
		}
	}
}
