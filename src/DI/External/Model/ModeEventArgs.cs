/*
 * Event data carrying a single settable integer, the change in the control's width in pixels, for
 * mode-switch handlers.
 */
using System;

namespace SBO.DI.External.Model
{
    public class ModeEventArgs: EventArgs
    {
        public ModeEventArgs(int changeInWidth)  
        {
            ChangeInWidth = changeInWidth;
        }

        /// <summary>
        /// Change in the width of the user control in pixels
        /// </summary>
        public int ChangeInWidth { get; set; }
    }
}
