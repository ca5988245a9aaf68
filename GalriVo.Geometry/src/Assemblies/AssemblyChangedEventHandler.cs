using System;
using System.Collections.Generic;
using GalriVo.Base.Actions;

namespace GalriVo.Geometry.Assemblies
{
	/// <summary>
	/// Handles a delegate supporting a Group change event.
	/// </summary>
	/// <param name="sender">Event sender; Must be a <see cref="BaseAssembly"/></param>
	/// <param name="e">Event argument.</param>
	public delegate void AssemblyChangedEventHandler(object sender, AssemblyChangedEventArgs e);

	/// <summary>
	/// Event argument class for the <see cref="AssemblyChangedEventHandler"/> event.
	/// </summary>
	public class AssemblyChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Possible modifications values
		/// </summary>
		public enum Modifications
		{
			/// <summary>
			/// Addition or modification of an item
			/// </summary>
			Add,

			/// <summary>
			/// Removal of an item
			/// </summary>
			Remove
		}

		/// <summary>
		/// Assemblies domains
		/// </summary>
		public readonly ICollection<IAssembly> Assemblies;

		/// <summary>
		/// Type of modification applied to the domains list.
		/// </summary>
		public readonly Modifications Modification;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="inAssemblies">Assemblies</param>
		/// <param name="inModification">Type of modification</param>
		public AssemblyChangedEventArgs(ICollection<IAssembly> inAssemblies, SetModificationType inModification)
		{
			// Stored as given, not copied, so handlers see later changes to the caller's
			// collection.
			Assemblies = inAssemblies;

			// Any other value leaves Modification at its default, which is Add.
			switch (inModification)
			{
				case SetModificationType.Add:
					Modification = Modifications.Add;
					break;

				case SetModificationType.Remove:
					Modification = Modifications.Remove;
					break;
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="inAssemblies">Assemblies</param>
		/// <param name="inModification">Type of modification</param>
		public AssemblyChangedEventArgs(ICollection<IAssembly> inAssemblies, ListModificationType inModification)
		{
			Assemblies = inAssemblies;

			switch (inModification)
			{
				case ListModificationType.Append:
				case ListModificationType.Insert:
					Modification = Modifications.Add;
					break;

				// ReplaceAll is reported as a removal. Values not listed here default to Add.
				case ListModificationType.ReplaceAll:
				case ListModificationType.RemoveAt:
					Modification = Modifications.Remove;
					break;
			}
		}
	}
}
