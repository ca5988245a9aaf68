using System;
using System.Collections.Generic;
using System.Linq;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Data;
using GalriVo.Base.Extensions;
using GalriVo.Base.Net.Mails;
using GalriVo.Base.UI;

namespace GalriVo.Base.Rooms
{
  /// <summary>
  /// Defines a command that plan the room.
  /// </summary>
  public sealed class PlanRoomCommand : Command
  {
    #region PlanRoomParameter class

    /// <summary>
    /// Defines the parameter of the <see cref="PlanRoomCommand"/> command.
    /// </summary>
    public class PlanRoomParameter
    {
      /// <summary>
      /// Gets or sets the <see cref="CalendarEventData"/> for the organizer.
      /// </summary>
      /// <value>The <see cref="CalendarEventData"/> for the organizer.</value>
      public CalendarEventData OrganizerEvent { get; set; }

      /// <summary>
      /// Gets or sets the <see cref="CalendarEventData"/> for the attendees.
      /// </summary>
      /// <value>The <see cref="CalendarEventData"/> for the attendees.</value>
      public CalendarEventData AttendeesEvent { get; set; }

      /// <summary>
      /// Initializes a new instance of the <see cref="PlanRoomParameter"/> class.
      /// </summary>
      public PlanRoomParameter()
      {
        // Both events start as null, and Invoke fails until both are set.
        this.OrganizerEvent = null;
        this.AttendeesEvent = null;
      }
    }

    #endregion

    #region Overrides of Command

    /// <summary>
    /// Gets the title of the <see cref="Command"/>.
    /// </summary>
    /// <value>The title of the <see cref="Command"/>.</value>
    public sealed override string Title
    {
      get { return Properties.Resources.Command_Room_Plan; }
    }

    /// <summary>
    /// Gets the tool tip that describe the <see cref="Command"/>.
    /// </summary>
    /// <value>The tool tip that describe the <see cref="Command"/>.</value>
    public sealed override string ToolTip
    {
      get { return Properties.Resources.Command_Room_Plan_Tooltip; }
    }

    /// <summary>
    /// Gets the help associated id.
    /// </summary>
    /// <value>The help associated id.</value>
    public sealed override string HelpId
    {
      get { return "F9736E7E-FC16-4AA8-8920-5617D6BB81DB"; }
    }

    /// <summary>
    /// Gets the name of the image resource.
    /// </summary>
    /// <value>The name of the image resource.</value>
    public sealed override string ImageResourceName
    {
      get { return "GalriVo.Base.Images.meeting.plan"; }
    }
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="PlanRoomCommand"/> class.
    /// </summary>
    public PlanRoomCommand() 
      : base(typeof(PlanRoomCommand).FullName, "Command_Category_Room")
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PlanRoomCommand"/> class.
    /// </summary>
    /// <param name="inPlanRoomCommand">The <see cref="PlanRoomCommand"/> to copy.</param>
    public PlanRoomCommand(PlanRoomCommand inPlanRoomCommand)
      : base(inPlanRoomCommand)
    {
    }

    #endregion

    /// <summary>
    /// Invokes the command.
    /// </summary>
    protected override CommandReturns Invoke(ICommandContext inContext)
    {
      // A missing or wrongly typed parameter returns Error, not Cancel.
      var parameter = inContext.Parameter as PlanRoomParameter;
      if (parameter == null)
        return CommandReturns.Error;

      var attendeesEvent = parameter.AttendeesEvent;
      var organizerEvent = parameter.OrganizerEvent;

      if ((attendeesEvent == null) ||
        (organizerEvent == null))
        return CommandReturns.Error;

      // The wait helper is optional; with none registered the mail is sent without a busy
      // indicator.
      var waitHelper = ApplicationContext.Current.FindHelper<IWaitHelper>();
      try
      {
        if (waitHelper != null)
          waitHelper.Open(Properties.Resources.Command_Room_Plan_SendInvitations);

        // Both sends are attempted even when the first fails; any failure turns the result into
        // Cancel.
        bool ok = true;
        EmailServerConnexion emailServerConnexion = new EmailServerConnexion();

        // The calendar file only lives inside this block, so the send has to happen here.
        using (organizerEvent.CreateIcsFile())
        {
          List<string> emailsTo = new List<string>()
          {
            string.Concat(organizerEvent.Organizer, " ", "<", organizerEvent.OrganizerEmail, ">")
          };

          Email email = new Email()
          {
            Subject = organizerEvent.Summary,
            BodyHtml = true,
            EmailFrom = string.Concat(organizerEvent.Organizer, " ", "<", organizerEvent.OrganizerEmail, ">"),
            EmailsTo = emailsTo,
            CalendarEvent = organizerEvent
          };

          ok &= ApplicationContext.Current.EmailSenderService.Send(emailServerConnexion, email);
        }

        // With no attendee list only the organizer's mail goes out. An empty list still sends a
        // mail with no recipients.
        if (attendeesEvent.Attendees != null)
        {
          using (attendeesEvent.CreateIcsFile())
          {
            // Each attendee is a pair where Item1 is the display name and Item2 the address.
            List<string> emailsTo = new List<string>(attendeesEvent.Attendees.Count);
            for (int i = 0; i < attendeesEvent.Attendees.Count; i++)
            {
              var attendee = attendeesEvent.Attendees[i];
              emailsTo.Add(string.Concat(attendee.Item1, " ", "<", attendee.Item2, ">"));
            }

            // The sender is taken from the attendees event, which may differ from the organizer
            // event.
            Email email = new Email()
            {
              Subject = attendeesEvent.Summary,
              BodyHtml = true,
              EmailFrom = string.Concat(attendeesEvent.Organizer, " ", "<", attendeesEvent.OrganizerEmail, ">"),
              EmailsTo = emailsTo,
              CalendarEvent = attendeesEvent
            };

            ok &= ApplicationContext.Current.EmailSenderService.Send(emailServerConnexion, email);
          }
        }

        // A failed send gives Cancel, not Error.
        return ok ? CommandReturns.Ok : CommandReturns.Cancel;
      }
      finally
      {
        // Closed in finally so the indicator goes away even if a send throws.
        if (waitHelper != null)
          waitHelper.Close();
      }
    }

    /// <summary>
    /// Can this commang be executed ?
    /// </summary>
    /// <param name="inParameter">A parameter for the command.</param>
    /// <returns><c>true</c> if the command can be executed; otherwise, <c>false</c>.</returns>
    public override bool CanExecute(object inParameter)
    {
      // Without a mail sender service the command stays disabled.
      if (ApplicationContext.Current.EmailSenderService == null)
        return false;

      return base.CanExecute(inParameter);
    }
    #region Overrides of Command

    /// <summary>
    /// Gets the command options.
    /// </summary>
    /// <value>The command options.</value>
    public override CommandOptions Options
    {
      get { return CommandOptions.DoNotSupportUndoRedo | CommandOptions.DoNotSupportNavigation | CommandOptions.DoNotSupportAcceptReject; }
    }

    /// <summary>
    /// Gets the software feature to use/uncheck associated with this command. This allows to disable the command if needed.
    /// </summary>
    /// <value>The software feature associated with this command.</value>
    protected override string GetSoftwareFeature()
    {
      // Bound to the "Room" feature.
      return "Room";
    }

    #endregion
  }
}
