/*
 * Loads every ITaskProvider plugin through PluginLoader once, on the first lookup or list request,
 * and caches the list in one shared, lazily created instance. A lookup returns the provider whose
 * Id matches exactly, or null. When the caller asks for it, a provider with custom settings is
 * also initialised from the stored provider settings before it is returned.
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
    public sealed class TaskProviderPluginManager
    {
        private static TaskProviderPluginManager instance = null;
        private static readonly object lockObject = new object();

        private List<ITaskProvider> taskProviders;

        private TaskProviderPluginManager() {}

        public static TaskProviderPluginManager Instance
        {
            get
            {
                lock (lockObject)
                {
                    if (instance == null)
                    {
                        instance = new TaskProviderPluginManager();
                    }

                    return instance;
                }
            }
        }

        /// <summary>
        /// Returns the provider without loading or applying its stored settings.
        /// </summary>
        public ITaskProvider GetTaskProviderById(string id)
        {
            return GetTaskProviderById(id, false);
        }

        public ITaskProvider GetTaskProviderById(string id, bool loadSettings)
        {
            if (taskProviders == null)
            {
                taskProviders = new List<ITaskProvider>();
                PluginLoader pl = new PluginLoader();

                taskProviders = pl.GetPluginList<ITaskProvider>(typeof(ITaskProvider));
            }

            ITaskProvider provider = taskProviders.Where(p => p.Id == id).FirstOrDefault();

            // Settings are read only for a provider that declares custom settings and only when
            // the caller asks. A new TaskProviderSettingsManager loads them on every such call,
            // and Initialize runs only when IsConfigured accepts the stored entry for this
            // provider's Id.
            if (provider != null && provider.HasCustomSettings)
            {
                if (loadSettings)
                {
                    TaskProviderSettingsManager tpsm = new TaskProviderSettingsManager();
                    tpsm.LoadProviderSettings();
                    if (provider.IsConfigured(tpsm.ProviderSettings[provider.Id]))
                    {
                        provider.Initialize(tpsm.ProviderSettings[provider.Id]);
                    }
                }
            }

            return provider;
        }

        /// <summary>
        /// Shares the same cached list as the lookups, so whichever method is called first triggers
        /// the one-time load.
        /// </summary>
        public List<ITaskProvider> GetTaskProviderList()
        {
            if (taskProviders == null)
            {
                taskProviders = new List<ITaskProvider>();
                PluginLoader pl = new PluginLoader();

                taskProviders = pl.GetPluginList<ITaskProvider>(typeof(ITaskProvider));
            }

            return taskProviders;
        }
    }
}
