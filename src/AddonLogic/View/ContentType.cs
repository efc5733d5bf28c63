/*
 * Lists the kinds of help content, from URL to embedded video or raw HTML.
 */
namespace SBO.AddonLogic.View
{
    public enum ContentType
    {
        Url = 0,
        EmbeddedYouTubeVideoSmall = 1,
        EmbeddedYouTubeVideoMedium = 2,
        RawHtml = 3,
        EmbeddedHelpSidebarYouTubeVideo = 4
    }
}
