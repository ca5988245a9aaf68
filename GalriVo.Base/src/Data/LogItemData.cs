using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Validation;
using GalriVo.Base.Properties;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UndoRedo;
using GalriVo.Core.Data;
using GalriVo.Core.Logs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace GalriVo.Base.Data
{
  /// <summary>
  /// Defines the <see cref="LogItemData" />.
  /// </summary>
  [DataContract]
  [KnownType(nameof(GetKnownType))]
  public sealed class LogItemData : ObjectInEditable, ILogItemData, IEquatable<LogItemData>
  {
    /// <summary>
    /// Context is the only field not serialized; it is marked IgnoreDataMember and XmlIgnore
    /// further down.
    /// </summary>
    private LogType type;
    private Guid area;
    private DateTime date;
    private string title;
    private string message;
    private object context;

    /// <summary>
    /// Gets or sets the Type.
    /// </summary>
    [EnumParameterType(Name = nameof(Resources.LogItemData_Type),
                       Category = "Log",
                       ResourceType = typeof(Resources),
                       EnumType = typeof(LogType))]
    [DataMember(EmitDefaultValue = false)]
    [DefaultValue(default(LogType))]
    public LogType Type
    {
      get => type;
      set => this.SetValue(type,
                           value,
                           v => { type = v; OnPropertyChanged(nameof(Type)); },
                           nameof(Type));
    }

    /// <summary>
    /// Gets or sets the guid of the Area concerned by the log item.
    /// </summary>
    [GuidParameterType(Name = nameof(Resources.LogItemData_Area),
                       Category = "Log",
                       ResourceType = typeof(Resources))]
    [DataMember]
    public Guid Area
    {
      get => area;
      set => this.SetValue(area,
                           value,
                           v => { area = v; OnPropertyChanged(nameof(Area)); },
                           nameof(Area));
    }

    /// <summary>
    /// Gets or sets the Date.
    /// </summary>
    [DateTimeParameterType(Name = nameof(Resources.LogItemData_Date),
                           Category = "Log",
                           ResourceType = typeof(Resources))]
    [DataMember]
    public DateTime Date
    {
      get => date;
      // Date is set through SetDateTime rather than SetValue, so dates follow their own assignment
      // rule.
      set => SetDateTime(date,
                         value,
                         v => { date = v; OnPropertyChanged(nameof(Date)); },
                         nameof(Date));
    }

    /// <summary>
    /// Gets or sets the Title.
    /// </summary>
    [StringParameterType(Name = nameof(Resources.LogItemData_Title),
                         Category = "Log",
                         ResourceType = typeof(Resources))]
    [DataMember(EmitDefaultValue = false)]
    [DefaultValue(null)]
    public string Title
    {
      get => title;
      set => this.SetValue(title,
                           value,
                           v => { title = v; OnPropertyChanged(nameof(Title)); },
                           nameof(Title));
    }

    /// <summary>
    /// Gets or sets the Message.
    /// </summary>
    [StringParameterType(Name = nameof(Resources.LogItemData_Message),
                         Category = "Log",
                         ResourceType = typeof(Resources))]
    [DataMember(EmitDefaultValue = false)]
    [DefaultValue(null)]
    public string Message
    {
      get => message;
      set => this.SetValue(message,
                           value,
                           v => { message = v; OnPropertyChanged(nameof(Message)); },
                           nameof(Message));
    }

    /// <summary>
    /// Gets or sets the Context.
    /// </summary>
    [IgnoreEntityFramework]
    [XmlIgnore]
    [IgnoreDataMember]
    public object Context
    {
      get => context;
      // Context can hold any object and is compared by reference in Equals and Equalise, not by
      // value.
      set => this.SetValue(context,
                           value,
                           v => { context = v; OnPropertyChanged(nameof(Context)); },
                           nameof(Context));
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LogItemData"/> class.
    /// </summary>
    public LogItemData()
      : base()
    {
      type = default;
      area = Guid.Empty;
      // A new log item is stamped with the local current time, not UTC.
      date = DateTime.Now;
      title = default;
      message = default;
      context = default;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LogItemData"/> class.
    /// </summary>
    /// <param name="inEditable">The in edit status.</param>
    public LogItemData(IEditable inEditable)
      : base(inEditable)
    {
      type = default;
      area = Guid.Empty;
      date = DateTime.Now;
      title = default;
      message = default;
      context = default;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LogItemData"/> class.
    /// </summary>
    /// <param name="inLogItemData">A logItemData to clone.</param>
    public LogItemData(ILogItemData inLogItemData)
      : this()
    {
      // Fields are assigned directly, so no change notifications are raised while the item is
      // being built.
      type = inLogItemData.Type;
      area = inLogItemData.Area;
      date = inLogItemData.Date;
      title = inLogItemData.Title;
      message = inLogItemData.Message;
      context = inLogItemData.Context;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LogItemData"/> class.
    /// </summary>
    /// <param name="inLogItemData">A LogItemData to clone.</param>
    public LogItemData(LogItemData inLogItemData) // Copy Ctor
      : base(inLogItemData)
    {
      // The context reference is shared with the source, not copied, so both items point to the
      // same context object.
      type = inLogItemData.type;
      area = inLogItemData.area;
      date = inLogItemData.date;
      title = inLogItemData.title;
      message = inLogItemData.message;
      context = inLogItemData.context;
    }

    /// <summary>
    /// The ToString.
    /// </summary>
    /// <returns>The <see cref="string"/>.</returns>
    public override string ToString() => $"{Date.ToString(System.Globalization.CultureInfo.CurrentCulture)}{Title} { Message}";

    /// <summary>
    /// Determines whether the specified <see cref="object"/> is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="object"/> to compare with this instance.</param>
    /// <returns>True if specified <see cref="object"/> is equal to this instance, otherwise false.</returns>
    public override bool Equals(object obj) => Equals(obj as LogItemData);

    /// <summary>
    /// Returns the hash code for this instance.
    /// </summary>
    /// <returns>The hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
    public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

    #region Known Object Helper Members.

    /// <summary>
    /// The known type identifier.
    /// </summary>
    private static readonly Guid TypeIdentifier = new Guid("214fba5b-6bc6-4199-b95a-253926508f1b");

    /// <summary>
    /// The GetKnownType.
    /// </summary>
    /// <returns>The <see cref="IEnumerable{Type}"/>.</returns>
    [Preserve]
    [SuppressMessage("Style", "IDE0051:Supprimer les membres privés non utilisés", Justification = "Required for known type.")]
    private static IEnumerable<Type> GetKnownType() => ApplicationContext.Current.KnownObjectFactory.GetAll();
    #endregion

    #region Overrides of ObjectInEditable
    /// <summary>
    /// Returning null means edits to a log item are not recorded by an undo/redo manager.
    /// </summary>
    public override IUndoRedoManager UndoRedoManager => null;
    #endregion

    #region IEquatable<T> Members

    /// <summary>
    /// The Equals.
    /// </summary>
    /// <param name="other">The other<see cref="LogItemData"/>.</param>
    /// <returns>The <see cref="bool"/>.</returns>
    [SuppressMessage("Style", "IDE0004:Supprimer le cast inutile", Justification = "<En attente>")]
    [SuppressMessage("Sonar", "S1244:Do not check floating point equality with exact values", Justification = "<En attente>")]
    public bool Equals(LogItemData other)
    {
      if (ReferenceEquals(null, other))
      {
        return false;
      }

      if (type != other.type)
      {
        return false;
      }

      if (area != other.area)
      {
        return false;
      }

      // Dates count as equal when EqualsWithTol, given a tolerance of 1.0, treats them as within
      // range of each other, so small differences in the time are ignored.
      if (!date.EqualsWithTol(other.date, 1.0))
      {
        return false;
      }

      // Title and message are compared with current-culture rules, so the result can depend on the
      // thread culture.
      if (!string.Equals(title, other.title, StringComparison.CurrentCulture))
      {
        return false;
      }

      if (!string.Equals(message, other.message, StringComparison.CurrentCulture))
      {
        return false;
      }

      // Context must be the very same object; two equal but separate context objects make the
      // items unequal.
      if (!ReferenceEquals(context, other.context))
      {
        return false;
      }

      // All fields matching is not enough; the base ObjectInEditable state must also be equal.
      return base.Equals(other);
    }

    /// <summary>
    /// The Equalise.
    /// </summary>
    /// <param name="inOther">The inOther<see cref="object"/>.</param>
    /// <returns>The <see cref="bool"/>.</returns>
    [SuppressMessage("Style", "IDE0004:Supprimer le cast inutile", Justification = "<En attente>")]
    [SuppressMessage("Sonar", "S1244:Do not check floating point equality with exact values", Justification = "<En attente>")]
    public override bool Equalise(object inOther)
    {
      // Only another LogItemData can be merged; any other object, or null, leaves this item
      // unchanged.
      if (!(inOther is LogItemData otherValue))
      {
        return false;
      }

      bool hasChanged = false;

      // Each differing field is assigned through its public setter, so every change raises its own
      // notification.
      if (type != otherValue.type)
      {
        Type = otherValue.type;
        hasChanged = true;
      }

      if (area != otherValue.area)
      {
        Area = otherValue.area;
        hasChanged = true;
      }

      // Uses the same tolerance as Equals, so a date that differs by less than the tolerance is
      // not copied and the older value stays.
      if (!date.EqualsWithTol(otherValue.date, 1.0))
      {
        Date = otherValue.date;
        hasChanged = true;
      }

      if (!string.Equals(title, otherValue.title, StringComparison.CurrentCulture))
      {
        Title = otherValue.title;
        hasChanged = true;
      }

      if (!string.Equals(message, otherValue.message, StringComparison.CurrentCulture))
      {
        Message = otherValue.message;
        hasChanged = true;
      }

      // The context is replaced whenever the reference differs, even if the two objects would
      // compare equal by value.
      if (!ReferenceEquals(context, otherValue.context))
      {
        Context = otherValue.context;
        hasChanged = true;
      }

      // True if at least one field was taken from the other item.
      return hasChanged;
    }
    #endregion

    #region Overrides of ObjectInEditable
    /// <summary>
    /// The GetTypeIdentifier.
    /// </summary>
    /// <returns>The <see cref="Guid"/>.</returns>
    public override Guid GetTypeIdentifier() => TypeIdentifier;

    /// <summary>
    /// The GetInstanciateKnownObjectDelegate.
    /// </summary>
    /// <returns>An instance of the <see cref="InstanciateKnownObjectDelegate"/>.</returns>
    public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() => () => new LogItemData();

    /// <summary>
    /// The GetKnownTypes.
    /// </summary>
    /// <returns>The known types.</returns>
    public override Type[] GetKnownTypes() => new[] { typeof(LogItemData), typeof(LogType) };
    #endregion

    #region Overrides of ICloneable

    /// <summary>
    /// Implementation of the <see cref="ICloneable"/>. Creates a new instance of this class based on current instance.
    /// </summary>
    /// <returns>The instance cloned from the current instance.</returns>
    public override object Clone() => new LogItemData(this);
    #endregion
  }
}
