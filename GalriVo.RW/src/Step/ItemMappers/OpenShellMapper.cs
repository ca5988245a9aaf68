/*
 * Maps OpenShell items using Face as the face type, storing the name and face list in the item's
 * own properties.
 */
using GalriVo.RW.Step.Items;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class OpenShellMapper : OpenShellBaseMapper<OpenShell, Face>
    {
        #region Protected Methods

        protected override void SetName(OpenShell inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetFaceList(OpenShell inItem, List<Face> inFaceList)
        {
            inItem.FaceList = inFaceList;
        }
        /// <summary>
        /// Replaces one slot in the list set by SetFaceList, so that list must already be long
        /// enough for inIndix.
        /// </summary>
        protected override void SetFace(OpenShell inItem, int inIndix, Face inFace)
        {
            inItem.FaceList[inIndix] = inFace;
        }

        protected override string GetName(OpenShell inItem)
        {
            return inItem.Name;
        }

        protected override List<Face> GetFaceList(OpenShell inItem)
        {
            return inItem.FaceList;
        }

        #endregion Protected Methods
    }
}
