/*
 * Defines the abstract base for stored sets. The XmlInclude attributes let XmlSerializer handle
 * report, analysis and project set items through SetBase-typed members, and SetComparer treats two
 * sets as equal when their Ids match.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SPAInternal.Objects
{
    [Serializable]
    [XmlInclude(typeof(ReportSetItem))]
    [XmlInclude(typeof(AnalysisSetItem))]
    [XmlInclude(typeof(ProjectSetItem))]
    public abstract class SetBase : ISet
    {
        public abstract string Name { get; set; }

        public abstract string Description { get; set; }

        public abstract string Id { get; set; }

        public abstract bool Singleton { get; set; }

        public abstract SetItemType SetType { get; }

        public abstract SetBase Clone();

        public abstract bool TopMost { get; set; }

        public abstract string ImageName { get; }
}

    public class SetComparer : IEqualityComparer<SetBase>
    {
        public bool Equals(SetBase x, SetBase y)
        {
            return x.Id == y.Id;
        }

        public int GetHashCode(SetBase item)
        {
            // Hashes the Id alone, the one member Equals compares.
            return item.Id.GetHashCode();
        }
    }
}
