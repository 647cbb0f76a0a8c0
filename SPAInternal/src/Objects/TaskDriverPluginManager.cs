/*
 * Lazily loads and caches the IBelrovelTask plugins through one shared manager. Instance creates
 * the manager on first access. GetTaskDriverList loads the plugins through PluginLoader on its
 * first call and returns the cached list after that.
 */
using System.Collections.Generic;
using PluginManager;
using SAL;
using SPACommon.Objects;
using Microsoft.Office.Interop.MSProject;

namespace SPAInternal.Objects
{
    /// <summary>
    /// Provides access to ITaskDriverPlugin plugin dlls
    /// </summary>
    public sealed class TaskDriverPluginManager
    {
        private static TaskDriverPluginManager instance = null;
        private static readonly object lockObject = new object(); 

        List<IBelrovelTask> taskDriverList;

        /// <summary>
        /// Constructor set to private
        /// </summary>
        TaskDriverPluginManager()
        {
        }

        public static TaskDriverPluginManager Instance
        {
            get
            {
                // The lock ensures that concurrent first accesses create only one instance.
                lock (lockObject)
                {
                    if (instance == null)
                    {
                        instance = new TaskDriverPluginManager();
                    }
                    return instance;
                }
            }
        }

        /// <summary>
        /// Attempt to load plugins of IBelrovelTask type and return as List<IBelrovelTask>
        /// </summary>
        /// <returns></returns>
        public List<IBelrovelTask> GetTaskDriverList()
        {
            // The list is not guarded by the lock. Later calls return the same list object,
            // including any changes callers have made to it.
            if (taskDriverList == null)
            {
                taskDriverList = new List<IBelrovelTask>();
                PluginLoader pl = new PluginLoader();
                taskDriverList = pl.GetPluginList<IBelrovelTask>(typeof(IBelrovelTask));
            }
            return taskDriverList;
        }
    }
}
