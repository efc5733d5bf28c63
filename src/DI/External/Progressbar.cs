/*
 * Wraps a progress bar with a count label; Increment advances the bar and shows its count as
 * value/maximum, and Reset clears both.
 */
using System.Windows.Forms;

namespace SBO.DI.External
{
  public partial class Progressbar : UserControl
  {


    #region Component methods
    public Progressbar()
    {
      InitializeComponent();
    }
    #endregion

    #region Questions about availability
    public int Maximum
    {
      set { _progressBaren.Maximum = value; }
      get { return _progressBaren.Maximum; }
    }
    public int Value
    {
      set { _progressBaren.Value = value; }
      get { return _progressBaren.Value; }

    }
    public void Increment(int increment)
    {
      // A full bar restarts at zero first, so with Maximum 10 and Value 10, Increment(1) shows
      // 1/10.
      if (Value == Maximum) Value = 0;

      _progressBaren.Increment(increment);
      _labelProgerss.Text = _progressBaren.Value + @"/" +
                           _progressBaren.Maximum;
      Refresh();
    }

    public void Reset()
    {
      _labelProgerss.Text = string.Empty;
      Value = 0;
    }
    #endregion


  }
}
