/*
 * Removes every '&' from captions in Hebrew; other languages get the caption unchanged. A null
 * caption throws.
 */
namespace SBO.AddonLogic
{
    internal static class LanguageHandler
    {
        public static string PrepareCaption(string caption)
        {
            if (caption.Contains("&") && Addon.CurrentRunningLanguage == SAPbouiCOM.BoLanguages.ln_Hebrew)
            {
                return caption.Replace("&", string.Empty);
            }

            return caption;
        }
    }
}
