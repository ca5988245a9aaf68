/*
 * Resolves numeric ids to objects during a read, so a reference can be bound before or after the
 * object it points to is registered. AddItem stores an object under its id and then runs every
 * callback that BindItem queued for that id, in the order they were queued. BindItem runs its
 * callback at once when the id is already known and queues it otherwise. Each callback gets the
 * binder and the object, and runs exactly once.
 */
using System;
using System.Collections.Generic;
using GalriVo.Core.Types;

namespace GalriVo.RW.Catia3dXml
{
    internal class Catia3dXmlBinder : ICatia3dXmlBinder
    {
        readonly Dictionary<uint, object> itemsById;
        /// <summary>
        /// Callbacks waiting for ids not yet added. An entry is removed as soon as its id is added,
        /// so any id still here after reading was bound but never registered.
        /// </summary>
        readonly Dictionary<uint, List<Action<ICatia3dXmlBinder, object>>> unboundPointers;
        readonly Catia3dXmlShemaVersion version;
        readonly Catia3dXmlFileReaderOptions readerOptions;

        public Catia3dXmlShemaVersion Version => version;
        public Catia3dXmlFileReaderOptions ReaderOptions => readerOptions;
        public IProgress<ProgressValue> Progress { get; private set; }

        /// <summary>
        /// Defaults to schema version v43, with no reader options and no progress reporter.
        /// </summary>
        public Catia3dXmlBinder()
            : this(Catia3dXmlShemaVersion.v43, null, null)
        {
        }

        public Catia3dXmlBinder(Catia3dXmlShemaVersion inVersion, Catia3dXmlFileReaderOptions inReaderOptions)
            : this(inVersion, inReaderOptions, null)
        {
        }

        public Catia3dXmlBinder(Catia3dXmlShemaVersion inVersion, Catia3dXmlFileReaderOptions inReaderOptions, IProgress<ProgressValue> inProgress)
        {
            itemsById = new Dictionary<uint, object>();
            unboundPointers = new Dictionary<uint, List<Action<ICatia3dXmlBinder, object>>>();
            version = inVersion;
            readerOptions = inReaderOptions;
            Progress = inProgress;
        }

        public void AddItem(uint inId, object inItem)
        {
            // Dictionary.Add throws on a duplicate id before any queued callback runs, so each id
            // can be registered only once.
            itemsById.Add(inId, inItem);

            if (unboundPointers.TryGetValue(inId, out List<Action<ICatia3dXmlBinder, object>> actions))
            {
                // Because the item is already stored, a callback that calls BindItem for the same
                // id is run at once rather than queued again.
                for (int i = 0; i < actions.Count; ++i)
                    actions[i].Invoke(this, inItem);
                unboundPointers.Remove(inId);
            }
        }

        public void BindItem(uint inId, Action<ICatia3dXmlBinder, object> inBindAction)
        {
            if (itemsById.TryGetValue(inId, out object item))
            {
                inBindAction.Invoke(this, item);
            }
            else if (unboundPointers.TryGetValue(inId, out List<Action<ICatia3dXmlBinder, object>> actions))
            {
                actions.Add(inBindAction);
            }
            else
            {
                unboundPointers.Add(inId, new List<Action<ICatia3dXmlBinder, object>> { inBindAction });
            }
        }
    }
}
