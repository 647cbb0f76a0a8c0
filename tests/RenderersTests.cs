/*
 * Scores analyze.xml, turns the scores into a report, and renders a ScorecardPanel from it, then
 * checks the panel's strips and its filter link. Render runs the same steps as the analyze and
 * scorecard commands: extract tasks, create the criteria, score them, build the report output,
 * then render it for the one project key. The second test wires two handlers to FilterLinkClicked,
 * clicks a strip's link and compares the raised arguments and the project's new task selection
 * with the report.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Renderers;
using SAL;
using SPACommon;
using SPACommon.Objects;
using SPAInternal;
using Xunit;
using static SPA.Tests.TestFiles;

namespace SPA.Tests
{
    [Collection("MS Project")]
    public class RenderersTests
    {
        // The schedule scored as the scorecard command scores it, and the panel rendered from it.
        static ReportOutput Render(ScorecardPanel panel)
        {
            Dictionary<string, ProjectInformation> projectInfo;
            Dictionary<ExtractedTaskInformation, List<IBelrovelTask>> tasks;
            // The assertion expects a null return from ExtractTasks, so any other return ends the
            // test before scoring.
            Assert.Null(AnalyzeCommand.ExtractTasks(new[] { Data("analyze.xml") }, out projectInfo, out tasks));
            List<Criteria> criteria = AnalyzeCommand.CreateCriteria();
            ScoringEngine engine = AnalyzeCommand.Score(criteria, tasks, projectInfo);
            ReportOutput output = ScorecardCommand.CreateReportOutput(criteria, engine.Scores);
            // Reversing the list means list position no longer gives the strip order, so the
            // checks below rest on SortOrder alone.
            output.OutputItems.Reverse();
            // Single() requires the schedule to give exactly one project key.
            panel.RenderScorecard(output, output.ProjectKeys.Single());
            return output;
        }

        [Fact]
        public void RenderScorecardShowsOneStripPerItemInSortOrder()
        {
            var panel = new ScorecardPanel { Width = 500 };
            // Rendering twice into one panel, then matching the strip count to the item count,
            // shows that a second render replaces the strips rather than adding to them.
            Render(panel);
            ReportOutput output = Render(panel);
            ExtractedTaskInformation key = output.ProjectKeys.Single();

            List<ReportOutputItem> items = output.OutputItems.OrderBy(i => i.SortOrder).ToList();
            Assert.Equal(items.Count, panel.ScoreStrips.Count);
            for (int i = 0; i < items.Count; i++)
            {
                List<string> texts = panel.ScoreStrips[i].Controls.Cast<Control>().Select(c => c.Text).ToList();
                Assert.Contains(items[i].Criteria.Name, texts);
                // The score text is GetScoringValue with two decimals; for example 12.5 shows as
                // "12.50".
                Assert.Contains(ScoringHelper.GetScoringValue(items[i].Criteria, items[i].Score[key]).ToString("f2"), texts);
            }
        }

        [Fact]
        public void FilterLinkCarriesThePanelsKeyAndFiltersOnTheMatchedTasks()
        {
            var panel = new ScorecardPanel { Width = 500 };
            ReportOutput output = Render(panel);
            // The first item in sort order with at least one matched task, so the filter has tasks
            // to select; Single() expects one score per item.
            ReportOutputItem item = output.OutputItems.OrderBy(i => i.SortOrder).First(i => i.Score.Values.Single().Matched > 0);
            // A strip's index is its item's position in SortOrder order, as the first test checks.
            ScoreStrip strip = panel.ScoreStrips[output.OutputItems.OrderBy(i => i.SortOrder).ToList().IndexOf(item)];

            RendererEventArgs raised = null;
            panel.FilterLinkClicked += (s, e) => raised = e;
            // The handlers run in the order added: the first keeps the arguments, the second
            // filters the project on them.
            panel.FilterLinkClicked += ScorecardCommand.FilterOnMatchedTasks;
            LinkLabel link = strip.Controls.OfType<LinkLabel>().Single();
            // OnLinkClicked is not public, so reflection calls it with the first link to raise the
            // click without a user.
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });

            Assert.Same(output.ProjectKeys.Single(), raised.Key);
            Assert.Same(item.Criteria, raised.Criteria);
            Assert.Same(item.Score[raised.Key], raised.Score);
            // the matched tasks are what MS Project now shows
            var selection = new pculib.PCUtil().LaunchProject().ActiveSelection.Tasks.Cast<Microsoft.Office.Interop.MSProject.Task>();
            // Each matched id is cut after its last '|', duplicates are dropped, and both sides
            // are sorted, so only the set of unique IDs must agree with the selection.
            Assert.Equal(raised.Score.MatchedIds.Select(id => id.Substring(id.LastIndexOf('|') + 1)).Distinct().OrderBy(id => id),
                selection.Select(t => t.UniqueID.ToString()).OrderBy(id => id));
        }
    }
}
