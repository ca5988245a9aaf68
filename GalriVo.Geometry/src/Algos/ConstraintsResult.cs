/*
 * Holds the constraint results shared with ConstraintsFinder plus a Success flag; Results skips
 * null entries, and Clear removes only deletable entries and reports whether any were removed.
 */
using System.Collections.Generic;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Constraints;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry.Algos
{
	public sealed class ConstraintsResult
	{
		public bool Success;

		public readonly List<IConstraintResult> results = new List<IConstraintResult>(4);


		public IEnumerable<IConstraintResult> Results
		{
			get
			{
				foreach (var item in this.results)
				{
					if (item != null)
					{
						yield return item;
					}
				}
			}
		}


		public bool Clear()
		{
			bool result = false;
			for (int i = this.results.Count - 1; i >= 0; i--)
			{
				if (this.results[i] != null && this.results[i].CanDelete)
				{
					this.results.RemoveAt(i);
					result = true;
				}
			}
			return result;
		}
	}

}
