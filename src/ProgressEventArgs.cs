/*
 * Event data for progress reports: current and total counts fixed at construction, plus a progress
 * type and an optional argument object that handlers may replace. The counts are stored as given,
 * with no check tying current to total.
 */
namespace SBO
{
    using System;

    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(int progressCurrentCount, int progressTotalCount, ProgressEventArgsType progressType = ProgressEventArgsType.NotSpecified, object arguments = null)
        {
            this.ProgressCurrentCount = progressCurrentCount;
            this.ProgressTotalCount = progressTotalCount;
            this.ProgressType = progressType;
            this.Arguments = arguments;
        }

        public int ProgressCurrentCount { get; private set; }

        public int ProgressTotalCount { get; private set; }

        public ProgressEventArgsType ProgressType { get; set; }

        public object Arguments { get; set; }
    }
}
