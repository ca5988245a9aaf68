/*
 * Declares display text, resource names and a resource Assembly for an item.
 */
using System.Reflection;

namespace GalriVo.Base.Types
{
	public interface IDisplayable
	{
		string Title { get; }
		string ToolTip { get; }
		string Descr { get; }
		string ImageResourceName { get; }
		string IcoResourceName { get; }
		string PngResourceName { get; }
		Assembly ResourceAssembly { get; }
	}
}
