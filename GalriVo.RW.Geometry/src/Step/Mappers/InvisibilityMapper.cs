/*
 * Applies an invisibility entity once the file is read by hiding the scene objects it names. Each
 * listed item is handled by kind. A layer assignment hides every assigned item, a representation
 * hides each of its referenced items, and a styled item hides its target. Only targets that are
 * scene objects are touched, and null entries or items of other kinds are skipped.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Geometry.Step.Items;
using GalriVo.RW.Step.ItemMappers;
using GalriVo.Geometry.Scenes;
using GalriVo.RW.Step.Items;
using GalriVo.Base.Editables;

namespace GalriVo.RW.Geometry.Step.Mappers
{
	class InvisibilityMapper : InvisibilityMapper<InvisibleItem>
	{
		#region Protected methods

		protected override void AfterReadingFileTyped(int inId, GalriVo.RW.Step.Items.Invisibility<InvisibleItem> inItem, IBinder inBinder, ExpressFile inFile)
		{
			base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);
			if (inItem.InvisibleItems == null)
			{
				return;
			}
			for (int i = 0; i < inItem.InvisibleItems.Count; i++)
			{
				InvisibleItem item = inItem.InvisibleItems[i];
				if (item == null)
				{
					continue;
				}
				switch (item)
				{
					case PresentationLayerAssignment<object> pla:
						{
							for (int j = 0; j < pla.AssignedItems.Count; j++)
							{
								ISceneObject scene = pla.AssignedItems[j] as ISceneObject;
								if (scene != null)
								{
									scene.SetIsVisibleRaw(false);
								}
							}
							break;
						}
					case Representation rep:
						{
							// Either a missing Rep or a missing referenced-item list means nothing
							// is hidden for this representation.
							if (rep.Rep != null && rep.Rep.ReferencedItems != null)
							{
								foreach (IEditable refItem in rep.Rep.ReferencedItems)
								{
									ISceneObject scene = refItem as ISceneObject;
									if (scene != null)
									{
										scene.SetIsVisibleRaw(false);
									}
								}
							}
							break;
						}
					case StyledItem<object, PresentationStyleAssignment> si:
						{
							// Only the styled item's own target is hidden, not the styled item
							// itself.
							ISceneObject scene = si.Item as ISceneObject;
							if (scene != null)
							{
								scene.SetIsVisibleRaw(false);
							}
							break;
						}
				}
			}
		}

		#endregion
	}
}
