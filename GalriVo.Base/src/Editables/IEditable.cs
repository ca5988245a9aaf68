using System.Collections.Generic;
using System.ComponentModel;
using GalriVo.Base.Actions;
using GalriVo.Base.Commands;
using GalriVo.Base.Documents;
using GalriVo.Base.Parameters;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;
using GalriVo.Core.Types;
using System;
using System.Threading;
using System.IO;

namespace GalriVo.Base.Editables {
	/// <summary>
	/// Base contract for every editable object. It has a Document owner, a user name and
	/// description, UI state flags, sub-items, references in both directions, and undo-aware
	/// setters.
	/// </summary>
	public interface IEditable : IParametersContainer, INotifyPropertyChanged, IViewProvider, IViewModelProvider, IUndoable, IValidatable, GalriVo.Base.Types.ICloneable, IEqualisable, ISimilar, ICopyable, IReplaceable, IDisplayable, IWritable, IKnownObject, IReadable, IUnitDependent, ITitleProvider, IDescriptionProvider {
		#region Document

		/// <summary>
		/// Get or set the current Document
		/// </summary>
		IDocument Document { get; set; }

		/// <summary>
		/// The Recursively forms also set the document on sub-items. The Raw forms make no undo
		/// record.
		/// </summary>
		void SetDocument(IDocument inValue, bool inManageUndoRedo);

		void SetDocumentRaw(IDocument inValue);

		void SetDocumentRecursively(IDocument inValue, bool inManageUndoRedo);

		void SetDocumentRecursivelyRaw(IDocument inValue);

		#endregion

		#region UserName

		/// <summary>
		/// Get or set the current UserName
		/// </summary>
		string UserName { get; set; }

		/// <summary>
		/// The inManageUndoRedo flag chooses whether the change is recorded for undo. The Raw form
		/// is a direct assignment.
		/// </summary>
		void SetUserName(string inValue, bool inManageUndoRedo);

		void SetUserNameRaw(string inValue);

		#endregion

		#region UserDescr

		/// <summary>
		/// Get or set the current UserDescr
		/// </summary>
		string UserDescr { get; set; }

		void SetUserDescr(string inValue, bool inManageUndoRedo);

		void SetUserDescrRaw(string inValue);

		#endregion

		#region InstanceReference

		/// <summary>
		/// Get the current InstanceReference
		/// </summary>
		object InstanceReference { get; }
		#endregion

		#region IsSelected

		/// <summary>
		/// Get or set the current IsSelected
		/// </summary>
		bool IsSelected { get; set; }

		#endregion

		#region IsExpanded

		/// <summary>
		/// Get or set the current IsExpanded
		/// </summary>
		bool IsExpanded { get; set; }

		#endregion

		#region IsEditable

		/// <summary>
		/// Get or set the current IsEditable
		/// </summary>
		bool IsEditable { get; set; }

		#endregion

		#region IsEdited

		/// <summary>
		/// Get or set the current IsEdited
		/// </summary>
		bool IsEdited { get; set; }

		#endregion

		#region IsValid

		/// <summary>
		/// Get or set the current IsValid
		/// </summary>
		bool IsValid { get; set; }

		#endregion

		#region IsReadOnly

		/// <summary>
		/// Get or set the current IsReadOnly
		/// </summary>
		bool IsReadOnly { get; set; }

		#endregion

		#region SubItems

		/// <summary>
		/// Get the current SubItems
		/// </summary>
		IEnumerable<IEditable> SubItems { get; }

		#endregion

		#region ReferencedItems

		/// <summary>
		/// Get the current ReferencedItems
		/// </summary>
		IEnumerable<IEditable> ReferencedItems { get; }

		/// <summary>
		/// Follows references to any depth. The HashSet stops an object reached through several
		/// paths from being added twice.
		/// </summary>
		HashSet<IEditable> GetReferencedItemsRecursively();

		#endregion

		#region ByReferenceItems

		/// <summary>
		/// Get the current ByReferenceItems
		/// </summary>
		IEnumerable<ByReference> ByReferenceItems { get; }

		#endregion

		/// <summary>
		/// Adds into the caller's set, so results from several calls can build up in one set.
		/// </summary>
		void GetDependantObjects(HashSet<IEditable> inSet);
		HashSet<IEditable> GetDependantObjects();

		#region BackReferences

		/// <summary>
		/// Get the current BackReferencesCount
		/// </summary>
		int BackReferencesCount { get; }

		/// <summary>
		/// Back references record which objects point at this one. Use the Raw forms only when undo
		/// is handled elsewhere.
		/// </summary>
		BackReference GetBackReference(int inId);

		/// <summary>
		/// Returns false when nothing was changed.
		/// </summary>
		bool SetBackReference(BackReference inBackReference, bool inManageUndoRedo);

		bool SetBackReferenceRaw(BackReference inBackReference);

		bool UnsetBackReference(BackReference inBackReference, bool inManageUndoRedo);

		bool UnsetBackReferenceRaw(BackReference inBackReference);

		/// <summary>
		/// Drops the references this object holds, with undo recorded when inManageUndoRedo is
		/// true.
		/// </summary>
		void Unreference(bool inManageUndoRedo);

		void OnReferenceChanged(IReference inReference, string inPropertyName, PropertyModifications inModifications);

		void OnReferenceableChanged(DeepPropertyChange inDeepPropertyChange, PropertyModifications inModifications);

		/// <summary>
		/// Passes a change on through the given back reference, and returns the combined
		/// modifications.
		/// </summary>
		PropertyModifications NotifyReferenceableChanged(DeepPropertyChange inDeepPropertyChange, PropertyModifications inModifications, BackReference inBackReference);

		bool IsPropertyChanged(DeepPropertyChange inDeepPropertyChange, string inPropertyName);

		/// <summary>
		/// Check CanEdit before calling Edit, and CanDelete before calling Delete.
		/// </summary>
		bool CanEdit();

		CommandReturns Edit(ICommandContext inContext);

		CommandReturns Add(ICommandContext inContext);

		bool CanDelete();

		CommandReturns Delete(ICommandContext inContext);

		#endregion
		/// <summary>
		/// Called when an undo sequence is run or reversed, so the object can bring its state up to
		/// date.
		/// </summary>
		void SequenceExecuted(ISequence inSequence);

		void SequenceUnexecuted(ISequence inSequence);

		event EditableModifiedEventHandler EditableModified;

		#region Decorator

		/// <summary>
		/// Get or set the current Decorator value.
		/// </summary>
		IEditableDecorator Decorator { get; set; }

		#endregion

		/// <summary>
		/// Each Save overload writes to the stream it is given and returns false when the write
		/// fails. The caller owns the stream.
		/// </summary>
		bool Save(Stream inStream, SerializerType inSerializerType);

		bool Save(Stream inStream, SerializerType inSerializerType, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

		bool Save(Stream inStream, SerializerType inSerializerType, WriterOptions inOptions, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

		bool Save(Stream inStream, IBinaryWriterSocket inSocket, WriterOptions inOptions, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

	}
}
