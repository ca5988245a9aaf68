/*
 * A property change is represented as a linked chain of nodes that runs from an outer link back to
 * the change that started it. The innermost node is built from an editable, a property name and a
 * modification kind, and it owns a set of the back references already notified. Each outer node
 * wraps one back reference and points inward through DeepProperty, and it adds its back reference
 * to that shared set as it is built. Queries walk the chain from the node they are called on
 * toward the innermost one.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using GalriVo.Base.Comparers;

namespace GalriVo.Base.Editables
{
	public sealed class DeepPropertyChange
	{
		#region Change

		/// <summary>
		/// Only the innermost node built by the first constructor has this; it is null in every
		/// node built from a back reference.
		/// </summary>
		private readonly PropertyChange Change;

		/// <summary>
		/// Null on the innermost node; on outer nodes it supplies the editable, property name and
		/// notification that the Get methods return.
		/// </summary>
		private readonly BackReference BackReference;

		public sealed class PropertyChange
		{
			public readonly IEditable Editable;
			public readonly String PropertyName;
			public readonly PropertyModifications Notification;

			public PropertyChange(IEditable inEditable, String inPropertyName, PropertyModifications inNotification)
			{
				Editable = inEditable;
				PropertyName = inPropertyName;
				Notification = inNotification;
			}

			#region ToString

			public override String ToString()
				=>
				$"PropertyChange {nameof(Editable)}={Editable} {nameof(PropertyName)}={PropertyName} {nameof(Notification)}={Notification}";

			#endregion // ToString
		}

		#endregion // Change

		#region DeepProperty

		/// <summary>
		/// Walks DeepProperty inward until it reaches a node with none. An outer node cannot be
		/// built with a null inner chain, because its constructor would throw, so the node reached
		/// is always one built by the first constructor and carries both Change and the notified
		/// set.
		/// </summary>
		public DeepPropertyChange GetDeepPropertyChange
		{
			get
			{
				DeepPropertyChange deep = this;
				while (deep != null)
				{
					if (deep.DeepProperty == null)
					{
						break;
					}
					deep = deep.DeepProperty;
				}
				return deep;
			}
		}

		public PropertyChange GetDeepChange
			=>
			GetDeepPropertyChange.Change;


		private readonly DeepPropertyChange DeepProperty;

		#endregion // DeepProperty

		#region NotifiedBackReferences

		/// <summary>
		/// Allocated only on the innermost node; outer nodes keep null here and write into the
		/// innermost node's set, so one set serves the whole chain.
		/// </summary>
		private readonly HashSet<BackReference> NotifiedBackReferences;

		#endregion // NotifiedBackReferences

		#region Constructors

		public DeepPropertyChange(IEditable inEditable, String inPropertyName, PropertyModifications inNotification)
		{
			Change = new PropertyChange(inEditable, inPropertyName, inNotification);

			BackReference = null;
			DeepProperty = null;

			NotifiedBackReferences = new HashSet<BackReference>(BackReferenceEqualityComparer.BackReference);
		}

		public DeepPropertyChange(BackReference inBackReference, DeepPropertyChange inDeepPropertyChange)
		{
			Change = null;

			this.BackReference = inBackReference;
			DeepProperty = inDeepPropertyChange;

			NotifiedBackReferences = null;
			// Registers the back reference in the chain's shared set. inDeepPropertyChange must
			// not be null: otherwise this node is its own innermost node, its set is null and Add
			// throws.
			GetDeepPropertyChange.NotifiedBackReferences.Add(inBackReference);
		}

		#endregion // Constructors

		#region Methods

		#region ToString

		/// <summary>
		/// Only the innermost node has a Change, so the text is that single change. The separator
		/// is never written, because the builder stays empty while it passes over the outer nodes.
		/// </summary>
		public override String ToString()
		{
			StringBuilder sb = new StringBuilder();
			DeepPropertyChange deep = this;
			while (deep != null)
			{
				if (sb.Length > 0)
				{
					sb.Append(", ");
				}
				if (deep.Change != null)
				{
					sb.Append(deep.Change.ToString());
				}
				if (deep.DeepProperty == null)
				{
					break;
				}
				deep = deep.DeepProperty;
			}
			return sb.ToString();
		}

		#region Helpers

		/// <summary>
		/// Find if this <paramref name="inBackReference"/> is contained in this deep property.
		/// </summary>
		public Boolean IsNotified(BackReference inBackReference)
			=>
			GetDeepPropertyChange.NotifiedBackReferences.Contains(inBackReference);

		#endregion // Helpers

		#endregion // ToString

		#region IEditable

		/// <inheritdoc/>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public IEditable GetEditable()
		{
			// Outer nodes answer from their back reference and the innermost node answers from its
			// Change; the two accessors below choose their source the same way.
			if (Change == null)
			{
				return BackReference.Editable;
			}
			return Change.Editable;
		}

		#endregion

		#region IPropertyName

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public String GetPropertyName()
		{
			if (Change == null)
			{
				return BackReference.PropertyName;
			}
			return Change.PropertyName;
		}

		#endregion // IPropertyName

		#region IPropertyModifications

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public PropertyModifications GetNotification()
		{
			if (Change == null)
			{
				return BackReference.Notification;
			}
			return Change.Notification;
		}

		#endregion // IPropertyModifications

		#region IsPropertyChanged

		/// <summary>
		/// Returns true if any node from this one inward matches both the editable, compared by
		/// reference identity, and the property name, compared ordinally.
		/// </summary>
		public Boolean IsPropertyChanged(IEditable inEditable, String inPropertyName)
		{
			DeepPropertyChange current = this;
			while (current != null)
			{
				if (Object.ReferenceEquals(inEditable, current.GetEditable()))
				{
					if (String.Equals(inPropertyName, current.GetPropertyName(), StringComparison.Ordinal))
					{
						return true;
					}
				}
				current = current.DeepProperty;
			}
			return false;
		}

		/// <summary>
		/// Compares the property name first and scans inEditables only on nodes that match it, so
		/// the sequence may be enumerated once for each matching node.
		/// </summary>
		public Boolean IsPropertyChanged(IEnumerable<IEditable> inEditables, String inPropertyName)
		{
			DeepPropertyChange current = this;
			while (current != null)
			{
				if (String.Equals(inPropertyName, current.GetPropertyName(), StringComparison.Ordinal))
				{
					IEditable editable = current.GetEditable();
					foreach (IEditable currentEditable in inEditables)
					{
						if (Object.ReferenceEquals(currentEditable, editable))
						{
							return true;
						}
					}
				}
				current = current.DeepProperty;
			}
			return false;
		}

		#endregion // IsPropertyChanged

		#endregion // Methods
	}
}
