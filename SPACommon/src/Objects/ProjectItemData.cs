/*
 * Plain holder pairing a name with its project data as a string.
 */
namespace SPACommon.Objects
{
    public class ProjectItemData
    {
        public string Name { get; set; }
        public string ProjectData { get; set; }
    }
}
