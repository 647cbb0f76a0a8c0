/*
 * Builds a fixed-size row control from one criteria and its score. The constructor stores both
 * values, creates and lays out the child controls, and then fills them through ScoringHelper.
 * After that, the only activity is a click on the filter link. That click hands the same criteria
 * and score back to any subscriber of FilterLinkClicked.
 */
using System;
using System.Windows.Forms;
using SPACommon.Objects;
using SPAInternal;

namespace Renderers
{
    /// <summary>
    /// One row of the scorecard: the criteria's grade colour and name, its matched/total counts,
    /// its score value and, when asked for, a link that asks the host to filter on the matched tasks.
    /// </summary>
    public class ScoreStrip : System.Windows.Forms.UserControl
    {
        public event EventHandler<RendererEventArgs> FilterLinkClicked;
        private Criteria criteria;
        private Score score;
        private System.Windows.Forms.Panel panelColor;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.Label labelCounts;
        private System.Windows.Forms.Label labelValue;
        private System.Windows.Forms.LinkLabel linkLabelFilter;

        public ScoreStrip(Criteria criteria, Score score, bool showFilterLink)
        {
            this.criteria = criteria;
            this.score = score;
            // InitializeComponent must run before the lines below, since they write into the child
            // controls it creates.
            InitializeComponent();

            panelColor.BackColor = ScoringHelper.GetScoreColor(criteria, score);
            labelName.Text = criteria.Name;
            labelCounts.Text = string.Format("Matched: {0} of {1}", score.Matched, score.Total);
            // The f2 format gives two decimals, so a scoring value of 0.5 shows as 0.50.
            labelValue.Text = ScoringHelper.GetScoringValue(criteria, score).ToString("f2");
            linkLabelFilter.Visible = showFilterLink;
        }

        private void linkLabelFilter_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // With no subscriber, the click does nothing.
            if (FilterLinkClicked != null)
            {
                FilterLinkClicked(this, new RendererEventArgs() { Criteria = criteria, Score = score });
            }
        }

        private void InitializeComponent()
        {
            this.panelColor = new System.Windows.Forms.Panel();
            this.labelName = new System.Windows.Forms.Label();
            this.labelCounts = new System.Windows.Forms.Label();
            this.labelValue = new System.Windows.Forms.Label();
            this.linkLabelFilter = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // panelColor
            // 
            this.panelColor.Location = new System.Drawing.Point(4, 4);
            this.panelColor.Name = "panelColor";
            this.panelColor.Size = new System.Drawing.Size(10, 32);
            this.panelColor.TabIndex = 0;
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
            this.labelName.Location = new System.Drawing.Point(20, 4);
            this.labelName.Name = "labelName";
            this.labelName.TabIndex = 1;
            // 
            // labelCounts
            // 
            this.labelCounts.AutoSize = true;
            this.labelCounts.Location = new System.Drawing.Point(20, 21);
            this.labelCounts.Name = "labelCounts";
            this.labelCounts.TabIndex = 2;
            // 
            // labelValue
            // 
            this.labelValue.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            this.labelValue.Location = new System.Drawing.Point(310, 4);
            this.labelValue.Name = "labelValue";
            this.labelValue.Size = new System.Drawing.Size(80, 13);
            this.labelValue.TabIndex = 3;
            this.labelValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // linkLabelFilter
            // 
            this.linkLabelFilter.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            this.linkLabelFilter.AutoSize = true;
            this.linkLabelFilter.Location = new System.Drawing.Point(400, 4);
            this.linkLabelFilter.Name = "linkLabelFilter";
            this.linkLabelFilter.TabIndex = 4;
            this.linkLabelFilter.TabStop = true;
            this.linkLabelFilter.Text = "Filter";
            this.linkLabelFilter.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabelFilter_LinkClicked);
            // 
            // ScoreStrip
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panelColor);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.labelCounts);
            this.Controls.Add(this.labelValue);
            this.Controls.Add(this.linkLabelFilter);
            this.Name = "ScoreStrip";
            this.Size = new System.Drawing.Size(450, 40);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
