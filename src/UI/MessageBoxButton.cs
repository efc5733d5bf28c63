/*
 * Picks a message box button from one to three, with NoButton as zero and so the default.
 */
namespace SBO.UI
{
    public enum MessageBoxButton
    {
        NoButton = 0,
        Button1 = 1,
        Button2 = 2,
        Button3 = 3
    }
}
