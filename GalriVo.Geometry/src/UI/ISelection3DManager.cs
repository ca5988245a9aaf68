using GalriVo.Geometry.SelectionsMakers;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace GalriVo.Geometry.UI
{
	/// <summary>
	/// Event raised when something changed in a selection.
	/// </summary>
	/// <param name="inSender">The in sender.</param>
	/// <param name="inArgument">The <see cref="SelectionChangedEventArgs"/> instance containing the event data.</param>
	public delegate void SelectionChangedEventHandler(Object inSender, SelectionChangedEventArgs inArgument);

	/// <summary>
	/// Event raised when the selection maker changed.
	/// </summary>
	/// <param name="inSender">The in sender.</param>
	/// <param name="inArgument">The <see cref="EventArgs"/> instance containing the event data.</param>
	public delegate void SelectionMakerChangedEventHandler(Object inSender, EventArgs inArgument);

	/// <summary>
	/// Command arguments for a <see cref="ISelection3DManager"/>.
	/// </summary>
	public class SelectionChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Type of change in the selection.
		/// </summary>
		public enum ChangeType
		{
			/// <summary>
			/// Something added.
			/// </summary>
			Add,
			/// <summary>
			/// Something removed.
			/// </summary>
			Remove,
		}

		/// <summary>
		/// The selection manager.
		/// </summary>
		public readonly ISelection3DManager Selection3DManager;

		/// <summary>
		/// The changed selection.
		/// </summary>
		public readonly ISelection3D Selection;

		/// <summary>
		/// The change type.
		/// </summary>
		public readonly ChangeType Change;

		/// <summary>
		/// Initializes a new instance of the <see cref="SelectionChangedEventArgs"/> class.
		/// </summary>
		/// <param name="inSelection3DManager">The in selection3 d manager.</param>
		/// <param name="inSelection">The in selection.</param>
		/// <param name="inChange">The in change.</param>
		public SelectionChangedEventArgs(ISelection3DManager inSelection3DManager, ISelection3D inSelection, ChangeType inChange)
		{
			Selection3DManager = inSelection3DManager;
			Selection = inSelection;
			Change = inChange;
		}
	}

	/// <summary>
	/// Interface a 3D selection manager.
	/// </summary>
	public interface ISelection3DManager
	{
		/// <summary>
		/// Gets the current selection maker.
		/// </summary>
		/// <value>The current selection maker.</value>
		ISelectionMaker CurrentSelectionMaker { get; }

		/// <summary>
		/// Gets the count of selection.
		/// </summary>
		/// <value>The count of selection.</value>
		int Count { get; }

		/// <summary>
		/// Gets the selection at the specified index.
		/// </summary>
		/// <param name="inIndix">The in indix.</param>
		/// <returns>The selection.</returns>
		ISelection3D Get(int inIndix);

		/// <summary>
		/// Toggles the specified selection.
		/// </summary>
		/// <param name="inSelection">The in selection.</param>
		void Reverse(ISelection3D inSelection);

		/// <summary>
		/// Adds the specified selection.
		/// </summary>
		/// <param name="inSelection">The in selection.</param>
		/// <param name="inSimilar">if set to <c>true</c> [in similar].</param>
		/// <returns><c>true</c> if added; <c>false</c> otherwise.</returns>
		bool Add(ISelection3D inSelection, bool inSimilar);

		/// <summary>
		/// Adds the specified selection.
		/// </summary>
		/// <param name="inSelection">The in selection.</param>
		/// <param name="inSimilar">if set to <c>true</c> [in similar].</param>
		/// <param name="inNotify">if set to <c>true</c> [in notify].</param>
		/// <returns><c>true</c> if added; <c>false</c> otherwise.</returns>
		bool Add(ISelection3D inSelection, bool inSimilar, bool inNotify);

		/// <summary>
		/// Removes the specified selection.
		/// </summary>
		/// <param name="inSelection">The in selection.</param>
		/// <param name="inSimilar">if set to <c>true</c> [in similar].</param>
		/// <returns><c>true</c> if removed; <c>false</c> otherwise.</returns>
		bool Remove(ISelection3D inSelection, bool inSimilar);

		/// <summary>
		/// Removes the specified selection.
		/// </summary>
		/// <param name="inSelection">The in selection.</param>
		/// <param name="inSimilar">if set to <c>true</c> [in similar].</param>
		/// <param name="inNotify">if set to <c>true</c> [in notify].</param>
		/// <returns><c>true</c> if removed; <c>false</c> otherwise.</returns>
		bool Remove(ISelection3D inSelection, bool inSimilar, bool inNotify);

		/// <summary>
		/// Removes the selection at the specified index.
		/// </summary>
		/// <param name="inIndix">The in indix.</param>
		void RemoveAt(int inIndix);

		/// <summary>
		/// Removes the selection at the specified index.
		/// </summary>
		/// <param name="inIndix">The in indix.</param>
		/// <param name="inNotify">if set to <c>true</c> [in notify].</param>
		void RemoveAt(int inIndix, bool inNotify);

		/// <summary>
		/// Removes all selections.
		/// </summary>
		void Clear();

		/// <summary>
		/// Sets the current selection marker.
		/// </summary>
		/// <param name="inSelectionMaker">The in selection maker.</param>
		void SetCurrent(ISelectionMaker inSelectionMaker);
		
		/// <summary>
		/// Sets the current default selection marker.
		/// </summary>
		/// <param name="inAcceptedTopologies">The in accepted topologies.</param>
		/// <returns>The defined selection marker.</returns>
		ISelectionMaker SetCurrent(Highlight3DTopologyFilters inAcceptedTopologies);
		
		/// <summary>
		/// Gets the default selection maker.
		/// </summary>
		/// <param name="inAcceptedTopologies">The in accepted topologies.</param>
		/// <returns>The default selection maker.</returns>
		ISelectionMaker GetDefaultSelectionMaker(Highlight3DTopologyFilters inAcceptedTopologies);

		/// <summary>
		/// Adds the default selection maker.
		/// </summary>
		/// <param name="inSelectionMaker">The in selection maker.</param>
		/// <returns><c>true</c> if added; <c>false</c> if the default selection maker of the same type already exists.</returns>
		bool AddDefaultSelectionMaker(ISelectionMaker inSelectionMaker);

		/// <summary>
		/// Raised when a selection changed in the manager.
		/// </summary>
		event SelectionChangedEventHandler SelectionChanged;

		/// <summary>
		/// Raised when the selection maker changed in the manager.
		/// </summary>
		event SelectionMakerChangedEventHandler SelectionMakerChanged;
	}

	/// <summary>
	/// Represents a simple selection manager.
	/// </summary>
	public class Selection3DManager : ISelection3DManager, INotifyPropertyChanged
	{
		/// <summary>
		/// The lock is static, so every manager in the process shares it and changes to any two
		/// managers are serialized against each other.
		/// </summary>
		private static readonly object ThreadLock = new object();

		private ISelectionMaker selectionMaker;
		private readonly Dictionary<Highlight3DTopologyFilters, ISelectionMaker> defaultSelectionMakers;

		private readonly List<ISelection3D> selectionList;

		private ISelection3DDisplayHelper displayHelper;

		/// <summary>
		/// The helper is looked up on first use rather than in the constructor, so a manager can be
		/// built before the helper is registered; it stays null and is retried until found.
		/// </summary>
		private ISelection3DDisplayHelper DisplayHelper
		{
			get
			{
				if(displayHelper == null)
				{
					displayHelper = Base.Context.ApplicationContext.Current.FindHelper<ISelection3DDisplayHelper>();
				}
				return displayHelper;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Selection3DManager"/> class.
		/// </summary>
		public Selection3DManager()
		{
			selectionMaker = null;
			// The capacity matches the number of default makers registered below, roughly one per
			// topology filter.
			defaultSelectionMakers = new Dictionary<Highlight3DTopologyFilters, ISelectionMaker>(15);

			// Each maker is keyed by its AcceptedTopologies, so a later maker with the same filter
			// as an earlier one is silently ignored; the order of these calls decides which wins.
			AddDefaultSelectionMaker(NoneSelectionMaker.Default);
			AddDefaultSelectionMaker(AssemblySelectionMaker.Default);
			AddDefaultSelectionMaker(AxisSelectionMaker.Default);
			AddDefaultSelectionMaker(FrameSelectionMaker.Default);
			AddDefaultSelectionMaker(DirectionSelectionMaker.Default);
			AddDefaultSelectionMaker(FaceSelectionMaker.Default);
			AddDefaultSelectionMaker(PlaneSelectionMaker.Default);
			AddDefaultSelectionMaker(PointSelectionMaker.Default);
			AddDefaultSelectionMaker(ShapeSelectionMaker.Default);
			AddDefaultSelectionMaker(AssemblyBoxSelectionMaker.Default);
			AddDefaultSelectionMaker(RigidGroupSelectionMaker.Default);
			AddDefaultSelectionMaker(JointSelectionMaker.Default);
			AddDefaultSelectionMaker(MaterialSelectionMaker.Default);
			AddDefaultSelectionMaker(EdgeSelectionMaker.Default);
			AddDefaultSelectionMaker(GatheringPlaceSelectionMaker.Default);
			AddDefaultSelectionMaker(ColorSelectionMaker.Default);
			AddDefaultSelectionMaker(LayerSelectionMaker.Default);

			// This runs before selectionList exists, so a SelectionMakerChanged handler must not
			// touch the selection list; no handler can be attached yet from outside the
			// constructor anyway.
			SetCurrent(Highlight3DTopologyFilters.None);

			selectionList = new List<ISelection3D>(10);
		}

		/// <summary>
		/// Gets the current selection maker.
		/// </summary>
		/// <value>The current selection maker.</value>
		public ISelectionMaker CurrentSelectionMaker
		{
			get
			{
				// If the current maker was set to null, the None maker is restored lazily and kept
				// as current, without raising SelectionMakerChanged.
				if(selectionMaker == null)
				{
					selectionMaker = GetDefaultSelectionMaker(Highlight3DTopologyFilters.None);
				}

				return selectionMaker;
			}
		}

		/// <summary>
		/// Sets the current selection marker.
		/// </summary>
		/// <param name="inSelectionMaker">The in selection maker.</param>
		public void SetCurrent(ISelectionMaker inSelectionMaker)
		{
			// The event is raised even when the same maker is set again.
			selectionMaker = inSelectionMaker;
			OnSelectionMakerChanged();
		}
		
		/// <summary>
		/// Sets the current default selection marker.
		/// </summary>
		/// <param name="inAcceptedTopologies">The in accepted topologies.</param>
		/// <returns>The defined selection marker.</returns>
		public ISelectionMaker SetCurrent(Highlight3DTopologyFilters inAcceptedTopologies)
		{
			var selectionMaker = GetDefaultSelectionMaker(inAcceptedTopologies);
			// An unknown filter leaves the current maker unchanged and raises no event.
			if(selectionMaker == null) return null;

			SetCurrent(selectionMaker);
			return selectionMaker;
		}
		
		/// <summary>
		/// Gets the default selection maker.
		/// </summary>
		/// <param name="inAcceptedTopologies">The in accepted topologies.</param>
		/// <returns>The default selection maker.</returns>
		public ISelectionMaker GetDefaultSelectionMaker(Highlight3DTopologyFilters inAcceptedTopologies)
		{
			return defaultSelectionMakers.TryGetValue(inAcceptedTopologies, out var selectionMaker) ? selectionMaker : null;
		}

		/// <summary>
		/// Adds the default selection maker.
		/// </summary>
		/// <param name="inSelectionMaker">The in selection maker.</param>
		/// <returns><c>true</c> if added; <c>false</c> if the default selection maker of the same type already exists.</returns>
		public bool AddDefaultSelectionMaker(ISelectionMaker inSelectionMaker)
		{
			// The first maker registered for a filter is kept; a duplicate returns false instead
			// of throwing.
			if(defaultSelectionMakers.ContainsKey(inSelectionMaker.AcceptedTopologies)) return false;
			defaultSelectionMakers.Add(inSelectionMaker.AcceptedTopologies, inSelectionMaker);
			return true;
		}

		/// <summary>
		/// Toggles the specified selection.
		/// </summary>
		/// <param name="inSelection">The in selection.</param>
		public void Reverse(ISelection3D inSelection)
		{
			lock(ThreadLock)
			{
				var contain = false;
				// Walks backwards so RemoveAt does not shift the indices still to visit, and
				// removes every similar entry, not just the first.
				for(var i = selectionList.Count - 1; i >=0 ; i--)
				{
					var selection = selectionList[i];
					if(selection == null || !selection.IsSimilar(inSelection)) continue;

					contain = true;
					RemoveAt(i);
				}

				// Adds only when nothing similar was removed, so a toggle on a present selection
				// just clears it. The nested Add and RemoveAt re-enter the same lock, which
				// Monitor allows on one thread.
				if(!contain) Add(inSelection, true);
			}
		}

		/// <summary>
		/// Adds the specified selection.
		/// </summary>
		/// <param name="inSelection">The in selection.</param>
		/// <param name="inSimilar">if set to <c>true</c> [in similar].</param>
		/// <returns><c>true</c> if added; <c>false</c> otherwise.</returns>
		public bool Add(ISelection3D inSelection, bool inSimilar)
		{
			return Add(inSelection, inSimilar, true);
		}

		/// <summary>
		/// Adds the specified selection.
		/// </summary>
		/// <param name="inSelection">The in selection.</param>
		/// <param name="inSimilar">if set to <c>true</c> [in similar].</param>
		/// <param name="inNotify">if set to <c>true</c> [in notify].</param>
		/// <returns><c>true</c> if added; <c>false</c> otherwise.</returns>
		public bool Add(ISelection3D inSelection, bool inSimilar, bool inNotify)
		{
			lock(ThreadLock)
			{
				// With inSimilar the test is IsSimilar, so an equal but distinct selection is
				// rejected; without it only the very same instance is rejected.
				if(inSimilar)
				{
					for(var i = 0; i < selectionList.Count; i++)
					{
						var selection = selectionList[i];
						if(selection == null || !selection.IsSimilar(inSelection)) continue;

						return false;
					}
				}
				else
				{
					for(var i = 0; i < selectionList.Count; i++)
					{
						var selection = selectionList[i];
						if(selection == null || selection != inSelection) continue;

						return false;
					}
				}

				selectionList.Add(inSelection);
				// The display is created even when inNotify is false, so silent adds still appear
				// in the view; only the events are skipped.
				DisplayHelper.CreateDisplay(inSelection);
				if(inNotify)
				{
					OnSelectionChanged(inSelection, SelectionChangedEventArgs.ChangeType.Add);
					// Count is announced only after SelectionChanged, so listeners of the first
					// event already see the new count through the property.
					OnPropertyChanged(nameof(Count));
				}
				return true;
			}
		}

		/// <summary>
		/// Removes the specified selection.
		/// </summary>
		/// <param name="inSelection">The in selection.</param>
		/// <param name="inSimilar">if set to <c>true</c> [in similar].</param>
		/// <returns><c>true</c> if removed; <c>false</c> otherwise.</returns>
		public bool Remove(ISelection3D inSelection, bool inSimilar)
		{
			return Remove(inSelection, inSimilar, true);
		}

		/// <summary>
		/// Removes the specified selection.
		/// </summary>
		/// <param name="inSelection">The in selection.</param>
		/// <param name="inSimilar">if set to <c>true</c> [in similar].</param>
		/// <param name="inNotify">if set to <c>true</c> [in notify].</param>
		/// <returns><c>true</c> if removed; <c>false</c> otherwise.</returns>
		public bool Remove(ISelection3D inSelection, bool inSimilar, bool inNotify)
		{
			lock(ThreadLock)
			{
				if(inSimilar)
				{
					// Searches from the end and removes only the last matching entry, then stops;
					// duplicates added with inSimilar false stay behind.
					for(var i = selectionList.Count - 1; i >= 0; i--)
					{
						var selection = selectionList[i];
						if(selection == null || !selection.IsSimilar(inSelection)) continue;

						RemoveAt(i, inNotify);
						return true;
					}
				}
				else
				{
					for(var i = selectionList.Count - 1; i >= 0; i--)
					{
						var selection = selectionList[i];
						if(selection == null || selection != inSelection) continue;

						RemoveAt(i, inNotify);
						return true;
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Removes the selection at the specified index.
		/// </summary>
		/// <param name="inIndix">The in indix.</param>
		public void RemoveAt(int inIndix)
		{
			RemoveAt(inIndix, true);
		}

		/// <summary>
		/// Removes the selection at the specified index.
		/// </summary>
		/// <param name="inIndix">The in indix.</param>
		/// <param name="inNotify">if set to <c>true</c> [in notify].</param>
		public void RemoveAt(int inIndix, bool inNotify)
		{
			lock(ThreadLock)
			{
				// An index outside the list throws from the list indexer; there is no range check,
				// unlike Get.
				var selection = selectionList[inIndix];
				// The display is destroyed before the entry leaves the list, and the event carries
				// the removed selection so handlers can still read it.
				DisplayHelper.DestroyDisplay(selection);
				selectionList.RemoveAt(inIndix);
				if(inNotify)
				{
					OnSelectionChanged(selection, SelectionChangedEventArgs.ChangeType.Remove);
					OnPropertyChanged(nameof(Count));
				}
			}
		}

		/// <summary>
		/// Removes all selections.
		/// </summary>
		public void Clear()
		{
			lock(ThreadLock)
			{
				// Clear always notifies, one Remove event per entry from last to first, then a
				// single Count change even when the list was already empty.
				for(var i = selectionList.Count - 1; i >= 0; i--)
				{
					var selection = selectionList[i];
					DisplayHelper.DestroyDisplay(selection);
					selectionList.RemoveAt(i);
					OnSelectionChanged(selection, SelectionChangedEventArgs.ChangeType.Remove);
				}
				OnPropertyChanged(nameof(Count));
			}
		}

		/// <summary>
		/// Gets the count of selection.
		/// </summary>
		/// <value>The count of selection.</value>
		public int Count => selectionList.Count;

		/// <summary>
		/// Gets the selection at the specified index.
		/// </summary>
		/// <param name="inIndix">The in indix.</param>
		/// <returns>The selection or null if the index is out of range.</returns>
		public ISelection3D Get(int inIndix)
		{
			// Out-of-range indices give null instead of throwing, so callers can loop on Count
			// without guarding.
			if(0 > inIndix || inIndix >= selectionList.Count) return null;
			
			return selectionList[inIndix];
		}

		/// <summary>
		/// Raised when a selection changed in the manager.
		/// </summary>
		public event SelectionChangedEventHandler SelectionChanged;

		/// <summary>
		/// Called when [selection changed].
		/// </summary>
		/// <param name="inSelection">The in selection.</param>
		/// <param name="inChange">The in change.</param>
		protected virtual void OnSelectionChanged(ISelection3D inSelection, SelectionChangedEventArgs.ChangeType inChange)
		{
			// Handlers run inside the manager lock when called from Add, Remove or Clear, so a
			// handler that waits on another thread touching any manager can deadlock.
			SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(this, inSelection, inChange));
		}

		/// <summary>
		/// Raised when a property value changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises the <see cref="PropertyChanged"/> event.
		/// </summary>
		/// <param name="inPropertyName">The name of the property.</param>
		protected virtual void OnPropertyChanged(string inPropertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(inPropertyName));
		}

		/// <summary>
		/// Raised when the selection maker changed in the manager.
		/// </summary>
		public event SelectionMakerChangedEventHandler SelectionMakerChanged;

		/// <summary>
		/// Called when the selection maker changed.
		/// </summary>
		protected virtual void OnSelectionMakerChanged()
		{
			SelectionMakerChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Gets all the assemblies in the current selection.
		/// </summary>
		/// <returns>The assemblies list or null if selection manager is not defined.</returns>
		public static List<Assemblies.IAssembly> GetAssembliesInSelection()
		{
			// Reading Selection3dManager creates the manager on first call, so null here means
			// only that the factory delegate is null or returned null.
			var selectionManager = View3DContext.Current.Selection3dManager;
			if(selectionManager == null) return null;

			var assemblyList = new List<Assemblies.IAssembly>();
			for(var i = 0; i < selectionManager.Count; i++)
			{
				// Only AssemblySelection3D entries with an item count; other selection kinds and
				// empty items are skipped.
				if(!(selectionManager.Get(i) is AssemblySelection3D selection) || selection.Item == null) continue;

				assemblyList.Add(selection.Item);
			}

			return assemblyList;
		}

		/// <summary>
		/// Gets all the shapes in the current selection.
		/// </summary>
		/// <returns>The shapes list or null if selection manager is not defined.</returns>
		public static List<Shapes.IShape> GetShapesInSelection()
		{
			var selectionManager = View3DContext.Current.Selection3dManager;
			if(selectionManager == null) return null;

			var shapeList = new List<Shapes.IShape>();
			for(var i = 0; i < selectionManager.Count; i++)
			{
				// Only ShapeSelection3D entries with an item count; face selections on a shape are
				// not included.
				if(!(selectionManager.Get(i) is ShapeSelection3D selection) || selection.Item == null) continue;

				shapeList.Add(selection.Item);
			}

			return shapeList;
		}
	}
}
