using GalriVo.Core.Types;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Types;
using System;

namespace GalriVo.Base.UI.Views
{
	/// <summary>
	/// Provides the views.
	/// </summary>
	public class ViewFactory : AssociatedTypesFactory<IView>, IViewFactory
	{
		#region Fields

		/// <summary>
		/// To set for a strict mode.
		/// </summary>
		const bool Strict = false;
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ViewFactory"/> class.
		/// </summary>
		public ViewFactory()
		{
		}
		#endregion

		#region Methods

		/// <inheritdoc/>
		public bool HasView(Type inType)
		{
			// Uses the non-strict lookup, the same one CreateViewInstance uses, so the two agree
			// on which types have a view.
			Type classType = GetTypeByAssociatedType(inType, Strict);
			return classType != null;
		}

		/// <inheritdoc/>
		public IView CreateViewInstance(Type inType, ViewCreationOptions inOptions)
		{
			IView newView = CreateInstanceByAssociatedType(inType, Strict);
			if (newView != null)
			{
				// Options are set after construction, so view constructors cannot see them yet.
				newView.Options = inOptions;
			}
			return newView;
		}
		#endregion
	}
}
