/*
 * Lets an object add the external files it uses to a caller-supplied list and rebase relative
 * links when the root folder changes.
 */
using System.Collections.Generic;

namespace GalriVo.Base.Documents {
	public interface IExternalPathProvider {
		void GetExternalFiles(List<ExternalFileInformations> ioExternalFiles);

		void UpdateRelativeLink(string inRootFolderBefore, string inRootFolderAfter, bool inManageUndoRedo);
	}
}
