// Stand-in for the SAL task library, which is not available here: the enums and the
// resource interface that the project's tasks use. Numbers follow MS Project's
// PjConstraint and PjTaskLinkType, which the user-entered values are compared with.
namespace SAL
{
    public interface IResource
    {
    }

    public enum ConstraintType
    {
        ASAP = 0,
        ALAP = 1,
        MustStartOn = 2,
        MustFinishOn = 3,
        StartNoEarlierThan = 4,
        StartNoLaterThan = 5,
        FinishNoEarlierThan = 6,
        FinishNoLaterThan = 7
    }

    public enum TaskRelationship
    {
        None = -1,
        FinishToFinish = 0,
        FinishToStart = 1,
        StartToFinish = 2,
        StartToStart = 3
    }
}
