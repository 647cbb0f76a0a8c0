/*
 * Describes a serializable analysis set with plain name, description and flag properties, a lazily
 * generated id, a fixed set type and a fixed image.
 */
using System;

namespace SPAInternal.Objects
{
    /// <summary>
    /// A stored analysis set.
    /// </summary>
    [Serializable]
    public class AnalysisSetItem : SetBase
    {
        private string id;

        #region SetBase Overrides

        public override string Name { get; set; }

        public override string Description { get; set; }

        /// <summary>
        /// Returns the Id of the set, creating a new one when none is set
        /// </summary>
        public override string Id
        {
            get
            {
                // A new GUID is made on the first read while the id is null or empty, and it is
                // kept, so later reads agree.
                if (string.IsNullOrEmpty(id))
                {
                    id = Guid.NewGuid().ToString();
                }
                return id;
            }
            set
            {
                id = value;
            }
        }

        public override bool Singleton { get; set; }

        public override bool TopMost { get; set; }

        public override SetItemType SetType
        {
            get { return SetItemType.AnalysisSet; }
        }

        public override SetBase Clone()
        {
            // The shallow copy includes the id field, so once an id exists a clone reports the
            // same Id as its source.
            return (SetBase)this.MemberwiseClone();
        }

        public override string ImageName
        {
            get { return @"/assets/images/005-folder_doc.gif"; }
        }
        #endregion
    }
}
