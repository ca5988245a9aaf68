/*
 * Holds the per-execution state of a command: its parameter, a string-keyed dictionary of extra
 * context objects, the sequence and macro, the view and presenter references, and rerun data. Most
 * of the virtual hooks forward to the editable found in the parameter and merge CommandReturns
 * flags with bitwise OR. BeforeExecute unpacks an ICommandParameters wrapper into the real
 * parameter and presenters, so the parameter-derived lookups give the right answer only after it
 * has run. Those lookups are cached and reset whenever Parameter is set to a different object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using GalriVo.Base.Actions;
using GalriVo.Base.UndoRedo;
using GalriVo.Base.UI;
using GalriVo.Base.UI.Views;
using GalriVo.Base.Core;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Macros;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.Context;

namespace GalriVo.Base.Commands
{
    #region Class
    public class CommandContext : ICommandContext
    {
        #region Fields
        private object parameter;
        private IEditable editableFromParameter;
        private IUndoable undoableFromParameter;
        private IContext contextFromParameter;
        /// <summary>
        /// Backing store for the Context members and for enumeration. It is protected so subclasses
        /// can reach it directly.
        /// </summary>
        protected readonly DynamicDictionary ContextDictionary;
        #endregion

        #region Constructors

        public CommandContext(ICommand inCommand)
        {
            ContextDictionary = new DynamicDictionary();
            Command = inCommand;
            // Apart from Command and the dictionary, everything is left null here. Owner, Result,
            // NextCommand and IsExecutedAsync keep their type defaults.
            OriginalParameter = null;
            parameter = null;
            editableFromParameter = null;
            undoableFromParameter = null;
            Sequence = null;
            Macro = null;
            CancelEventArgs = null;
            ViewModel = null;
            NextView = null;
            RerunCommand = null;
            RerunParameter = null;
            ViewPresenter = null;
            MessageBoxPresenter = null;
            OpenFileDialogPresenter = null;
        }
        #endregion

        #region Implementation of ICommandContext

        public object Context => ContextDictionary;

        public int ContextCount()
        {
            return ContextDictionary.Count;
        }

        public T ContextGet<T>(string inKey)
        {
            return ContextDictionary.Get<T>(inKey);
        }

        public T ContextFind<T>()
        {
            return ContextDictionary.Find<T>();
        }

        public void ContextAdd(string inKey, object inObject)
        {
            ContextDictionary.Add(inKey, inObject);
        }

        public void ContextRemove(string inKey, object inObject)
        {
            ContextDictionary.Remove(inKey, inObject);
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return ContextDictionary.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public virtual void BeforeExecute(ICommand inCommand)
        {
            // A wrapper's non-null Parameter replaces this Parameter, which clears the cached
            // lookups. Each presenter is overwritten only when the wrapper supplies a non-null
            // one. For example, a wrapper carrying only a ViewPresenter leaves MessageBoxPresenter
            // and OpenFileDialogPresenter unchanged.
            var p = Parameter as ICommandParameters;
            if (p != null)
            {
                if (p.Parameter != null) Parameter = p.Parameter;
                if (p.ViewPresenter != null) ViewPresenter = p.ViewPresenter;
                if (p.MessageBoxPresenter != null) MessageBoxPresenter = p.MessageBoxPresenter;
                if (p.OpenFileDialogPresenter != null) OpenFileDialogPresenter = p.OpenFileDialogPresenter;
            }
            else
            {
                // A CancelEventArgs is looked for only when the parameter is not a wrapper, and it
                // also stays in Parameter.
                CancelEventArgs cancelArgs = Parameter as CancelEventArgs;
                if (cancelArgs != null) CancelEventArgs = cancelArgs;
            }
        }

        public virtual CommandReturns BeforeInvoke(ICommand inCommand)
        {
            var r = CommandReturns.Ok;
            if (EditableFromParameter != null)
            {
                // The editable's return value replaces the default Ok.
                r = EditableFromParameter.BeforeInvoke(this);
            }
            var recorderSvc = ApplicationContext.Current.MacroRecorderService;
            // A Macro is created at most once per context. This happens only for commands flagged
            // SupportMacro, and only while a macro recorder service exists and is recording. It
            // does not affect the returned value.
            if (inCommand.Options.Contains(CommandOptions.SupportMacro) && Macro == null && recorderSvc != null && recorderSvc.IsRecording)
                Macro = new Macro(inCommand);
            return r;
        }

        public virtual CommandReturns BeforeCloseSequence(ICommand inCommand, CommandReturns inCurrentCommandReturn)
        {
            var r = inCurrentCommandReturn;
            var editable = EditableFromParameter;
            if (editable != null)
            {
                // The OR keeps the flags already in the incoming return value and adds the
                // editable's flags.
                r |= editable.BeforeCloseSequence(this);
            }
            return r;
        }

        public virtual CommandReturns AfterCloseSequence(ICommand inCommand, CommandReturns inCurrentCommandReturn, ISequence inSequence)
        {
            // Starts from None rather than from the incoming return value, so the result holds
            // only the flags the editables report. The incoming value is still passed to each of
            // them.
            var r = CommandReturns.None;
            var editable = EditableFromParameter;
            if (editable != null)
            {
                r |= editable.AfterCloseSequence(this, inCurrentCommandReturn, inSequence);
            }
            if (inSequence != null)
            {
                var colEditable = inSequence.Editables;
                foreach (IEditable edit in colEditable)
                {
                    // The parameter's editable was already notified above, so it is skipped here
                    // when the sequence also lists it. This keeps it from being called twice.
                    if (!ReferenceEquals(editable, edit))
                    {
                        r |= edit.AfterCloseSequence(this, inCurrentCommandReturn, inSequence);
                    }
                }
            }
            return r;
        }

        public virtual void AfterExecute(ICommand inCommand)
        {
            // The next view is detached from its view model before the editable's AfterExecute
            // runs.
            if (NextView != null && NextView.ViewModel != null)
            {
                NextView.ViewModel.DetachView(NextView);
            }
            if (EditableFromParameter != null)
            {
                EditableFromParameter.AfterExecute(this);
            }
        }

        public virtual void Close(ICommand inCommand)
        {
            if (ViewModel != null) ViewModel.CloseContext(this);
        }

        public virtual void Destroy(ICommand inCommand)
        {
            // The view model releases this context first, and then the references are dropped.
            // Parameter and the presenters are not cleared here.
            if (ViewModel != null) ViewModel.DestroyContext(this);
            NextView = null;
            ViewModel = null;
            Sequence = null;
            Macro = null;
        }

        #endregion

        #region Implementation of ICommandContext

        public ICommand Command { get; protected set; }

        public bool IsExecutedAsync { get; set; }

        public object Owner { get; set; }

        public object OriginalParameter { get; set; }

        public object Parameter
        {
            get { return parameter; }
            set
            {
                // Setting the same object again keeps the cached lookups. Any other value,
                // including null, clears all three caches so they are worked out again from the
                // new parameter.
                if (ReferenceEquals(parameter, value)) return;
                parameter = value;
                editableFromParameter = null;
                undoableFromParameter = null;
                contextFromParameter = null;
            }
        }

        public object Result { get; set; }

        public NextCommand NextCommand { get; set; }

        public IEditable EditableFromParameter
        {
            get
            {
                // Worked out lazily through GetFromParameter and cached. A null result is not
                // cached, so the lookup runs again on every read until it finds something.
                if (editableFromParameter == null) editableFromParameter = Parameter.GetFromParameter<IEditable>();
                return editableFromParameter;
            }
        }

        public IUndoable UndoableFromParameter
        {
            get
            {
                if (undoableFromParameter == null) undoableFromParameter = Parameter.GetFromParameter<IUndoable>();
                return undoableFromParameter;
            }
        }
        public IContext ContextFromParameter
        {
            get
            {
                if (contextFromParameter == null) contextFromParameter = Parameter.GetFromParameter<IContext>();
                return contextFromParameter;
            }

        }
        public ISequence Sequence { get; set; }

        public IMacro Macro { get; set; }

        public CancelEventArgs CancelEventArgs { get; set; }

        public IViewModel ViewModel { get; set; }

        public IView NextView { get; set; }

        /// <summary>
        /// These two are plain storage here, and nothing in this class reads them.
        /// </summary>
        public ICommand RerunCommand { get; set; }
        public object RerunParameter { get; set; }

        public IViewPresenter ViewPresenter { get; set; }
        public IMessageBoxPresenter MessageBoxPresenter { get; set; }
        public IOpenFileDialogPresenter OpenFileDialogPresenter { get; set; }
        #endregion


    }
    #endregion
}
