using System;
using System.Collections.Generic;

using SAL;
using SPACommon.Objects;

namespace SPACommon
{
    public interface ISPACriteria
    {
        string CriteriaName();
        string Author();
        string Description();
        string Version();
        string id();


        string LastError();

        bool PerformCalculation(List<IBelrovelTask> tasks, ProjectInformation projectInformation);

        /// <summary>
        /// Obtains the score for the criteria that took place on the previous PerformCalculation.
        /// </summary>
        /// <returns></returns>
        float GetScore();

        /// <summary>
        /// Obtains the number of tasks matched for the Criteria in question.
        /// </summary>
        /// <returns></returns>
        int GetMatched();

        /// <summary>
        /// Obtains the total number of tasks analyzed in the criteria.
        /// </summary>
        /// <returns></returns>
        int GetTotal();

        List<string> GetMarkedTasks();

        void Reset();

        bool HasInputs();

        List<CriteriaInput> GetInputs();

        void SetInputs(List<CriteriaInput> inputs);

        ScoringStructure GetDefaultScoring();

        string AdditionalInformation();

        ScoreType CriteriaScoreType();
    }
}
