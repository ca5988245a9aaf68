/*
 * Concrete ORIENTED_OPEN_SHELL mapper for OrientedOpenShell items, using Face for faces and
 * OpenShell for the referenced shell. Every accessor reads or writes one property of the item, so
 * the attribute order comes entirely from the base mappers.
 */
using GalriVo.RW.Step.Items;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class OrientedOpenShellMapper : OrientedOpenShellBaseMapper<OrientedOpenShell, Face, OpenShell>
    {
        #region Protected Methods

        protected override void SetName(OrientedOpenShell inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetFaceList(OrientedOpenShell inItem, List<Face> inFaceList)
        {
            inItem.FaceList = inFaceList;
        }
        /// <summary>
        /// Writes into the list already stored by SetFaceList, so that list needs a slot at
        /// inIndix.
        /// </summary>
        protected override void SetFace(OrientedOpenShell inItem, int inIndix, Face inFace)
        {
            inItem.FaceList[inIndix] = inFace;
        }

        /// <summary>
        /// Invoked from the binder callback that the base Read registers, with the value already
        /// cast to OpenShell.
        /// </summary>
        protected override void SetOpenShellElement(OrientedOpenShell inItem, OpenShell inOpenShellElement)
        {
            inItem.OpenShellElement = inOpenShellElement;
        }

        protected override void SetOrientation(OrientedOpenShell inItem, bool inOrientation)
        {
            inItem.Orientation = inOrientation;
        }

        protected override string GetName(OrientedOpenShell inItem)
        {
            return inItem.Name;
        }

        protected override List<Face> GetFaceList(OrientedOpenShell inItem)
        {
            return inItem.FaceList;
        }

        protected override OpenShell GetOpenShellElement(OrientedOpenShell inItem)
        {
            return inItem.OpenShellElement;
        }

        protected override bool GetOrientation(OrientedOpenShell inItem)
        {
            return inItem.Orientation;
        }

        #endregion Protected Methods
    }
}
