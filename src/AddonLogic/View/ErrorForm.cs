/*
 * Builds a resizable Windows Forms dialog from an AddonData, an exception and an optional solution
 * URL. The constructor lays out the controls first and then fills in the title, the read-only
 * error text and the link. The link opens the URL, one button copies the error to the clipboard
 * and another closes the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SBO.AddonLogic.LRF;
using SBO.Businesslogic;
using SBO.Logging;

namespace SBO.AddonLogic.View
{
    /// <summary>
    /// Desktop dialog for an error that happens where no client form can be opened, such as
    /// during the startup licence check. It shows the full error and, when known, a link to the
    /// solution.
    /// </summary>
    public class ErrorForm : Form
    {
        private readonly string _solutionUrl;
        private Label labelErrorMessage;
        private TextBox textBoxError;
        private LinkLabel linkLabelSolution;
        private Button buttonCopyError;
        private Button buttonClose;

        public ErrorForm(AddonData addonData, Exception exception, string solutionUrl)
        {
            _solutionUrl = solutionUrl;
            InitializeComponent();

            // Without AddonData the title is just the translated error text; otherwise the
            // add-on's name comes first.
            Text = addonData == null ? SboTranslation.ErrorMessage : addonData.AddonHumanName + " - " + SboTranslation.ErrorMessage;
            // A null exception leaves the box empty.
            textBoxError.Text = exception == null ? string.Empty : exception.ToString();
            // The link is only shown when the known error names a solution.
            linkLabelSolution.Text = SboTranslation.Solution + ": " + solutionUrl;
            linkLabelSolution.Visible = !string.IsNullOrWhiteSpace(solutionUrl);
        }

        private void LinkLabelSolutionLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ExternalLauncher.Run(_solutionUrl);
        }

        private void ButtonCopyErrorClick(object sender, EventArgs e)
        {
            // The clipboard needs a single-threaded apartment; on other threads the copy fails and
            // the reason is shown instead.
            try
            {
                Clipboard.SetText(textBoxError.Text);
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry("Could not copy to clipboard: " + ex);
                MessageBox.Show(this, ex.Message);
            }
        }

        private void ButtonCloseClick(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Enter and Escape both trigger the close button, and the error box grows with the window,
        /// which cannot shrink below 400 by 250.
        /// </summary>
        private void InitializeComponent()
        {
            labelErrorMessage = new Label();
            textBoxError = new TextBox();
            linkLabelSolution = new LinkLabel();
            buttonCopyError = new Button();
            buttonClose = new Button();
            SuspendLayout();
            // 
            // labelErrorMessage
            // 
            labelErrorMessage.AutoSize = true;
            labelErrorMessage.Location = new Point(12, 9);
            labelErrorMessage.Name = "labelErrorMessage";
            labelErrorMessage.TabIndex = 0;
            labelErrorMessage.Text = SboTranslation.ErrorMessage;
            // 
            // textBoxError
            // 
            textBoxError.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            textBoxError.Location = new Point(12, 28);
            textBoxError.Multiline = true;
            textBoxError.Name = "textBoxError";
            textBoxError.ReadOnly = true;
            textBoxError.ScrollBars = ScrollBars.Both;
            textBoxError.Size = new Size(560, 250);
            textBoxError.TabIndex = 1;
            textBoxError.WordWrap = false;
            // 
            // linkLabelSolution
            // 
            linkLabelSolution.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            linkLabelSolution.Location = new Point(12, 286);
            linkLabelSolution.Name = "linkLabelSolution";
            linkLabelSolution.Size = new Size(560, 17);
            linkLabelSolution.TabIndex = 2;
            linkLabelSolution.LinkClicked += LinkLabelSolutionLinkClicked;
            // 
            // buttonCopyError
            // 
            buttonCopyError.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCopyError.Location = new Point(391, 311);
            buttonCopyError.Name = "buttonCopyError";
            buttonCopyError.Size = new Size(100, 23);
            buttonCopyError.TabIndex = 3;
            buttonCopyError.Text = SboTranslation.CopyError;
            buttonCopyError.UseVisualStyleBackColor = true;
            buttonCopyError.Click += ButtonCopyErrorClick;
            // 
            // buttonClose
            // 
            buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonClose.DialogResult = DialogResult.Cancel;
            buttonClose.Location = new Point(497, 311);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new Size(75, 23);
            buttonClose.TabIndex = 4;
            buttonClose.Text = SboTranslation.Close;
            buttonClose.UseVisualStyleBackColor = true;
            buttonClose.Click += ButtonCloseClick;
            // 
            // ErrorForm
            // 
            AcceptButton = buttonClose;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonClose;
            ClientSize = new Size(584, 346);
            Controls.Add(labelErrorMessage);
            Controls.Add(textBoxError);
            Controls.Add(linkLabelSolution);
            Controls.Add(buttonCopyError);
            Controls.Add(buttonClose);
            MinimumSize = new Size(400, 250);
            Name = "ErrorForm";
            ShowInTaskbar = true;
            StartPosition = FormStartPosition.CenterScreen;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
