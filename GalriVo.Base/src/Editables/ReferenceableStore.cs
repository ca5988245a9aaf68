/*
 * Keeps a two-way map between integer ids and referenceable objects, and lets objects that hold
 * references be wired up before the objects they point to have been registered. A holder calls one
 * of the Resolve or ResolveAddress methods with stored ids. If the id is already registered
 * through Add, the setter callback runs at once. Otherwise the setter is queued in toResolve under
 * that id, and Add runs the whole queue when the id arrives. The notifiable Resolve variants also
 * record a BackReference on the target; the address variants do not. GetRefId hands out fresh ids,
 * and Add moves the counter past every id it registers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using GalriVo.Base.Comparers;

namespace GalriVo.Base.Editables
{
	/// <summary>
	/// Provides a basic referenceable store in the scope of the document.
	/// </summary>
	internal sealed class ReferenceableStore : IReferenceableStore
	{
		#region Types

		/// <summary>
		/// One queued fixup: which holder and property it is for, and whether a BackReference must
		/// be recorded on the target when it is resolved.
		/// </summary>
		private struct EditableToSet
		{
			#region Fields

			/// <summary>
			/// True only through the two-argument constructor, used by the address methods. Add
			/// then skips the back reference for this entry and only invokes the callback.
			/// </summary>
			public readonly bool IsAddress;
			public IEditable Editable;
			public string PropertyName;
			public PropertyModifications Notifications;

			#endregion

			#region Constructors

			public EditableToSet(IEditable inEditable, string inPropertyName)
			{
				IsAddress = true;
				Editable = inEditable;
				PropertyName = inPropertyName;
				Notifications = PropertyModifications.None;
			}

			public EditableToSet(IEditable inEditable, string inPropertyName, PropertyModifications inNotifications)
			{
				IsAddress = false;
				Editable = inEditable;
				PropertyName = inPropertyName;
				Notifications = inNotifications;
			}

			#endregion
		}

		#endregion

		#region Fields

		/// <summary>
		/// A process-wide store, returned by Current and used by Referenceable when it has no
		/// document.
		/// </summary>
		private static ReferenceableStore instance;
		private static readonly object ThreadLock = new();

		/// <summary>
		/// Holds the next id GetRefId will hand out. Add raises it above every id it registers, so
		/// a fresh id is never below a registered one.
		/// </summary>
		private int lastId;
		/// <summary>
		/// Filled only by Add, so an object that only received an id from GetRefId cannot be found
		/// here by id.
		/// </summary>
		private readonly ConcurrentDictionary<int, IReferenceable> objectByRefId;
		/// <summary>
		/// Uses reference equality, so two distinct objects that compare Equal still get separate
		/// ids.
		/// </summary>
		private readonly ConcurrentDictionary<IReferenceable, int> refIdByObject;
		/// <summary>
		/// Pending setters keyed by an id that has not been added yet; Add removes an entry when it
		/// drains it.
		/// </summary>
		private readonly ConcurrentDictionary<int, List<Tuple<EditableToSet, Action<IReferenceable>>>> toResolve;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the current instance of ReferenceableStore.
		/// </summary>
		public static ReferenceableStore Current
		{
			get
			{
				// The lock makes concurrent first callers share one lazily created instance
				// instead of each creating its own.
				lock (ThreadLock)
				{
					instance ??= new ReferenceableStore(); // Lazy instantiation
				}
				return instance;
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		internal ReferenceableStore()
		{
			lastId = 0;
			// The arguments are a concurrency level of 2 and an initial capacity of 1000 entries.
			objectByRefId = new ConcurrentDictionary<int, IReferenceable>(2, 1000);
			refIdByObject = new ConcurrentDictionary<IReferenceable, int>(new ReferenceEqualityComparer<IReferenceable>());
			toResolve = new ConcurrentDictionary<int, List<Tuple<EditableToSet, Action<IReferenceable>>>>(2, 1000);
		}

		#endregion

		#region Lifecycle

		/// <summary>
		/// Clears this instance.
		/// </summary>
		internal void Clear()
		{
			// After Clear, ids start again from 0, and pending fixups are dropped without being
			// invoked.
			lastId = 0;
			objectByRefId.Clear();
			refIdByObject.Clear();
			toResolve.Clear();
		}

		#endregion

		#region IReferenceableStore Members

		/// <summary>
		/// Resolve the list of reference of the object, with the notification capacity.
		/// </summary>
		public void ResolveList(
			IEditable inEditable, 
			int[] inRefIds, 
			Action<int, IReferenceable> inMethod, 
			string inPropertyName, 
			PropertyModifications inNotifications)
		{
			for (var i = 0; i < inRefIds.Length; ++i)
			{
				// A C# for-loop variable is a single variable shared by all iterations, so the
				// loop index is copied here. Without the copy, every queued lambda would see the
				// final value of i. Example: for ids [4, 9] with only 4 registered, method(0,
				// obj4) runs now, and a closure calling method(1, r) waits under id 9 until Add(9,
				// ...).
				var index = i;
				var refId = inRefIds[index];

				var method = inMethod;
				if (objectByRefId.TryGetValue(refId, out var referenceable))
				{
					// The holder is recorded on the target before the setter runs, matching the
					// order Add uses for queued entries.
					referenceable.SetBackReference(new BackReference(inEditable, inPropertyName, inNotifications), false);
					method(index, referenceable);
					continue;
				}

				var elemToSet = new EditableToSet(inEditable, inPropertyName, inNotifications);

				List<Tuple<EditableToSet, Action<IReferenceable>>> list;
				if (toResolve.TryGetValue(refId, out list))
				{
					// Several holders, or several slots of one holder, can wait on the same id.
					// Each is appended and later invoked in the order it was queued.
					list.Add(new Tuple<EditableToSet, Action<IReferenceable>>(elemToSet, r => method(index, r)));
				}
				else
				{
					list = new List<Tuple<EditableToSet, Action<IReferenceable>>>
								{
									new Tuple<EditableToSet, Action<IReferenceable>>(elemToSet, r => method(index, r))
								};

					toResolve.AddOrUpdate(refId, list, (id, me) => me);
				}
			}
		}

		/// <summary>
		/// Resolve the co list of reference of the object, with the notification capacity.
		/// </summary>
		public void ResolveListList(
			IEditable inEditable,
			int[][] inRefListIds,
			Action<int, int, IReferenceable> inMethod,
			string inPropertyName,
			PropertyModifications inNotifications)
		{
			for (var i = 0; i < inRefListIds.Length; ++i)
			{
				var refList = inRefListIds[i];
				
				// A null inner array is skipped, and no callback is made for its outer index.
				if (refList == null)
				{
					continue;
				}

				for (var j = 0; j < refList.Length; ++j)
				{
					// Both indices are copied per iteration for the same closure-capture reason as
					// in ResolveList.
					var iIndex = i;
					var jIndex = j;
					
					var refId = refList[jIndex];

					var method = inMethod;
					if (objectByRefId.TryGetValue(refId, out var referenceable))
					{
						referenceable.SetBackReference(new BackReference(inEditable, inPropertyName, inNotifications), false);
						method(iIndex, jIndex, referenceable);
						continue;
					}
					
					var elemToSet = new EditableToSet(inEditable, inPropertyName, inNotifications);

					List<Tuple<EditableToSet, Action<IReferenceable>>> list;
					if (toResolve.TryGetValue(refId, out list))
					{
						list.Add(new Tuple<EditableToSet, Action<IReferenceable>>(elemToSet, r => method(iIndex, jIndex, r)));
					}
					else
					{
						list = new List<Tuple<EditableToSet, Action<IReferenceable>>>
									{
										new Tuple<EditableToSet, Action<IReferenceable>>(elemToSet, r => method(iIndex, jIndex, r))
									};

						toResolve.AddOrUpdate(refId, list, (id, me) => me);
					}
				}
			}
		}

		/// <summary>
		/// Resolve the reference of the object, with the notification capacity.
		/// </summary>
		public void Resolve(
			IEditable inEditable, 
			int inRefId, 
			Action<IReferenceable> inMethod, 
			string inPropertyName, 
			PropertyModifications inNotifications)
		{
			int refId = inRefId;
			if (objectByRefId.TryGetValue(refId, out var referenceable))
			{
				referenceable.SetBackReference(new BackReference(inEditable, inPropertyName, inNotifications), false);
				inMethod(referenceable);
				return;
			}
			
			var elemToSet = new EditableToSet(inEditable, inPropertyName, inNotifications);

			List<Tuple<EditableToSet, Action<IReferenceable>>> list;
			if (toResolve.TryGetValue(refId, out list))
			{
				// A single reference queues inMethod directly, since no index needs to be bound.
				list.Add(new Tuple<EditableToSet, Action<IReferenceable>>(elemToSet, inMethod));

				return;
			}

			list = new List<Tuple<EditableToSet, Action<IReferenceable>>>
						{
							new Tuple<EditableToSet, Action<IReferenceable>>(elemToSet, inMethod)
						};

			toResolve.AddOrUpdate(refId, list, (id, me) => me);
		}

		/// <summary>
		/// Resolves the address of a reference of the object.
		/// </summary>
		public void ResolveAddress(IEditable inEditable, int inRefId, Action<IReferenceable> inMethod, string inPropertyName)
		{
			int refId = inRefId;
			if (objectByRefId.TryGetValue(refId, out var referenceable))
			{
				// Address resolution sets the value only; unlike Resolve, no BackReference is
				// recorded on the target.
				inMethod(referenceable);
				return;
			}

			var elemToSet = new EditableToSet(inEditable, inPropertyName);

			List<Tuple<EditableToSet, Action<IReferenceable>>> list;
			if (toResolve.TryGetValue(refId, out list))
			{
				list.Add(new Tuple<EditableToSet, Action<IReferenceable>>(elemToSet, inMethod));

				return;
			}

			list = new List<Tuple<EditableToSet, Action<IReferenceable>>>
						{
							new Tuple<EditableToSet, Action<IReferenceable>>(elemToSet, inMethod)
						};

			toResolve.AddOrUpdate(refId, list, (id, me) => me);
		}

		/// <summary>
		/// Resolves list of addresses of the object.
		/// </summary>
		public void ResolveAddresses(
			IEditable inEditable,
			int[] inRefIds,
			Action<int, IReferenceable> inMethod,
			string inPropertyName)
		{
			for (var i = 0; i < inRefIds.Length; ++i)
			{
				var index = i;
				var refId = inRefIds[index];

				var method = inMethod;
				if (objectByRefId.TryGetValue(refId, out var referenceable))
				{
					method(index, referenceable);
					continue;
				}

				var elemToSet = new EditableToSet(inEditable, inPropertyName);

				List<Tuple<EditableToSet, Action<IReferenceable>>> list;
				if (toResolve.TryGetValue(refId, out list))
				{
					list.Add(new Tuple<EditableToSet, Action<IReferenceable>>(elemToSet, r => method(index, r)));
				}
				else
				{
					list = new List<Tuple<EditableToSet, Action<IReferenceable>>>
								{
									new Tuple<EditableToSet, Action<IReferenceable>>(elemToSet, r => method(index, r))
								};

					toResolve.AddOrUpdate(refId, list, (id, me) => me);
				}
			}
		}

		/// <summary>
		/// Resolves the list of address of the lists of the object.
		/// </summary>
		public void ResolveAddressesList(
			IEditable inEditable,
			int[][] inRefListIds,
			Action<int, int, IReferenceable> inMethod,
			string inPropertyName)
		{
			for (var i = 0; i < inRefListIds.Length; ++i)
			{
				var refList = inRefListIds[i];

				if (refList == null)
				{
					continue;
				}

				for (var j = 0; j < refList.Length; ++j)
				{
					var iIndex = i;
					var jIndex = j;

					var refId = refList[jIndex];

					var method = inMethod;
					if (objectByRefId.TryGetValue(refId, out var referenceable))
					{
						method(iIndex, jIndex, referenceable);
						continue;
					}

					var elemToSet = new EditableToSet(inEditable, inPropertyName);

					List<Tuple<EditableToSet, Action<IReferenceable>>> list;
					if (toResolve.TryGetValue(refId, out list))
					{
						list.Add(new Tuple<EditableToSet, Action<IReferenceable>>(elemToSet, r => method(iIndex, jIndex, r)));
					}
					else
					{
						list = new List<Tuple<EditableToSet, Action<IReferenceable>>>
									{
										new Tuple<EditableToSet, Action<IReferenceable>>(elemToSet, r => method(iIndex, jIndex, r))
									};

						toResolve.AddOrUpdate(refId, list, (id, me) => me);
					}
				}
			}
		}

		/// <summary>
		/// Gets the reference id by referenceable object.
		/// </summary>
		/// <param name="inReferenceable"></param>
		/// <returns></returns>
		public int GetRefId<TReferenceable>(TReferenceable inReferenceable) where TReferenceable : class, IReferenceable
		{
			IReferenceable referenceable = inReferenceable;
			if (null == referenceable)
			{
				// A null object maps to -1, which can never be produced by the counter below.
				return -1;
			}

			int refId;
			if (refIdByObject.TryGetValue(referenceable, out refId))
			{
				// An object keeps the same id for the lifetime of the store, so repeated writes of
				// it emit one id.
				return refId;
			}

			// The id is taken atomically from the value before the increment.
			refId = System.Threading.Interlocked.Increment(ref lastId) - 1;

			// The new id is recorded only in refIdByObject; the id-to-object direction is filled
			// only by Add.
			if (!refIdByObject.TryAdd(referenceable, refId))
			{
				throw new InvalidOperationException(
					$"'{referenceable}' referenceable has been already added with '{refId}' id!");
			}

			return refId;
		}

		/// <summary>
		/// Sets the referenceable with the given id.
		/// </summary>
		/// <param name="inRefId">The reference id computed for this instance.</param>
		/// <param name="inReferenceable"></param>
		public void Add(int inRefId, IReferenceable inReferenceable)
		{
			int refId = inRefId;
			IReferenceable referenceable = inReferenceable;

			// Both maps reject duplicates: a reused id or an object registered twice throws.
			if (!objectByRefId.TryAdd(refId, referenceable))
			{
				throw new InvalidOperationException(string.Format("'{0}' id has been already added!", refId));
			}
			if (!refIdByObject.TryAdd(referenceable, refId))
			{
				throw new InvalidOperationException(string.Format("'{0}' referenceable has been already added with '{1}' id!", referenceable, refId));
			}
			int current;
			// Raises lastId to refId + 1 when refId is not below it, retrying if another thread
			// changed lastId in between. Example: with lastId at 3, Add(7, x) leaves lastId at 8;
			// a later Add(2, y) leaves it unchanged.
			while ((current = lastId) <= refId && System.Threading.Interlocked.CompareExchange(ref lastId, refId + 1, current) != current)
			{
			}
			

			List<Tuple<EditableToSet, Action<IReferenceable>>> list;
			// Removing the queue before running it means each pending setter is invoked at most
			// once.
			if (toResolve.TryRemove(refId, out list))
			{
				for (var i = 0; i < list.Count; ++i)
				{
					var item = list[i];
					// Notifiable entries get their BackReference before their setter runs, as in
					// the direct path of Resolve.
					if (!item.Item1.IsAddress)
					{
						inReferenceable.SetBackReference(new BackReference(item.Item1.Editable, item.Item1.PropertyName, item.Item1.Notifications), false);
					}
					item.Item2(referenceable);
				}
			}
		}

		#endregion
	} // ReferenceableStore
}
