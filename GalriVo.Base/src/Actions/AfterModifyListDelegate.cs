/*
 * Called after a list action changes a list, with the change kind.
 */
using System.Collections.Generic;

namespace GalriVo.Base.Actions
{
	public delegate void AfterModifyListDelegate<TValue>(IList<TValue> inList, ListModificationType inModification);
}
