/*
 * Supplies a description text and a text for tree display.
 */
namespace GalriVo.Base.Editables {
	public interface IDescriptionProvider {
		string GetDescription();
		string GetTreeText();
	}
}
