/*
 * Keeps one process-wide registry of criteria plug-ins. Instance creates it under a lock on first
 * use. GetCriteriaList loads every ISPACriteria through the plug-in loader once and indexes it by
 * id(). GetCriteriaById triggers that load when needed and returns null for an unknown id.
 */
using System.Collections.Generic;
using SPACommon;

namespace SPAInternal.Objects
{
    public sealed class CriteriaPluginManager
    {
        private static CriteriaPluginManager instance = null;
        private static readonly object lockObject = new object();

        private List<ISPACriteria> criteriaList;
        private Dictionary<string, ISPACriteria> criteriaLookup;

        private CriteriaPluginManager() { }

        public static CriteriaPluginManager Instance
        {
            get
            {
                lock (lockObject) // ensure no other process messes with our instance for a moment
                {
                    if (instance == null)
                    {
                        instance = new CriteriaPluginManager();
                    }
                    return instance;
                }
            }
        }

        public List<ISPACriteria> GetCriteriaList()
        {
            if (criteriaList == null)
            {
                criteriaList = new List<ISPACriteria>();
                criteriaLookup = new Dictionary<string,ISPACriteria>();
                PluginManager.PluginLoader loader = new PluginManager.PluginLoader();
                criteriaList = loader.GetPluginList<ISPACriteria>(typeof(ISPACriteria));

                foreach (ISPACriteria criteria in criteriaList)
                {
                    // A second plug-in reporting the same id makes Dictionary.Add throw during
                    // this first load.
                    criteriaLookup.Add(criteria.id(), criteria);
                }
            }

            return criteriaList;
        }

        /// <summary>
        /// ScoringEngine relies on the null result to record an error text instead of scoring.
        /// </summary>
        public ISPACriteria GetCriteriaById(string id)
        {
            if (criteriaList == null)
            {
                GetCriteriaList();
            }

            if (criteriaLookup.ContainsKey(id))
            {
                return criteriaLookup[id];
            }

            return null;
        }
    }
}
