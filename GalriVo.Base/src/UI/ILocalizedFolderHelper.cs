/*
 * Declares lookups of a folder's localized name and localized path; ClearCache lets callers drop
 * any cached lookups.
 */
using System;
using GalriVo.Core.Helpers;

namespace GalriVo.Base.UI
{
	public interface ILocalizedFolderHelper : IHelper
	{
		String GetLocalizedFolderName(String inFolderPath);
		String GetLocalizedFolderPath(String inFolderPath);
		void ClearCache();
	}
}
