/*
 * Routes client events for the web browser form type to the matching .NET browser form, which it
 * looks up by the client form's unique id. Static methods create a WebBrowser and open it under
 * that form type. Resize and activate are passed on only when a form is found under the id. Close
 * is always passed to DotNetForm.FormClosed.
 */
using SBO.AddonLogic.Model;
using SBO.UI;
using SBO.UI.Events;
using SAPbouiCOM;

namespace SBO.AddonLogic.View
{
	public class WebBrowserForm : ModuleFormAdapter
	{
		public const string FormType = "BOY_SBO_WEBFORM";
		
		public WebBrowserForm(AddonData addonData) : base(addonData)
		{
		}

		public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
			base.EventItem(pVal, eventForm);

			// Every event reaches this handler, so only those from this form type are acted on.
			if (pVal.FormTypeEx == FormType)
			{
				// The null-conditional call skips forms with no .NET counterpart registered under
				// the id.
				if (pVal.EventType == BoEventTypes.et_FORM_RESIZE)
					DotNetForm.GetFormsByUniqueId(eventForm.UniqueID)?.Resized();

				if (pVal.EventType == BoEventTypes.et_FORM_ACTIVATE)
					DotNetForm.GetFormsByUniqueId(eventForm.UniqueID)?.Active();

				if (pVal.EventType == BoEventTypes.et_FORM_CLOSE)
					DotNetForm.FormClosed(eventForm.UniqueID);
			}
		}

		public static void OpenFormEmbeddedYouTube(string content, ContentType contentType = ContentType.EmbeddedYouTubeVideoMedium)
		{
			// Opens untitled, 655 by 519 pixels, centered and restored.
			OpenForm(content, ContentType.EmbeddedYouTubeVideoMedium, string.Empty, 80 + 480 + 95, 519, BoFormBorderStyle.fbs_Sizable, DefaultWindowPosition.Centered, BoFormStateEnum.fs_Restore);
		}

		public static void OpenForm(string content, ContentType contentType, string formTitle, int width, int height, BoFormBorderStyle boFormBorderStyle, DefaultWindowPosition defaultWindowPosition, BoFormStateEnum formState)
		{
			WebBrowser frm = new WebBrowser(content, contentType);
			frm.OpenForm(FormType, formTitle, width, height, boFormBorderStyle, defaultWindowPosition, formState);
		}

		/// <summary>
		/// Same as the overload above, but lets the caller suppress script error dialogs.
		/// </summary>
		public static void OpenForm(string content, ContentType contentType, string formTitle, int width, int height, BoFormBorderStyle boFormBorderStyle, DefaultWindowPosition defaultWindowPosition, BoFormStateEnum formState, bool suppressScriptErrors)
		{
			WebBrowser frm = new WebBrowser(content, contentType, suppressScriptErrors);
			frm.OpenForm(FormType, formTitle, width, height, boFormBorderStyle, defaultWindowPosition, formState);
		}
	}
}
