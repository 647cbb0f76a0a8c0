namespace SPAInternal.Objects
{
    /// <summary>
    /// What every stored set offers; SetBase implements it.
    /// </summary>
    public interface ISet
    {
        string Name { get; set; }
        string Description { get; set; }
        string Id { get; set; }
        bool Singleton { get; set; }
        SetItemType SetType { get; }
        SetBase Clone();
        bool TopMost { get; set; }
        string ImageName { get; }
    }

    public enum SetItemType
    {
        ProjectSet,
        ReportSet,
        AnalysisSet
    }
}
