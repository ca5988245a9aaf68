/*
 * Serves as the abstract base for a reference that one editable (its owner) holds to a target
 * through a named property. The owner field connects the reference to undo/redo and command
 * handling, and calls are passed on to the owner when there is one. PropertyChanged is raised
 * locally, and the owner is then told through OnReferenceChanged with the property name and
 * modification kind. Subclasses supply the target, identifier, description, cloning and
 * known-object members. Only the owner is assigned through the undo-aware setter; the property
 * name and modification kind are plain fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Comparers;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Extensions;
using GalriVo.Base.Properties;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UndoRedo;

namespace GalriVo.Base.Editables
{
	/// <summary>
	/// Base class that represent a reference from an <see cref="IEditable"/> to another one.
	/// </summary>
	[DataContract]
	[KnownType("GetKnownType")]
	public abstract class Reference
		: IReference
		, IEquatable<Reference>
	{
		#region Fields

		/// <summary>
		/// Local recording switch, combined with the owner's switch in UndoRedoRecording.
		/// </summary>
		private Boolean mUndoRedoRecording;

		private IEditable mEditable;

		private String mPropertyName;

		/// <summary>
		/// Passed to the owner in OnReferenceChanged and in the back-reference helpers; the
		/// constructors without this argument default it to Geometry.
		/// </summary>
		private PropertyModifications mReferenceModifications;

		#endregion // Fields

		#region Methods

		protected abstract string GetReferenceDescription();

		#region IReference

		/// <inheritdoc/>
		public abstract IReferenceable GetTarget();

		/// <inheritdoc/>
		public abstract IReferenceableIdentifier CreateIdentifier();

		#endregion // IReference

		#region IKnownObject

		/// <inheritdoc/>
		public abstract Guid GetTypeIdentifier();

		/// <inheritdoc/>
		public abstract InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate();

		/// <inheritdoc/>
		public abstract InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate();

		#endregion // IKnownObject

		#region ICloneable

		/// <inheritdoc/>
		public abstract object Clone();

		#endregion // ICloneable

		#region ICopyable

		/// <inheritdoc/>
		public abstract object Copy(CopyingInfos inInfos);

		#endregion // ICopyable

		#endregion // Methods

		#region IUndoable

		/// <inheritdoc/>
		[IgnoreEntityFramework]
		[XmlIgnore]
		[IgnoreDataMember]
		public virtual Boolean UndoRedoRecording
		{
			get
			{
				// Recording is on only when the local flag is set and the owner, if any, is also
				// recording; with no owner the local flag decides alone.
				if (!mUndoRedoRecording)
				{
					return false;
				}
				if (mEditable != null && !mEditable.UndoRedoRecording)
				{
					return false;
				}
				return true;
			}
			protected set
			{
				mUndoRedoRecording = value;
			}
		}

		/// <inheritdoc/>
		public virtual IUndoRedoManager UndoRedoManager
		{
			get
			{
				IUndoRedoManager undoRedoManager = null;
				if (mEditable != null)
				{
					undoRedoManager = mEditable.UndoRedoManager;
				}
				// Falls back to the application's manager when there is no owner or the owner
				// returns none.
				return undoRedoManager ?? ApplicationContext.Current.UndoRedoManager;
			}
		}

		/// <inheritdoc/>
		public virtual CommandReturns BeforeInvoke(ICommandContext inContext)
		{
			// With no owner there is nothing to consult, so the command goes ahead with Ok; the
			// two sequence hooks below follow the same rule.
			if (mEditable != null)
			{
				return mEditable.BeforeInvoke(inContext);
			}
			return CommandReturns.Ok;
		}

		/// <inheritdoc/>
		public virtual CommandReturns BeforeCloseSequence(ICommandContext inContext)
		{
			if (mEditable != null)
			{
				return mEditable.BeforeCloseSequence(inContext);
			}
			return CommandReturns.Ok;
		}

		/// <inheritdoc/>
		public virtual CommandReturns AfterCloseSequence(ICommandContext inContext, CommandReturns inCurrentCommandReturn, ISequence inSequence)
		{
			if (mEditable != null)
			{
				return mEditable.AfterCloseSequence(inContext, inCurrentCommandReturn, inSequence);
			}
			return CommandReturns.Ok;
		}

		/// <inheritdoc/>
		public virtual void AfterExecute(ICommandContext inContext)
		{
		}

		#region Helpers

		protected virtual void SetValue<TValue>(
			TValue inValueBefore,
			TValue inValueAfter,
			SetPropertyValueDelegate<TValue> inDelegate,
			String inPropertyName,
			Boolean inManageUndoRedo)
		{
			this.SetValueExt(
				inValueBefore,
				inValueAfter,
				inDelegate,
				EqualityComparer<TValue>.Default,
				inPropertyName,
				inManageUndoRedo);
		}

		protected virtual void SetEditable(
			IEditable inValueBefore,
			IEditable inValueAfter,
			SetPropertyValueDelegate<IEditable> inDelegate,
			String inPropertyName,
			Boolean inManageUndoRedo)
		{
			// Compares by reference identity rather than Equals, so replacing the owner with a
			// distinct instance that Equals treats as equal still counts as a change.
			this.SetValueExt(
				inValueBefore,
				inValueAfter,
				inDelegate,
				ReferenceEqualityComparer<IEditable>.Instance,
				inPropertyName,
				inManageUndoRedo);
		}

		protected virtual void SetByReference<TValue>(
			TValue inValueBefore,
			TValue inValueAfter,
			SetPropertyValueDelegate<TValue> inDelegate,
			String inPropertyName,
			Boolean inManageUndoRedo)
			where TValue : class, IReferenceable
		{
			// The assignment is routed through the owning editable together with this reference's
			// modification kind, so back references are kept under the owner rather than under
			// this object.
			this.Editable.SetByReferenceExt(
				inValueBefore,
				inValueAfter,
				inDelegate,
				inPropertyName,
				mReferenceModifications,
				inManageUndoRedo);
		}

		protected virtual void ModifyBackReferencesRaw<TValue>(
			TValue inValueBefore,
			TValue inValueAfter,
			String inPropertyName)
		{
			this.Editable.ModifyBackReferencesRaw(inValueBefore, inValueAfter, inPropertyName, mReferenceModifications);
		}

		#endregion // Helpers

		#region IInEditable

		/// <inheritdoc/>
		public virtual void BeforeValueChanged(String inPropertyName)
		{
		}

		/// <inheritdoc/>
		public virtual void AfterValueChanged(String inPropertyName)
		{
		}

		#endregion // IEditable

		#endregion // IUndoable

		#region IReference

		/// <inheritdoc/>
		[IgnoreEntityFramework]
		[XmlIgnore]
		[IgnoreDataMember]
		public IEditable Editable
		{
			get
			{
				return mEditable;
			}
			set
			{
				// The property setter always manages undo/redo; the delegate stores the new owner
				// and then raises the change, which also notifies the new owner.
				SetEditable(
					mEditable,
					value,
					v =>
					{
						mEditable = v;
						OnPropertyChanged(nameof(Editable));
					},
					nameof(Editable),
					true);
			}
		}

		/// <summary>
		/// Same as the Editable setter, except that the caller decides whether the change is
		/// recorded for undo/redo.
		/// </summary>
		public void SetEditable(IEditable inValue, Boolean inManageUndoRedo)
		{
			SetEditable(
				mEditable,
				inValue,
				v =>
				{
					mEditable = v;
					OnPropertyChanged(nameof(Editable));
				},
				nameof(Editable),
				inManageUndoRedo);
		}

		/// <inheritdoc/>
		[IgnoreEntityFramework]
		[XmlIgnore]
		[IgnoreDataMember]
		public String PropertyName
		{
			get
			{
				return mPropertyName;
			}
			set
			{
				// A plain assignment that raises no notification and records no undo, as does the
				// ReferenceModifications setter below.
				mPropertyName = value;
			}
		}

		/// <inheritdoc/>
		[IgnoreEntityFramework]
		[XmlIgnore]
		[IgnoreDataMember]
		public PropertyModifications ReferenceModifications
		{
			get
			{
				return mReferenceModifications;
			}
			set
			{
				mReferenceModifications = value;
			}
		}

		#endregion // IReference

		#region Constructors

		protected Reference()
		{
			mUndoRedoRecording = true;
			mEditable = null;
			mPropertyName = null;
			mReferenceModifications = PropertyModifications.Geometry;
		}

		protected Reference(String inPropertyName, PropertyModifications inReferenceModifications)
		{
			mUndoRedoRecording = true;
			mEditable = null;
			mPropertyName = inPropertyName;
			mReferenceModifications = inReferenceModifications;
		}

		/// <summary>
		/// Nothing is read here: the owner and property name stay null and the modification kind is
		/// Geometry until they are assigned.
		/// </summary>
		protected Reference(IReader inReader)
		{
			mUndoRedoRecording = true;
			mEditable = null;
			mPropertyName = null;
			mReferenceModifications = PropertyModifications.Geometry;
		}

		protected Reference(Reference inReference)
		{
			mUndoRedoRecording = true;
			// The copy keeps the same owner and property name; Clone(IEditable) is the way to give
			// a clone a different owner.
			mEditable = inReference.mEditable;
			mPropertyName = inReference.mPropertyName;
			mReferenceModifications = inReference.mReferenceModifications;
		}

		/// <summary>
		/// Copy with copying infos: the reference's own fields are copied as by the plain copy
		/// constructor; subclasses map their target through the infos.
		/// </summary>
		protected Reference(Reference inReference, CopyingInfos inInfos)
			: this(inReference)
		{
		}

		#endregion // Constructors

		#region Overridden Methods

		/// <inheritdoc/>
		public override Boolean Equals(Object obj)
		{
			return Equals(obj as Reference);
		}

		/// <inheritdoc/>
		public override Int32 GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		#endregion // Overridden Methods

		#region ITitleProvider

		public virtual String GetTitle()
		{
			if (mEditable == null)
			{
				// With an owner, the title is the owner's title followed by " | " and the
				// description; when the description is null or empty, the owner's title is used
				// alone.
				return Resources.Reference_Description_Empty;
			}
			String descr = GetReferenceDescription();
			if (String.IsNullOrEmpty(descr))
			{
				return mEditable.GetTitle();
			}
			return mEditable.GetTitle() + " | " + descr;
		}

		#endregion // ITitleProvider

		#region IDescriptionProvider

		public virtual String GetDescription()
		{
			String refDescr = GetReferenceDescription();
			IReferenceable target = GetTarget();
			if (target == null)
			{
				// With no target the result is only the reference description, turned into an
				// empty string when it is null.
				return refDescr ?? "";
			}
			String descr = target.GetDescription();
			if (String.IsNullOrEmpty(refDescr))
			{
				return descr;
			}
			return refDescr + " | " + descr;
		}

		#region ITreeText

		/// <summary>
		/// Gets the tree text.
		/// </summary>
		public virtual string GetTreeText()
		{
			return GetDescription();
		}

		#endregion // ITreeText

		#endregion // IDescriptionProvider

		#region ReferencedItems

		/// <summary>
		/// Gets the items referenced by this reference.
		/// </summary>
		public IEnumerable<IEditable> ReferencedItems
		{
			get
			{
				return GetReferencedItems();
			}
		}

		protected virtual IEnumerable<IEditable> GetReferencedItems()
		{
			yield break;
		}

		#endregion // ReferencedItems

		#region Event

		#region PropertyChanged

		/// <inheritdoc/>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises a <c>PropertyChanged</c> event for the specified property in the current class instance.
		/// </summary>
		protected virtual void OnPropertyChanged(String inPropertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(inPropertyName));
			if (mEditable != null)
			{
				// The event fires first and the owner is told afterward, using this reference's
				// own property name and modification kind rather than inPropertyName.
				mEditable.OnReferenceChanged(this, mPropertyName, mReferenceModifications);
			}
		}

		#endregion // PropertyChanged

		#endregion // Event

		#region IEquatable<T>

		public Boolean Equals(Reference other)
		{
			if (other == null)
			{
				return false;
			}
			// The owner is compared by identity and the property name by String.Equals, which is
			// ordinal.
			if (!Object.ReferenceEquals(mEditable, other.mEditable))
			{
				return false;
			}
			if (!String.Equals(mPropertyName, other.mPropertyName))
			{
				return false;
			}
			if (mReferenceModifications != other.mReferenceModifications)
			{
				return false;
			}
			return true;
		}

		#endregion // IEquatable<T>

		#region IEqualisable

		/// <summary>
		/// Only the modification kind is compared; the owner and the property name are ignored.
		/// </summary>
		public virtual Boolean IsSimilar(Object inOther)
		{
			Reference other = inOther as Reference;
			if (other == null)
			{
				return false;
			}
			if (mReferenceModifications != other.mReferenceModifications)
			{
				return false;
			}
			return true;
		}

		public virtual Boolean Equalise(Object inOther)
		{
			Reference other = inOther as Reference;
			if (other == null)
			{
				return false;
			}
			Boolean changed = false;
			if (!Object.ReferenceEquals(mEditable, other.mEditable))
			{
				// The owner is assigned through the property, so that step is recorded and
				// notified; the property name and modification kind are copied as plain fields.
				Editable = other.mEditable;
				changed = true;
			}
			if (!String.Equals(mPropertyName, other.mPropertyName))
			{
				PropertyName = other.mPropertyName;
				changed = true;
			}
			if (mReferenceModifications != other.mReferenceModifications)
			{
				ReferenceModifications = other.mReferenceModifications;
				changed = true;
			}
			return changed;
		}

		#endregion // IEqualisable

		#region IKnownObject

		[Preserve]
		static IEnumerable<Type> GetKnownType()
			=>
			ApplicationContext.Current.KnownObjectFactory.GetAll();

		/// <inheritdoc/>
		public virtual Type[] GetKnownTypes()
			=>
			new[] 
			{ 
				typeof(Reference)
			};

		#endregion IKnownObject

		#region IInEditable

		/// <inheritdoc/>
		public virtual IInEditable Clone(IEditable inEditable)
		{
			// The clone is given its new owner through the IInEditable.Editable setter, after
			// Clone has produced a copy that still points to the original owner.
			IInEditable clone = (IInEditable)Clone();
			clone.Editable = inEditable;
			return clone;
		}

		#endregion // IEditable

		#region IReplaceable

		public virtual Boolean Replace(Object inOther, ReplacingInfos inInfos)
		{
			Reference oldReference = inOther as Reference;
			if (oldReference == null)
			{
				return false;
			}
			return false;
		}

		public virtual Boolean ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
		{
			return false;
		}

		#endregion // IReplaceable

		#region IWritable

		/// <inheritdoc/>
		public Int64 Write(IWriter inWriter)
			=>
			WriteRaw(inWriter);

		/// <summary>
		/// Adds nothing at this level and returns 0, and ReadRaw reads nothing, so a derived class
		/// that writes fields must also read them in the same order.
		/// </summary>
		protected virtual Int64 WriteRaw(IWriter inWriter)
			=>
			0L;

		#endregion // IWritable

		#region IReadable

		/// <inheritdoc/>
		public void Read(IReader inReader)
		{
			ReadRaw(inReader);
		}

		protected virtual void ReadRaw(IReader inReader)
		{
		}

		/// <inheritdoc/>
		public virtual void AfterRead(IReader inReader)
		{
		}

		#endregion // IReadable
	}
}
