/*
 * A WinForms user control that rebuilds a scorecard view on each RenderScorecard call: it disposes
 * its existing child controls, adds a heading panel, then stacks one ScoreStrip per report output
 * item in SortOrder, each followed by a one-pixel grey line. The key passed to RenderScorecard is
 * kept and stamped onto each filter-link event a strip raises before that event is forwarded
 * through FilterLinkClicked, so a render must happen before clicks carry a meaningful key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SPACommon.Objects;
using SPAInternal;

namespace Renderers
{
    public class ScorecardPanel : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Raised by FilterClicked with this control as the sender, after the event's Key has been
        /// overwritten.
        /// </summary>
        public EventHandler<RendererEventArgs> FilterLinkClicked;
        /// <summary>
        /// Set on each RenderScorecard call; it picks each item's Score and is copied into
        /// forwarded filter events.
        /// </summary>
        private ExtractedTaskInformation Key;
        private System.Windows.Forms.Label labelProject;
        private System.Windows.Forms.Label labelDate;
        private System.Windows.Forms.Label labelReport;
        private System.Windows.Forms.Panel panelHeading;
        private System.Collections.Generic.List<ScoreStrip> scoreStrips;
        private System.ComponentModel.IContainer components;
        private Panel panel1;

        public List<ScoreStrip> ScoreStrips
        {
            // Created lazily, so callers never see null.
            get { return scoreStrips ?? (scoreStrips = new List<ScoreStrip>()); }
        }

        public ScorecardPanel()
        {
            InitializeComponent();
        }

        public void RenderScorecard(ReportOutput reportOutput, ExtractedTaskInformation key)
        {
            Key = key;
            // Paired with ResumeLayout at the end so that adding many strips triggers layout once.
            SuspendLayout();

            // Iterates a snapshot so disposing children doesn't happen while enumerating the live
            // Controls collection; this also removes the designer-created panel1.
            foreach (Control control in Controls.Cast<Control>().ToList())
            {
                control.Dispose();
            }
            Controls.Clear();
            ScoreStrips.Clear();

            const int heightOfHeadingPanel = 44;
            // Strips start below the heading: the first is placed at y 44, beneath the 39-pixel
            // heading panel.
            int currentY = heightOfHeadingPanel;

            int currentWidth = ClientRectangle.Width;
            CreateHeadingPanel(key, reportOutput.ReportName);

            // Create rows in the output dependent upon the user input.
            foreach (ReportOutputItem reportOutputItem in 
                reportOutput.OutputItems.OrderBy(p => p.SortOrder))
            {
                // Each output item carries scores for several keys; only the one for the current
                // key is shown.
                Score currScore = reportOutputItem.Score[key];
                Criteria currCriteria = reportOutputItem.Criteria;
                ScoreStrip scoreStrip = new ScoreStrip(currCriteria, currScore, true);
                scoreStrip.FilterLinkClicked += new EventHandler<RendererEventArgs>(FilterClicked);
                scoreStrip.Location = new System.Drawing.Point(0, currentY);
                scoreStrip.Width = currentWidth;
                scoreStrip.Anchor = AnchorStyles.Right | AnchorStyles.Left | AnchorStyles.Top;

                Controls.Add(scoreStrip);
                // Running bottom edge, e.g. with two 30-pixel strips it goes 44, 74, 104.
                currentY = currentY + scoreStrip.Height;

                ScoreStrips.Add(scoreStrip);

                // Add a line after each score strip.
                AddLine(currentY);
            }

            // Lets scroll bars appear once the client area is narrower than 450 or shorter than
            // the stacked strips, e.g. 104 in the example above.
            AutoScrollMinSize = new System.Drawing.Size(450, currentY);

            ResumeLayout();
        }

        private void CreateHeadingPanel(ExtractedTaskInformation key, string reportName)
        {
            labelProject = new System.Windows.Forms.Label();
            labelDate = new System.Windows.Forms.Label();
            labelReport = new System.Windows.Forms.Label();
            panelHeading = new System.Windows.Forms.Panel();

            // 
            // labelProject
            // 
            labelProject.AutoSize = true;
            labelProject.Location = new System.Drawing.Point(4, 4);
            labelProject.Name = "labelProject";
            labelProject.Size = new System.Drawing.Size(43, 13);
            labelProject.TabIndex = 0;
            labelProject.Text = string.Format("Set: {0} (File: {1})", key.ProjectSet, ReportUtils.GetDisplayName(key.TaskProviderId, key.ProjectItemData));

            // 
            // labelReport
            // 
            labelReport.AutoSize = true;
            labelReport.Location = new System.Drawing.Point(5, 22);
            labelReport.Name = "labelReport";
            labelReport.Size = new System.Drawing.Size(42, 13);
            labelReport.TabIndex = 1;
            labelReport.Text = "Report: " + reportName;
            // 
            // labelDate
            // 
            labelDate.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            labelDate.AutoSize = true;
            labelDate.Location = new System.Drawing.Point(53, 4);
            labelDate.Name = "labelDate";
            labelDate.Size = new System.Drawing.Size(65, 13);
            labelDate.TabIndex = 2;
            // Shows the render time in the current culture's short date format, not a date from
            // the report.
            labelDate.Text = DateTime.Now.ToShortDateString();
            // 
            // panelHeading
            // 
            panelHeading.BorderStyle = BorderStyle.FixedSingle;
            panelHeading.Controls.Add(labelDate);
            panelHeading.Controls.Add(labelReport);
            panelHeading.Controls.Add(labelProject);
            // Docking to the top makes the panel span the control's width regardless of its Size.
            panelHeading.Dock = System.Windows.Forms.DockStyle.Top;
            panelHeading.Location = new System.Drawing.Point(0, 0);
            panelHeading.Name = "panelHeading";
            panelHeading.Size = new System.Drawing.Size(123, 39);
            panelHeading.TabIndex = 0;

            Controls.Add(panelHeading);            
        }

        public void FilterClicked(object sender, RendererEventArgs e)
        {
            // With no subscriber the click is dropped and e is left unchanged.
            if (FilterLinkClicked != null)
            {
                e.Key = Key;
                FilterLinkClicked(this, e);
            }
        }

        private void AddLine(int y)
        {
            var line = new Panel();
            line.Location = new System.Drawing.Point(0, y);
            // Takes the control's width at creation; the anchor then keeps it stretched on resize.
            line.Width = Width;
            line.Height = 1;
            line.Anchor = AnchorStyles.Right | AnchorStyles.Left | AnchorStyles.Top;
            line.BackColor = System.Drawing.Color.LightGray;
            Controls.Add(line);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed components from the designer container are released here; child
            // controls are disposed by the base class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(123, 88);
            this.panel1.TabIndex = 6;
            // 
            // ScorecardPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "ScorecardPanel";
            this.Size = new System.Drawing.Size(123, 88);
            this.ResumeLayout(false);
        }
    }
}
