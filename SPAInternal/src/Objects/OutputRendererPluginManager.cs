using System.Collections.Generic;
using System.Linq;
using PluginManager;
using SPACommon;

namespace SPAInternal.Objects
{
    /// <summary>
    /// Provides access to the output render plugins from either another .net or .net interope app
    /// </summary>
    public sealed class OutputRendererPluginManager
    {
        List<IOutputRenderer> outputRendererList;
        private static OutputRendererPluginManager instance = null;
        private static readonly object lockObject = new object();

        /// <summary>
        /// Constructor; the shared instance is available through Instance
        /// </summary>
        public OutputRendererPluginManager()
        {
        }

        public static OutputRendererPluginManager Instance
        {
            get
            {
                lock (lockObject)
                {
                    if (instance == null)
                    {
                        instance = new OutputRendererPluginManager();
                    }
                    return instance;
                }
            }
        }

        /// <summary>
        /// Attempts to load any IOutputRender plugin and return as list
        /// </summary>
        /// <returns></returns>
        public List<IOutputRenderer> GetOutputRendererList()
        {
            if (outputRendererList == null)
            {
                outputRendererList = new List<IOutputRenderer>();
                PluginLoader pl = new PluginLoader();
                outputRendererList = pl.GetPluginList<IOutputRenderer>(typeof(IOutputRenderer));
            }
            return outputRendererList;
        }

        /// <summary>
        /// Convenience method to the desire renderer
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public IOutputRenderer GetOutputRenderer(string id)
        {
            if (outputRendererList == null)
            {
                GetOutputRendererList();
            }
            Dictionary<string, IOutputRenderer> dicRenderers = outputRendererList.ToDictionary(p => p.Id, p => p);
            if (dicRenderers.ContainsKey(id))
            {
                return dicRenderers[id];
            }
            else
            {
                return null;
            }
        }
    }
}
