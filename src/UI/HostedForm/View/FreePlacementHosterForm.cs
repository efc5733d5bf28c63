using System.Threading;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SBO.UI.HostedForm.View
{
    /// <summary>
    /// This class is for hosting external forms.
    /// </summary>
    public class FreePlacementHosterForm : AbstractHosterForm
    {
        private readonly int _top;
        private readonly int _left;
        private readonly int _bottom;
        private readonly int _right;
        private readonly int _width;
        private readonly int _height;
        /// <summary>
        /// Used only by the deprecated constructor. It is subtracted from the client size on every
        /// resize.
        /// </summary>
        private readonly Point _widthFromSideAndHeightFromBottom;
        private readonly bool _useBottomAndRight;

        public FreePlacementHosterForm()
        {
            // With this constructor the width, height and margins are all zero and
            // _useBottomAndRight is false, so a resize sizes the control to the whole client area.
            _top = 0;
            _left = 0;
            _width = 0;
            _height = 0;
        }

        [Obsolete(
            "Constructor deprecated due to confusing parameters. Use other constructors instead.")]
        public FreePlacementHosterForm(int top, int left, int width, int height,
                                       Point widthFromSideAndHeightFromBottom)
        {
            _top = top;
            _left = left;
            _width = width;
            _height = height;

            _widthFromSideAndHeightFromBottom = widthFromSideAndHeightFromBottom;
            _useBottomAndRight = false;
        }

        /// <summary>
        /// Creates a new hostform which will be put into a form, within the given margins. Right margin is matching to the left margin
        /// and the left margin to the right margin.
        /// </summary>
        /// <param name="topMargin">The margin between the top of the form to the hostform.</param>
        /// <param name="leftMargin">The margin between the left side of the form to the hostform.</param>
        /// <param name="bottomMargin">The margin between the bottom of the form to the hostform.</param>
        /// <param name="rightMargin">The margin between the right side of the form to the hostform.</param>
        public FreePlacementHosterForm(int topMargin, int leftMargin, int bottomMargin, int rightMargin)
        {
            _top = topMargin;
            _left = leftMargin;
            _bottom = bottomMargin;
            _right = rightMargin;
            // The margins are kept on every side, e.g. a 800x600 client with margins 10,20,30,40
            // gives a 740x560 control at (20,10).
            _useBottomAndRight = true;
        }

        public override void InitializeForm()
        {
            CallInitializeComponents();
            Location = new Point(_left, _top);

            if (_useBottomAndRight)
            {
                // The size is set both before and after FormLoaded, so layout done in FormLoaded
                // cannot leave the control at another size.
                Width = GetUsercontrolWidth();
                Height = GetUsercontrolHeight();
                FormLoaded();
                Width = GetUsercontrolWidth();
                Height = GetUsercontrolHeight();
            }
            else
            {
                Width = _width;
                Height = _height;
                FormLoaded();
                Width = _width;
                Height = _height;
            }
        }

        /// <summary>
        /// Becomes negative when the top and bottom margins add up to more than the client height.
        /// </summary>
        private int GetUsercontrolHeight()
        {
            return ParentB1Form.ClientHeight - _top - _bottom;
        }

        private int GetUsercontrolWidth()
        {
            return ParentB1Form.ClientWidth - _left - _right;
        }

        public override void Resized()
        {
            // Resize events can arrive off the UI thread, so the work is posted back to the
            // control's thread.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(DoResized));
            }
            else
            {
                DoResized();
            }
        }

        private void DoResized()
        {
            if (_useBottomAndRight)
            {
                Size = new Size(GetUsercontrolWidth(), GetUsercontrolHeight());
            }
            else
            {
                // For example, a client width of 800 with X = 20 gives a width of 780. The
                // location stays as the constructor set it.
                Size = new Size(ParentB1Form.ClientWidth - _widthFromSideAndHeightFromBottom.X,
                            ParentB1Form.ClientHeight - _widthFromSideAndHeightFromBottom.Y);
            }
        }

        // Ctrl+Enter clicks the default button of the parent form.
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // This key combination is the same as Keys.Enter | Keys.Control, because LButton,
            // MButton and Back together make the value of Enter.
            if (keyData == (Keys.LButton | Keys.MButton | Keys.Back | Keys.Control))
            {
                // The click runs on a pool thread so the key handler returns at once. Any error
                // there is swallowed.
                ThreadPool.QueueUserWorkItem(a =>
                {
                    try
                    {
                        var buttonUidDefault = ParentB1Form.DefButton;
                        if (!string.IsNullOrEmpty(buttonUidDefault))
                        {
                            ParentB1Form.Buttons[buttonUidDefault].Click();
                        }
                    }
                    catch
                    {
                    }
                });

                // Returning true marks the key as handled, so the embedded control never receives
                // it.
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }

    /// <summary>
    /// This class is for hosting external forms.
    /// </summary>
    public abstract class FreePlacementHosterFormExport : FreePlacementHosterForm, IExportToFormat
    {
        public void ExportToExcel()
        {
            // Called from menu handling, so the export is posted to the UI thread when needed.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(ExportToExcel));
            }
            else
            {
                ConcreteExportToExcel();
            }
        }

        protected abstract void ConcreteExportToExcel();

        protected FreePlacementHosterFormExport()
        {
        }

        protected FreePlacementHosterFormExport(int top, int left, int width, int height, Point widthFromSideAndHeightFromBottom) : base(top, left, width, height, widthFromSideAndHeightFromBottom)
        {
        }

        protected FreePlacementHosterFormExport(int top, int left, int bottom, int right) : base(top, left, bottom, right)
        {
        }

        protected string GetTempPathWithGuid(string extension)
        {
            // GetTempPath ends with a separator, so the result is a unique file name in the temp
            // folder. The extension must include its leading dot.
            return System.IO.Path.GetTempPath() + Guid.NewGuid() + extension;
        }
    }
}
