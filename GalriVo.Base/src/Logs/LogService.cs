/*
 * Fans log entries out to a list of loggers and raises LogAdded for each one, while keeping option
 * flags and friendly names per area plus two serialized settings, Description and Verbosity. Every
 * Log overload packs its arguments into a LogItemData, stamping DateTime.Now unless a date is
 * passed, and hands it to LogMessageAsync. LogMessageAsync starts each logger without waiting and
 * then raises the event. FilterOutput and FilterSaving decide per area from the stored option
 * flags, and FilterOutput also uses Verbosity. A copy gets its own logger list and dictionaries,
 * but the loggers, names and flag values inside them are shared with the source.
 */
using GalriVo.Base.Data;
using GalriVo.Base.Services;
using GalriVo.Core.Data;
using GalriVo.Core.Logs;
using GalriVo.Core.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Actions;
using GalriVo.Base.Editables;
using GalriVo.Base.Properties;

namespace GalriVo.Base.Logs
{
    public class LogService : Service, ILogService, IEquatable<LogService>
    {
        // ------------------ Protected Fields ------------------ \\

        protected readonly List<ILogger> Loggers;

        #region Unserialized

        /// <summary>
        /// Option flags per area id. An area with no entry reads as LogOptions.None, and AddOptions
        /// and RemoveOptions combine flags bitwise on the stored value.
        /// </summary>
        protected Dictionary<Guid, LogOptions> optionsByArea;
        /// <summary>
        /// Display name per area id. An area with no entry reads as an empty string.
        /// </summary>
        protected Dictionary<Guid, string> friendlyNameByArea;

        #endregion /Unserialized

        #region Serialized

        private LogDescription description;
        [EnumParameterType(Name = nameof(Resources.LogService_Description), Category = "Log",
            ResourceType = typeof(Resources), EnumType = typeof(LogDescription))]
        public LogDescription Description
        {
            get => description;
            // The lambda passed to SetValue is the only code here that stores the field and raises
            // the Data change notification.
            set => this.SetValue(description, value, v =>
            {
                description = v;
                OnPropertyChanged(nameof(Description), PropertyModifications.Data);
            }, nameof(Description), true);
        }

        private LogVerbosity verbosity;
        [EnumParameterType(Name = nameof(Resources.LogService_Verbosity), Category = "Log",
            ResourceType = typeof(Resources), EnumType = typeof(LogVerbosity))]
        public LogVerbosity Verbosity
        {
            get => verbosity;
            // A change here alters what FilterOutput lets through for areas without
            // FloodControlBypass.
            set => this.SetValue(verbosity, value, v =>
            {
                verbosity = v;
                OnPropertyChanged(nameof(Verbosity), PropertyModifications.Data);
            }, nameof(Verbosity), true);
        }

        #endregion /Serialized

        // ------------------ Public Constructors ------------------ \\

        public LogService()
        {
            // A new service starts with a single DebugLogger, Normal description and Minimal
            // verbosity. At Minimal, FilterOutput returns false for every type unless the area has
            // FloodControlBypass.
            Loggers = new List<ILogger>
            {
                new DebugLogger()
            };
            description = LogDescription.Normal;
            verbosity = LogVerbosity.Minimal;
            optionsByArea = new Dictionary<Guid, LogOptions>();
            friendlyNameByArea = new Dictionary<Guid, string>();
        }
        public LogService(IList<ILogger> inLoggers)
        {
            // The caller's list is copied, so AddLogger never changes it, but the logger objects
            // themselves are shared.
            Loggers = new List<ILogger>(inLoggers);
            description = LogDescription.Normal;
            verbosity = LogVerbosity.Minimal;
            optionsByArea = new Dictionary<Guid, LogOptions>();
            friendlyNameByArea = new Dictionary<Guid, string>();
        }
        public LogService(LogService inLogService)
            : this(inLogService, null)
        { }
        public LogService(LogService inLogService, CopyingInfos inInfos)
            : base(inLogService, inInfos)
        {
            // Each collection is copied into a new one, so later AddLogger or option changes on
            // either service leave the other alone.
            Loggers = new List<ILogger>(inLogService.Loggers);
            description = inLogService.description;
            verbosity = inLogService.verbosity;
            optionsByArea = new Dictionary<Guid, LogOptions>(inLogService.optionsByArea);
            friendlyNameByArea = new Dictionary<Guid, string>(inLogService.friendlyNameByArea);
        }

