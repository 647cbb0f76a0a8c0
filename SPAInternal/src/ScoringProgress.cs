/*
 * Holds the criteria name and status text sent with each scoring progress report.
 */
namespace SPAInternal
{
    public class ScoringProgress
    {
        public string TaskName { get; set; }
        public string StatusText { get; set; }
    }
}
