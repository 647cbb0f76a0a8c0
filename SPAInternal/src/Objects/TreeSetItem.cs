/*
 * Tree node that wraps a SetBase for display in a tree, linking to its parent and holding its
 * children. Parent and Selected are skipped by XML serialization, so only the child structure
 * survives a round trip, and Parent is null after deserializing.
 */
using SPACommon.Objects;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace SPAInternal.Objects
{

    [System.Serializable()]
    public class TreeSetItem
    {
        private SetBase setItem;

        public SetBase SetItem
        {
            get
            {
                return setItem;
            }
            set
            {
                setItem = value;
            }
        }

        [XmlIgnore]
        public TreeSetItem Parent { set; get; }

        [XmlIgnore]
        public bool Selected { set; get; }

        private ObservableCollection<TreeSetItem> children;
        public ObservableCollection<TreeSetItem> Children
        {
            get
            {
                // The collection is created on first read, even after null was assigned, so this
                // getter never returns null.
                if (children == null)
                {
                    children = new ObservableCollection<TreeSetItem>();
                }
                return children;
            }
            set
            {
                children = value;
            }
        }

        public TreeSetItem()
        { }

        /// <summary>
        /// Only the parent link is recorded; this node is not added to the parent's Children.
        /// </summary>
        public TreeSetItem(SetBase setItem, TreeSetItem parentItem)
        {
           this.setItem = setItem;
           Parent = parentItem;
        }
    }
}
