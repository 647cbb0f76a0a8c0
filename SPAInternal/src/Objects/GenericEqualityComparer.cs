/*
 * Holds a remembered project that can be turned into a one-project set, and an equality comparer
 * built from a delegate.
 */
using System;
using System.Collections.Generic;

namespace SPAInternal.Objects
{ 
    public class ProjectHistoryItem
    {
        public string FriendlyName { get; set; }
        public string ProjectIdentifier { get; set; }
        public string TaskProviderId { get; set; }

        public ProjectSetItem ToProjectSetItem()
        {
            // Each call gets a new Guid, so two sets built from the same history item have
            // different Ids.
            return new ProjectSetItem() {CurrentProjectPlaceholder=false, Singleton=true, TaskProviderId=this.TaskProviderId, Name=this.FriendlyName, Id=Guid.NewGuid().ToString(),  ProjectFiles = { new SPACommon.ProjectFileSet { FileName = FriendlyName, Identifier = this.ProjectIdentifier, UsingPrefilter = false } } };
        }
    }

    public class GenericEqualityComparer<T> : IEqualityComparer<T>
    {
        private readonly Func<T, T, bool> _comparer;

        public GenericEqualityComparer(Func<T, T, bool> comparer)
        {
            if (comparer == null)
                throw new ArgumentNullException("comparer");
            _comparer = comparer;
        }

        public bool Equals(T x, T y) { return _comparer(x, y); }
        /// <summary>
        /// Hashes the lowercased ToString, so the delegate should only call objects equal when
        /// those strings match; "Plan" and "PLAN" share a hash.
        /// </summary>
        public int GetHashCode(T obj) { return obj.ToString().ToLower().GetHashCode(); }
    }

}