        // ------------------ Public Methods ------------------ \\

        public override bool Equals(object obj)
        {
            return Equals(obj as LogService);
        }
        /// <summary>
        /// The hash comes from object identity, not from the fields Equals compares, so it stays
        /// the same while properties change.
        /// </summary>
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        // ------------------ Public Events ------------------ \\

        public event LogAddedEventHandler LogAdded;

        // ------------------ Protected Methods ------------------ \\

        protected virtual void OnLogAdded(string inMessage)
        {
            // Subscribers receive only the message text, not the area, title or type.
            LogAdded?.Invoke(inMessage);
        }

        /// <summary>
        /// The overloads fill missing fields with defaults: an empty title, LogType.Info and local
        /// DateTime.Now. Only the inDateTime overload keeps a date supplied by the caller, and only
        /// the inContext overload sets Context.
        /// </summary>
        public void Log(Guid inAreaId, string inMessage)
        {
            var aLogItemData = new LogItemData
            {
                Area = inAreaId,
                Date = DateTime.Now,
                Title = string.Empty,
                Message = inMessage,
                Type = LogType.Info,
            };

            LogMessageAsync(aLogItemData);
        }
        public void Log(Guid inAreaId, string inMessage, LogType inType)
        {
            var aLogItemData = new LogItemData
            {
                Area = inAreaId,
                Date = DateTime.Now,
                Title = string.Empty,
                Message = inMessage,
                Type = inType,
            };

            LogMessageAsync(aLogItemData);
        }
        public void Log(Guid inAreaId, string inTitle, string inMessage)
        {
            var aLogItemData = new LogItemData
            {
                Area = inAreaId,
                Date = DateTime.Now,
                Title = inTitle,
                Message = inMessage,
                Type = LogType.Info,
            };

            LogMessageAsync(aLogItemData);
        }
        public void Log(Guid inAreaId, string inTitle, string inMessage, LogType inType)
        {
            var aLogItemData = new LogItemData
            {
                Area = inAreaId,
                Date = DateTime.Now,
                Title = inTitle,
                Message = inMessage,
                Type = inType,
            };

            LogMessageAsync(aLogItemData);
        }
        public void Log(Guid inAreaId, DateTime inDateTime, string inTitle, string inMessage, LogType inType)
        {
            var aLogItemData = new LogItemData
            {
                Area = inAreaId,
                Date = inDateTime,
                Title = inTitle,
                Message = inMessage,
                Type = inType,
            };

            LogMessageAsync(aLogItemData);
        }
        public void Log(Guid inAreaId, string inTitle, string inMessage, LogType inType, object inContext)
        {
            var aLogItemData = new LogItemData
            {
                Area = inAreaId,
                Date = DateTime.Now,
                Title = inTitle,
                Message = inMessage,
                Type = inType,
                Context = inContext
            };

            LogMessageAsync(aLogItemData);
        }
        /// <summary>
        /// The caller's item is passed through unchanged, so none of its fields are filled in.
        /// </summary>
        public void Log(ILogItemData inLogItemData)
        {
            LogMessageAsync(inLogItemData);
        }

        /// <summary>
        /// An unknown area returns an empty string, not null.
        /// </summary>
        public virtual string GetFriendlyName(Guid inAreaId)
        {
            if (!friendlyNameByArea.ContainsKey(inAreaId))
                return string.Empty;

            return friendlyNameByArea[inAreaId];
        }
        /// <summary>
        /// The first call adds the area and later calls overwrite it, so the last call wins.
        /// </summary>
        public virtual void SetFriendlyName(Guid inAreaId, string inFriendlyName)
        {
            if (!friendlyNameByArea.ContainsKey(inAreaId))
                friendlyNameByArea.Add(inAreaId, inFriendlyName);
            else
                friendlyNameByArea[inAreaId] = inFriendlyName;
        }

