/*
 * Carries a help topic id together with a BubbleEvent flag, and both can be changed after
 * construction.
 */
namespace SBO.AddonLogic.Model
{
    public class HelpEventArgs
    {
        public bool BubbleEvent { get; set; }
        public string TopicId { get; set; }
		public HelpEventArgs(bool bubbleEvent, string topicId)
        {
            BubbleEvent = bubbleEvent;
            TopicId = topicId;
        }
    }
}
