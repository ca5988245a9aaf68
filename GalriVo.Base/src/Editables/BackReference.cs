using System;
using System.Runtime.CompilerServices;

namespace GalriVo.Base.Editables
{
	/// <summary>
	/// Link from an owning editable and property to a target, kept on the target so changes to it
	/// can reach its owners.
	/// </summary>
	public sealed class BackReference
		: IEquatable<BackReference>
	{
		/// <summary>
		/// The Editable which contains a Property that reference a target <see cref="IReferenceable"/>.
		/// </summary>
		public readonly IEditable Editable;

		/// <summary>
		/// The Property Name that link the <see cref="Editable"/> to the target <see cref="IReferenceable"/>.
		/// </summary>
		public readonly String PropertyName;

		/// <summary>
		/// The Property Modifications that will notify the <see cref="Editable"/> for any modified target <see cref="IReferenceable"/>.
		/// </summary>
		public readonly PropertyModifications Notification;

		#region Notify

		/// <summary>
		/// Gets/Sets if this back reference is notified.
		/// </summary>
		/// <remarks>
		/// Internally used only per optimisation reason.
		/// It could harm GalriVo perfomance at compute if inopportunely used.
		/// </remarks>
		internal Boolean Notify
		{
			get;
			set;
		}

		#endregion // Notify

		#region Constructors

		public BackReference(IEditable inEditable, String inPropertyName, PropertyModifications inNotification)
		{
			Editable = inEditable;
			PropertyName = inPropertyName;
			Notification = inNotification;
			// New back-links start notified; the copy constructor keeps the source's flag.
			Notify = true;
		}

		public BackReference(BackReference inBackReference)
		{
			Editable = inBackReference.Editable;
			PropertyName = inBackReference.PropertyName;
			Notification = inBackReference.Notification;
			Notify = inBackReference.Notify;
		}

		#endregion // Constructors

		#region Overridden Methods

		/// <inheritdoc/>
		public override Boolean Equals(Object obj)
			=>
			Equals(obj as BackReference);

		/// <inheritdoc/>
		public override Int32 GetHashCode()
			=>
			Editable.GetHashCode() ^ PropertyName.GetHashCode() ^ (Int32)Notification;

		#region ToString

		/// <inheritdoc/>
		public override String ToString()
			=>
			$"{Editable} ({Editable.GetType().FullName}) ; {nameof(PropertyName)}={PropertyName} ; {nameof(PropertyModifications)}={Notification}";

		#endregion // ToString

		#endregion // Overridden Methods

		#region Methods

		public Boolean IsProperty(String inPropertyName)
			=>
			String.Equals(inPropertyName, PropertyName, StringComparison.Ordinal);

		#endregion // Methods

		#region IEquatable<T>

		public Boolean Equals(BackReference other)
		{
			if (other == null)
			{
				return false;
			}
			// Owners are compared by identity, the property name ordinally; Notify is ignored by
			// equality.
			if (!Object.ReferenceEquals(Editable, other.Editable))
			{
				return false;
			}
			if (Notification != other.Notification)
			{
				return false;
			}
			if (!String.Equals(PropertyName, other.PropertyName, StringComparison.Ordinal))
			{
				return false;
			}
			return true;
		}

		#endregion IEquatable<T>
	}
}
