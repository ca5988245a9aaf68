using System.Collections.Generic;

using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
	/// <summary>
	/// Concrete oriented closed shell over Face and ClosedShell; the face list is inherited from
	/// the closed shell attributes.
	/// </summary>
	internal class OrientedClosedShellMapper :
		OrientedClosedShellBaseMapper<OrientedClosedShell, Face, ClosedShell>
	{
		protected override void SetName(OrientedClosedShell inItem, string inName) => inItem.Name = inName;

		protected override void SetFaceList(OrientedClosedShell inItem, List<Face> inFaceList) => inItem.FaceList = inFaceList;

		/// <summary>
		/// Fills a slot of a face list that must already exist with enough length.
		/// </summary>
		protected override void SetFace(OrientedClosedShell inItem, int inIndix, Face inFace) => inItem.FaceList[inIndix] = inFace;

		protected override void SetClosedShellElement(OrientedClosedShell inItem, ClosedShell inClosedShellElement) => inItem.ClosedShellElement = inClosedShellElement;

		/// <summary>
		/// Orientation is a non-nullable bool, so absence cannot be represented.
		/// </summary>
		protected override void SetOrientation(OrientedClosedShell inItem, bool inOrientation) => inItem.Orientation = inOrientation;

		protected override string GetName(OrientedClosedShell inItem) => inItem.Name;

		protected override List<Face> GetFaceList(OrientedClosedShell inItem) => inItem.FaceList;

		protected override ClosedShell GetClosedShellElement(OrientedClosedShell inItem) => inItem.ClosedShellElement;

		protected override bool GetOrientation(OrientedClosedShell inItem) => inItem.Orientation;
	}
}
