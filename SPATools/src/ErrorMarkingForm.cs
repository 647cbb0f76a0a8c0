/*
 * Builds the dialog in code: a caption at the top, a details list with one row per ErrorTasks
 * entry (ID, project, task name), and a bottom panel whose OK button sets DialogResult to OK and
 * answers the Enter key.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SPAInternal;
using SPAInternal.Objects;

namespace SPA.Tools
{
    /// <summary>
    /// Lists the tasks that could not be marked in Microsoft Project.
    /// </summary>
    public class ErrorMarkingForm : Form
    {
        public ErrorMarkingForm(List<ErrorTasks> errorTasks)
        {
            Text = Globals.ApplicationTitle;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(520, 300);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            Label labelMessage = new Label();
            labelMessage.Text = "The following tasks could not be marked:";
            labelMessage.Dock = DockStyle.Top;
            labelMessage.Padding = new Padding(4);
            labelMessage.AutoSize = true;

            ListView listViewTasks = new ListView();
            listViewTasks.View = View.Details;
            listViewTasks.FullRowSelect = true;
            listViewTasks.Dock = DockStyle.Fill;
            listViewTasks.Columns.Add("ID", 60);
            listViewTasks.Columns.Add("Project", 150);
            listViewTasks.Columns.Add("Task Name", 280);
            foreach (ErrorTasks task in errorTasks)
            {
                listViewTasks.Items.Add(new ListViewItem(new string[] { task.TaskID.ToString(), task.Project, task.TaskName }));
            }

            Button buttonOK = new Button();
            buttonOK.Text = "OK";
            buttonOK.DialogResult = DialogResult.OK;
            Panel panelButtons = new Panel();
            panelButtons.Dock = DockStyle.Bottom;
            panelButtons.Height = 36;
            // The panel spans the client width, so the button is placed from it: with the default
            // 75-pixel button, 520 - 75 - 8 gives x = 437, and the right anchor keeps that 8-pixel
            // gap when the form is resized.
            buttonOK.Location = new Point(ClientSize.Width - buttonOK.Width - 8, 6);
            buttonOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            panelButtons.Controls.Add(buttonOK);

            // The filling list is added first because WinForms docks the last-added controls
            // first, so the label and panel claim their edges and the list takes only the space
            // between them.
            Controls.Add(listViewTasks);
            Controls.Add(panelButtons);
            Controls.Add(labelMessage);
            AcceptButton = buttonOK;
        }
    }
}