        public virtual LogOptions GetOptions(Guid inAreaId)
        {
            if (!optionsByArea.ContainsKey(inAreaId))
                return LogOptions.None;

            return optionsByArea[inAreaId];
        }
        /// <summary>
        /// Replaces the whole flag set, unlike AddOptions, which merges.
        /// </summary>
        public virtual void SetOptions(Guid inAreaId, LogOptions inOptions)
        {
            if (!optionsByArea.ContainsKey(inAreaId))
                optionsByArea.Add(inAreaId, inOptions);
            else
                optionsByArea[inAreaId] = inOptions;
        }
        /// <summary>
        /// Merges with bitwise OR. For an unknown area, the given flags become its first value.
        /// </summary>
        public virtual void AddOptions(Guid inAreaId, LogOptions inOptions)
        {
            if (!optionsByArea.ContainsKey(inAreaId))
                optionsByArea.Add(inAreaId, inOptions);
            else
                optionsByArea[inAreaId] |= inOptions;
        }
        /// <summary>
        /// Clears the given bits with AND NOT and ignores unknown areas. For example,
        /// FloodControlBypass|SaveBypass minus SaveBypass leaves FloodControlBypass. The entry
        /// stays even when no bits remain.
        /// </summary>
        public virtual void RemoveOptions(Guid inAreaId, LogOptions inOptions)
        {
            if (optionsByArea.ContainsKey(inAreaId))
                optionsByArea[inAreaId] &= ~inOptions;
        }

        /// <summary>
        /// Each logger's LogAsync is started in list order but nothing awaits it, so LogAdded can
        /// fire before any logger has finished.
        /// </summary>
        protected virtual void LogMessageAsync(ILogItemData inLogItemData)
        {
            for (var aIndex = 0; aIndex < Loggers.Count; aIndex++)
            {
                var aLogger = Loggers[aIndex];
                aLogger?.LogAsync(inLogItemData).ConfigureAwait(false);
            }

            OnLogAdded(inLogItemData.Message);
        }

        /// <summary>
        /// Returns true when an entry should be shown. FloodControlBypass on the area wins over
        /// verbosity. Otherwise All shows every type, Normal shows every type except Debug, and any
        /// other verbosity, such as the default Minimal, shows nothing. Example: Normal with
        /// LogType.Debug gives false.
        /// </summary>
        public virtual bool FilterOutput(Guid inAreaId, LogType inType)
        {
            if (optionsByArea.TryGetValue(inAreaId, out LogOptions aLogOptions) && aLogOptions.Contains(LogOptions.FloodControlBypass))
                return true;

            switch (verbosity)
            {
                case LogVerbosity.All:
                    return true;
                case LogVerbosity.Normal:
                    return inType != LogType.Debug;
                default:
                    return false;
            }
        }
        /// <summary>
        /// True only when the area carries SaveBypass. Verbosity plays no part here.
        /// </summary>
        public virtual bool FilterSaving(Guid inAreaId, LogType inType)
        {
            return optionsByArea.TryGetValue(inAreaId, out LogOptions aLogOptions) && aLogOptions.Contains(LogOptions.SaveBypass);
        }

        /// <summary>
        /// The logger is added before Configure runs and stays in the list even when Configure
        /// returns false. The return value is Configure's answer.
        /// </summary>
        public bool AddLogger(ILogger inLogger)
        {
            Loggers.Add(inLogger);
            return inLogger.Configure(this);
        }

        /// <summary>
        /// Returns every type listed by the current application context's known object factory.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        // ------------------ Public Methods ------------------ \\

        public bool Equals(LogService other)
        {
            if (other == null)
                return false;

            if (description != other.description)
                return false;

            if (verbosity != other.verbosity)
                return false;

            // Only the number of area option entries is compared, not their ids or flags. Loggers
            // and friendly names are not compared at all.
            if (optionsByArea.Count != other.optionsByArea.Count)
                return false;

            return base.Equals(other);
        }

        /// <summary>
        /// Composite format strings taking three, four and five arguments in turn. FullFormat wraps
        /// its second argument in square brackets.
        /// </summary>
        public static readonly string LightFormat = "{0} - {1} : {2}";
        public static readonly string NormalFormat = "{0} - {1} - {2} : {3}";
        public static readonly string FullFormat = "{0} - [{1}] - {2} - {3} : {4}";

        #region Overrides of CopyBase<Service>

        /// <summary>
        /// Clone is Copy without copying infos, and both go through the copy constructor.
        /// </summary>
        public override object Clone() => new LogService(this);
        public override object Copy(CopyingInfos inInfos) => new LogService(this, inInfos);

        #endregion /Overrides of CopyBase<Service>

        #region Overrides of DisposableObject

        protected override void Dispose(bool disposing)
        {
        }

        #endregion /Overrides of DisposableObject
    }
}
