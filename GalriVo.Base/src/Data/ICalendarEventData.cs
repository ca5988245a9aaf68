using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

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
  /// Defines a calendar event data informations.
  /// </summary>
  public interface ICalendarEventData : IObjectInEditable, IInEditable, IUndoable, IKnownObject, IWritable, IReadable, ITitleProvider, IDescriptionProvider, INotifyPropertyChanged, IParametersContainer, IViewProvider, IViewModelProvider, IValidatable, Types.ICloneable, IEqualisable
  {
    /// <summary>
    /// Summary of the calendar event.
    /// </summary>
    string Summary { get; set; }

    /// <summary>
    /// Location of the event.
    /// </summary>
    string Location { get; set; }

    /// <summary>
    /// Description of the event.
    /// </summary>
    string Description { get; set; }

    /// <summary>
    /// Html version of the event.
    /// </summary>
    string DescriptionHtml { get; set; }

    /// <summary>
    /// Organizer name of the event.
    /// </summary>
    string Organizer { get; set; }

    /// <summary>
    /// Organizer email for the event.
    /// </summary>
    string OrganizerEmail { get; set; }

    /// <summary>
    /// Date de debut de l'event.
    /// </summary>
    DateTime DateStart { get; set; }

    /// <summary>
    /// Date de fin de l'event.
    /// </summary>
    DateTime DateEnd { get; set; }

    /// <summary>
    /// Time zone of the event.
    /// </summary>
    TimeZoneInfo TimeZone { get; set; }

    /// <summary>
    /// Attendees to the event.
    /// </summary>
    List<Tuple<string, string>> Attendees { get; set; }

    /// <summary>
    /// Creates the ics file of the event.
    /// </summary>
    /// <returns>The stream of the ics file.</returns>
    Stream CreateIcsFile();
  }
}
