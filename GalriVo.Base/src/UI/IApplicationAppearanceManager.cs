/*
 * Declares the manager that holds the application appearance. Load and Save each report success as
 * a bool, and the manager also supports editing, parameters, views and undo.
 */
using GalriVo.Base.Editables;
using GalriVo.Base.Parameters;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UndoRedo;
using GalriVo.Base.Types;
using System;
using System.ComponentModel;

namespace GalriVo.Base.UI
{
	public interface IApplicationAppearanceManager:IEditable, IParametersContainer, INotifyPropertyChanged, IViewProvider, IViewModelProvider, IUndoable
	{
		GalriVo.Base.UI.Appearances.IApplicationAppearance ApplicationAppearance { get;set;}

		Boolean Load();
		Boolean Save();

		/// <summary>
		/// Reset is a settable bool property, not a method.
		/// </summary>
		Boolean Reset { get;set;}
	}
}
