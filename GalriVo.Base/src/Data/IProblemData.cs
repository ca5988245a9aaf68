using System;
using System.ComponentModel;

using GalriVo.Base.Editables;
using GalriVo.Base.Parameters;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;

namespace GalriVo.Base.Data
{
  /// <summary>
  /// <see cref="IProblemData"/> interface define basic behavior for <see cref="ProblemData"/> implementation.
  /// </summary>
  public interface IProblemData : IObjectInEditable, IInEditable, IUndoable, IKnownObject, IWritable, IReadable, ITitleProvider, IDescriptionProvider, INotifyPropertyChanged, IParametersContainer, IViewProvider, IViewModelProvider, IValidatable, Types.ICloneable, IEqualisable
  {
    /// <summary>
    /// The problem title.
    /// </summary>
    string Title { get; set; }

    /// <summary>
    /// The problem description.
    /// </summary>
    string Description { get; set; }

    /// <summary>
    /// File attachments to the problem.
    /// </summary>
    string Attachments { get; set; }

    /// <summary>
    /// Person's email that notify the problem.
    /// </summary>
    string Email { get; set; }
  }
}
