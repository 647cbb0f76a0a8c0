namespace SPA.Tools.criticalpath
{
    /// <summary>
    /// What the longest path worker is given: the window's options, and whether the path ends
    /// at the end date of those options.
    /// </summary>
    public class LPSettings
    {
        public string ApplicationFolder { get; set; }
        public LongestPathSettings Settings { get; set; }
        public bool UseSettingsEndDate { get; set; }
    }
}
