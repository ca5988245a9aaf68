using System;

namespace GalriVo.Geometry.UI
{
	/// <summary>
	/// Class allowing to simply instantiate a main selection manager.
	/// </summary>
	public sealed class View3DContext
	{
		/// <summary>
		/// Delegate to call to get a concrete <see cref="IHighlight3DManager"/>.
		/// </summary>
		/// <returns>The result.</returns>
		public delegate IHighlight3DManager GetHighlight3DManagerDelegate();

		/// <summary>
		/// Delegate to call to get a concrete <see cref="ISelection3DManager"/>.
		/// </summary>
		/// <returns>The result.</returns>
		public delegate ISelection3DManager GetSelection3DManagerDelegate();
		
		/// <summary>
		/// A single context per process, created on first access to Current.
		/// </summary>
		private static View3DContext instance = null;
		
		private static readonly object ThreadLock = new object();

		/// <summary>
		/// Gets the delegate to gets the instance of <see cref="IHighlight3DManager"/>.
		/// </summary>
		/// <value>The delegate to gets the instance of <see cref="IHighlight3DManager"/>.</value>
		/// <exception cref="System.NotSupportedException">You must set an appropriate delegate of GetHighlight3DManagerDelegate type to use this functionality</exception>
		public static GetHighlight3DManagerDelegate GetHighlight3dManager = () => { throw new NotSupportedException("You must set an appropriate delegate of GetHighlight3DManagerDelegate type to use this functionality"); };

		/// <summary>
		/// Gets the delegate to gets the instance of <see cref="ISelection3DManager"/>.
		/// </summary>
		/// <value>The delegate to gets the instance of <see cref="ISelection3DManager"/>.</value>
		public static GetSelection3DManagerDelegate GetSelection3dManager = () => new Selection3DManager();

		private IHighlight3DManager highlight3dManager;
		private ISelection3DManager selection3dManager;

		private View3DContext()
		{
			highlight3dManager = null;
			selection3dManager = null;
		}
		
		/// <summary>
		/// Gets current context.
		/// </summary>
		/// <value>The current context.</value>
		public static View3DContext Current
		{
			get
			{
				lock (ThreadLock)
				{
					// The lock makes creation happen once even with concurrent first callers.
					if(instance == null) instance = new View3DContext();
				}
				return instance;
			}
		}

		/// <summary>
		/// Gets the highlight manager, creating it on first use.
		/// </summary>
		public IHighlight3DManager Highlight3dManager
		{
			get
			{
				lock (ThreadLock)
				{
					// A factory that throws leaves the field null, so the next read calls the
					// factory again.
					if(highlight3dManager == null && GetHighlight3dManager != null) highlight3dManager = GetHighlight3dManager.Invoke();
				}

				return highlight3dManager;
			}
		}

		/// <summary>
		/// Gets the selection manager, creating it on first use.
		/// </summary>
		public ISelection3DManager Selection3dManager
		{
			get
			{
				lock (ThreadLock)
				{
					// The manager is built once and kept; changing GetSelection3dManager
					// afterwards has no effect on this context.
					if(selection3dManager == null && GetSelection3dManager != null) selection3dManager = GetSelection3dManager.Invoke();
				}

				return selection3dManager;
			}
		}
	}
}
