/*
 * Keeps one shared, lazily created instance that loads every IBelrovelTaskStorage plugin through
 * PluginLoader on the first call to either method. It caches that list for all later calls, and a
 * lookup by id returns the first plugin whose Id matches, or null.
 */
using System.Linq;
using System.Collections.Generic;
using PluginManager;
using SPACommon;

namespace SPAInternal.Objects
{
    /// <summary>
    /// Sealed singleton implementation in C#
    /// </summary>
    public sealed class TaskStoragePluginManager
    {
        private static TaskStoragePluginManager instance = null;
        private static readonly object lockObject = new object();

        private List<IBelrovelTaskStorage> taskStorageProviders;

        private TaskStoragePluginManager() {}

        public static TaskStoragePluginManager Instance
        {
            get
            {
                // The lock makes concurrent first reads of Instance get the same object.
                lock (lockObject)
                {
                    if (instance == null)
                    {
                        instance = new TaskStoragePluginManager();
                    }

                    return instance;
                }
            }
        }

        /// <summary>
        /// Ids are compared with string ==, which is ordinal and case-sensitive, and an id with no
        /// match gives null.
        /// </summary>
        public IBelrovelTaskStorage GetTaskStorageById(string id)
        {
            if (taskStorageProviders == null)
            {
                taskStorageProviders = new List<IBelrovelTaskStorage>();
                PluginLoader pl = new PluginLoader();

                taskStorageProviders = pl.GetPluginList<IBelrovelTaskStorage>(typeof(IBelrovelTaskStorage));
            }

            return taskStorageProviders.Where(p => p.Id == id).FirstOrDefault();
        }

        public List<IBelrovelTaskStorage> GetTaskStorageList()
        {
            if (taskStorageProviders == null)
            {
                taskStorageProviders = new List<IBelrovelTaskStorage>();
                PluginLoader pl = new PluginLoader();

                taskStorageProviders = pl.GetPluginList<IBelrovelTaskStorage>(typeof(IBelrovelTaskStorage));
            }

            // The cached list itself is returned, so changes a caller makes to it affect later
            // lookups by id.
            return taskStorageProviders;
        }
    }
}
