/*
 * Contract for a store of saved task lists. The HasTaskInformation overloads look up
 * StoredTaskInformation records for a project file set, optionally bounded by a start date or by a
 * start and end date. Each record then keys the Get, Save and Remove calls. GetTaskInformation
 * fills the caller's list through its ref parameter, and the bool results together with HadError
 * and LastError report the outcome.
 */
using System;
using System.Collections.Generic;

using SAL;

namespace SPACommon
{
    public interface IBelrovelTaskStorage
    {
        string Name { get;  }
        string Id { get; }
        bool HadError { get; }
        string LastError { get; }

        List<StoredTaskInformation> HasTaskInformation(ProjectFileSet projectItem, DateTime startDate, DateTime endDate);
        List<StoredTaskInformation> HasTaskInformation(ProjectFileSet projectItem, DateTime startDate);
        List<StoredTaskInformation> HasTaskInformation(ProjectFileSet projectItem);
        bool GetTaskInformation(StoredTaskInformation taskInformation, ref List<IBelrovelTask> tasks);
        bool SaveTaskInformation(StoredTaskInformation taskInformation, List<IBelrovelTask> tasks);

        bool RemoveTaskInformation(StoredTaskInformation taskInformation);
        bool RemoveAllTaskInformation();
    }
}
