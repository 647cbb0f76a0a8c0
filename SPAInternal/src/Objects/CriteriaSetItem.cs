/*
 * Plain data record naming a criteria set, the file it is stored in and whether it is enabled.
 */
namespace SPAInternal.Objects
{
    public class CriteriaSetItem
    {
        public string CriteriaSetName {set;get;}
        public string CriteriaFile {set;get;}
        public bool Enabled {set; get;}
    }
}
