using System.ComponentModel;
using System.Windows.Forms;

namespace SBO.DI.External
{
  public partial class Progressbar
  {
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (_components != null))
      {
        _components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      _labelProgressTitle = new Label();
      _labelProgerss = new Label();
      _progressBaren = new ProgressBar();
      SuspendLayout();
      // 
      // _labelProgressTitle
      // 
      _labelProgressTitle.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      _labelProgressTitle.ImeMode = ImeMode.NoControl;
      _labelProgressTitle.Location = new System.Drawing.Point(0, 0);
      _labelProgressTitle.Name = "_labelProgressTitle";
      _labelProgressTitle.Size = new System.Drawing.Size(56, 16);
      _labelProgressTitle.TabIndex = 78;
      _labelProgressTitle.Text = "Progress:";
      // 
      // _labelProgerss
      // 
      _labelProgerss.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      _labelProgerss.ImeMode = ImeMode.NoControl;
      _labelProgerss.Location = new System.Drawing.Point(56, 0);
      _labelProgerss.Name = "_labelProgerss";
      _labelProgerss.Size = new System.Drawing.Size(136, 16);
      _labelProgerss.TabIndex = 77;
      // 
      // _progressBaren
      // 
      _progressBaren.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      _progressBaren.ImeMode = ImeMode.NoControl;
      _progressBaren.Location = new System.Drawing.Point(0, 16);
      _progressBaren.Name = "_progressBaren";
      _progressBaren.Size = new System.Drawing.Size(192, 16);
      _progressBaren.TabIndex = 76;
      // 
      // Progressbar
      // 
      Controls.Add(_labelProgressTitle);
      Controls.Add(_labelProgerss);
      Controls.Add(_progressBaren);
      Name = "Progressbar";
      Size = new System.Drawing.Size(192, 32);
      ResumeLayout(false);
    }

    private readonly Container _components;
    private Label _labelProgerss;
    private Label _labelProgressTitle;
    private ProgressBar _progressBaren;
  }
}
